// The engine's part of the game and no more: loads the scene that Unity would load,
// runs frames and passes on the player's typed commands, one a line:
//   click NAME   a tap on the object of that name, if it is in the camera's view
//   wait N       runs N frames
//   look         prints what the camera shows
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Runs the game from standard input, one command per line. Scene.Load builds every object and runs
// a first frame. Each line is then split into a command word and the rest. A click goes through
// Scene.Click, which refuses an object that is inactive or outside the camera's rectangle;
// otherwise it runs one frame with that object as the tap. Setting the invariant culture first
// makes the number parsing and the "0.##" formats in Look use points as decimal separators.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting into at most two parts keeps everything after the first space together, so a name
    // with spaces such as "Main Camera" reaches Click whole; an empty line leaves words[0] empty
    // and is ignored.
    string[] words = line.Trim().Split(' ', 2);
    if (words[0] == "click" && words.Length == 2)
        Scene.Click(words[1]);
    else if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames))
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    else if (words[0] == "look")
        Console.Write(Scene.Look());
    else if (words[0] != "")
        Console.WriteLine("commands: click NAME, wait N, look");
}

public static class Scene
{
    // Builds the game's scene, each screen at its camera position, and runs the first frame.
    public static void Load()
    {
        Put("Main Camera", 0, 0);
        // Book's MyVowel gets its own object with a box collider, and that object is taken out of
        // Engine.Objects so Look never lists it.
        Book book = Put<Book>("Sea", 0, 0).GetComponent<Book>();
        book.MyVowel = new GameObject();
        book.MyVowel.AddComponent<BoxCollider2D>();
        Engine.Objects.Remove(book.MyVowel);

        Put<AudioSource>("splash", -40, -8).AddComponent<Sound>();
        Put<Play>("Play", -40, -13);

        Put<ManageMenu>("Menu", -20, 4);
        Put<Text>("TableText", -15, 1);
        Put<Text>("TableText2", -13, 1);
        Put<Help>("Help", -23, -3.5f);
        Put<Params>("Params", -21, -3.5f);
        Put<Menu1>("Menu1", -26, 1);
        Put<Menu2>("Menu2", -26, 0);
        Put<Menu3>("Menu3", -26, -1);
        Put<SoundButton>("Speaker", -24.42f, 3.5f).AddComponent<Speaker>();
        Put("No", -30, 3.5f);

        Put<HelpNext>("HelpNext", -36, -4);
        Put<Back2>("Back2", -44, -4);
        Put<Check1>("Check1", -40.92f, 1.6f);
        Put<HelpReturn>("HelpReturn", -60, -4);

        Put<Text>("MyScoreDisplay", -7, 4);
        Put("Mouetteanime_0", 0, 3.5f);
        Put<Left>("Left", -6, -4.5f);
        Put<Loop>("Loop", -2, -4.5f);
        Put<Down>("Down", 2, -4.5f);
        Put<Right>("Right", 6, -4.5f);
        Put<Home>("Home", 8, 4);
        Put<StartStage>("StartStage", 0, 0);
        Put<EyesClose>("Eyes", 7, -3).AddComponent<Animator>();
        // A thin trigger strip, 10 wide and 0.5 high, centred at y 2.5.
        BoxCollider2D surface = Put<Limit>("Limit", 0, 2.5f).AddComponent<BoxCollider2D>();
        surface.isTrigger = true;
        surface.size = new Vector2(10, 0.5f);

        Put<Text>("ScoreText", 6, -7);
        Put<CorrectSentence>("CorrectSentence", -6, -13.5f);
        Put<BackToMenu>("BackToMenu", 6, -13.5f);
        Put("CrabGreen", -10, -5);

        // The first frame runs only after every object exists.
        Engine.Frame();
    }

    // A tap reaches only an active object in the camera's view.
    public static bool Click(string name)
    {
        GameObject tapped = GameObject.Find(name);
        if (tapped == null || !InView(tapped))
        {
            Console.WriteLine("nothing to tap named " + name);
            return false;
        }
        // Runs one frame with the tapped object passed to the engine.
        Engine.Frame(tapped);
        return true;
    }

    public static string Look()
    {
        Vector3 c = GameObject.Find("Main Camera").transform.position;
        StringBuilder seen = new StringBuilder($"camera at ({c.x:0.##}, {c.y:0.##})\n");
        // Objects are listed in Engine.Objects order; only those that pass InView appear.
        foreach (GameObject o in Engine.Objects.Where(InView))
        {
            Vector3 p = o.transform.position;
            seen.Append($"  {o.name} ({p.x:0.##}, {p.y:0.##})");
            SpriteRenderer r = o.GetComponent<SpriteRenderer>();
            if (r != null)
                seen.Append($" {r.sprite?.name} colour {r.color.r},{r.color.g},{r.color.b} scale {o.transform.localScale.x:0.##}");
            Text t = o.GetComponent<Text>();
            if (t != null)
                seen.Append($" text \"{t.text.TrimEnd().Replace("\n", " / ")}\"");
            seen.AppendLine();
        }
        return seen.ToString();
    }

    static bool InView(GameObject o)
    {
        Vector3 c = GameObject.Find("Main Camera").transform.position, p = o.transform.position;
        // The view is a rectangle 8.9 either side and 5 above and below the camera, edges
        // included, and only activeSelf is checked. For example, with the camera at (-20, 0), Menu
        // at (-20, 4) is in view.
        return o.activeSelf && Math.Abs(p.x - c.x) <= 8.9f && Math.Abs(p.y - c.y) <= 5;
    }

    /// <summary>
    /// A bare object with a name and a z of 0, and no components.
    /// </summary>
    static GameObject Put(string name, float x, float y)
    {
        GameObject o = new GameObject { name = name };
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// Returns the object rather than the new component, so callers can chain AddComponent or
    /// GetComponent on it.
    /// </summary>
    static GameObject Put<T>(string name, float x, float y) where T : Component, new()
    {
        GameObject o = Put(name, x, y);
        o.AddComponent<T>();
        return o;
    }
}
