/*
 * Plays the game through the example's Scene in xUnit tests, tapping with Scene.Click and running
 * Engine.Frame. Each test checks camera positions, objects, sprite names, texts and the static
 * fields of the game scripts. Launch makes each test a fresh start: it deletes or keeps the prefs
 * file, resets the engine, clears every writable static field in the game's assembly, reruns type
 * initializers and loads the scene. Save writes progress into the prefs file before a Launch that
 * keeps it. MoveTo, Drop and PlaySentence steer the block and land vowels the way a player would.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh and plays it through the example's scene, tapping and waiting as a player does.
public class GameTests
{
    /// <summary>
    /// One fixed file in the temp folder, used by every test and by Save.
    /// </summary>
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "mouette-tests-prefs.txt");

    // A new start: an empty scene and the scripts' static fields at their first values: cleared, then set by the
    // type's initializer, whose code is called directly, as the runtime runs it through reflection only once.
    static unsafe void Launch(bool keepProgress = false)
    {
        // Without the file the game starts as on first install; keepProgress keeps whatever Save
        // or an earlier Launch wrote.
        if (!keepProgress)
            File.Delete(Prefs);
        PlayerPrefs.FileName = Prefs;
        Engine.Reset();
        foreach (Type t in typeof(Book).Assembly.GetTypes())
        {
            // Const and readonly fields are skipped because they cannot be set this way; value
            // types get their default (0 for an int) and references get null.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && !f.IsLiteral))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer != null)
                ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
        // The scene is built only after every static is back, so the scripts start from their
        // initial values.
        Scene.Load();
    }

    /// <summary>
    /// Fails the test when the object is missing or out of view, instead of going on silently.
    /// </summary>
    static void Tap(string name) => Assert.True(Scene.Click(name), "tap " + name);

    static void Wait(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    }

    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    static Vector3 Camera => At("Main Camera");

    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static string SpriteOf(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>().sprite.name;

    // The sentence on the sea, found in the sentence bank, and its level.
    static int Shown() => Enumerable.Range(0, Book.NumberOfSentences)
        .Single(k => Enumerable.Range(0, Book.SentenceLength + 1).All(j => Book.Sentences[k, j] == Book.MySentence[j]));

    static int LevelShown() => InitS.LevelofSentence[Shown()];

    /// <summary>
    /// Left raises CurrentPos and Right lowers it, so going from 3 to 5 means two Left taps. The
    /// cap of 40 ends the loop when taps cannot move the block, as in guided mode.
    /// </summary>
    static void MoveTo(int pos)
    {
        for (int i = 0; i < 40 && Book.CurrentPos != pos; i++)
            Tap(Book.CurrentPos < pos ? "Left" : "Right");
    }

    /// <summary>
    /// Loop is tapped until the wanted vowel comes up, at most 9 times, and the vowel current at
    /// that point is dropped anyway. The frame after Down lets the landing take effect.
    /// </summary>
    static void Drop(int vowel)
    {
        for (int i = 0; i < 9 && Book.CurrentVowel != vowel; i++)
            Tap("Loop");
        Tap("Down");
        Wait(1);
    }

    /// <summary>
    /// Returns 43, or 44 when 43 is the right vowel, so the result never equals the letter's right
    /// vowel.
    /// </summary>
    static int Wrong(int pos) => Book.MyVowels[pos] == 43 ? 44 : 43;

    // Lands the right vowel on each letter in turn until the results screen shows.
    static void PlaySentence()
    {
        // Runs while the camera is at y 0; the results screen is at y -10. It picks the first
        // letter that has a vowel and none landed yet. A wrong landing leaves a negative value in
        // DroppedVowels, so that letter is skipped. First throws if no such letter remains while
        // the stage is still shown.
        while (Camera.y == 0)
        {
            int pos = Enumerable.Range(0, Book.SentenceLength).First(j => Book.MyVowels[j] != 0 && Book.DroppedVowels[j] == 0);
            MoveTo(pos);
            Drop(Book.MyVowels[pos]);
        }
    }

    /// <summary>
    /// The file is emptied first, so only these keys exist, all for level slot 0.
    /// </summary>
    static void Save(int sentences, int score, int maxScore, int level = 1)
    {
        File.Delete(Prefs);
        PlayerPrefs.FileName = Prefs;
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetInt("ScoreSentences_0", sentences);
        PlayerPrefs.SetInt("ScoreLevel_0", score);
        PlayerPrefs.SetInt("MaxScoreLevel_0", maxScore);
    }

    [Fact]
    public void LaunchShowsSplashMusicLevelsAndTable()
    {
        Launch();
        // A fresh start shows the splash screen, and the score display does not exist until a
        // stage starts.
        Assert.Equal(new Vector3(-40, -10, 0), Camera);
        Assert.Null(GameObject.Find("MyScoreDisplay"));
        Assert.Equal(15, Book.NumberOfSentences);
        Assert.True(GameObject.Find("splash").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Menu/GButton", SpriteOf("Button-1-00"));
        Assert.All(new[] { "Button-2-01", "Button-2-02", "Button-2-03", "Button-2-04" }, b => Assert.Equal("Menu/RButton", SpriteOf(b)));
        Assert.Equal("% 0\n% 0\n% 0\n% 0\n% 0\n", TextOf("TableText"));
        Assert.Equal("0\n0\n0\n0\n0\n", TextOf("TableText2"));
        Animator eyes = GameObject.Find("Eyes").GetComponent<Animator>();
        int winks = 0;
        // Counts the frames in which Wink is set over 3000 frames; the eyes must wink at least
        // once but not constantly.
        for (int i = 0; i < 3000; i++)
        {
            Engine.Frame();
            winks += eyes.GetBool("Wink") ? 1 : 0;
        }
        Assert.InRange(winks, 1, 100);
    }

    [Fact]
    public void ScreensFollowTheTaps()
    {
        Launch();
        // From the splash camera at (-40, -10), Help at (-23, -3.5) is 17 away in x, beyond 8.9,
        // so the tap is refused.
        Assert.False(Scene.Click("Help"));
        (string, float, float)[] taps = { ("Play", -20, 0), ("Help", -40, 0), ("HelpNext", -60, 0), ("HelpReturn", -20, 0), ("Params", -40, 0), ("Back2", -20, 0) };
        foreach ((string tap, float x, float y) in taps)
        {
            Tap(tap);
            Assert.Equal(new Vector3(x, y, 0), Camera);
        }
    }

    [Fact]
    public void OpenLevelButtonStartsItsStageAndLockedOneDoesNothing()
    {
        Launch();
        Tap("Play");
        // The second level's button is locked on a fresh start, so the camera stays on the menu.
        Tap("Button-2-01");
        Assert.Equal(-20, Camera.x);
        Tap("Button-1-00");
        Assert.Equal(new Vector3(0, 0, 0), Camera);
        Assert.NotNull(GameObject.Find("MyScoreDisplay"));
        Assert.Equal(1, LevelShown());
        Assert.NotNull(GameObject.Find("MyBlock(Clone)"));
    }

    [Theory]
    [InlineData(1, true, false)]
    [InlineData(2, false, true)]
    [InlineData(5, false, true)]
    [InlineData(6, false, false)]
    public void ModeFollowsTheSentencesPlayed(int played, bool guided, bool onlySentenceVowels)
    {
        // The expected flags come from these counts: 1 played gives guided mode, 2 and 5 give only
        // the sentence's vowels, and 6 gives neither.
        Save(played, 0, 0);
        Launch(keepProgress: true);
        Tap("Play");
        Tap("Button-1-00");
        Assert.Equal(guided, Book.ForcedMvt);
        Assert.Equal(onlySentenceVowels, Book.OnlyUsableVowel);
    }

    [Fact]
    public void LevelButtonGivesThatLevelsSentences()
    {
        // Ten sentences at full score in slot 0, with CurrentLevel 2, make the second button open.
        Save(10, 100, 100, level: 2);
        Launch(keepProgress: true);
        Tap("Play");
        Tap("Button-1-00");
        Assert.Equal(1, LevelShown());
        Tap("Home");
        Tap("Button-1-01");
        Assert.Equal(2, LevelShown());
        Assert.Equal(1, Book.DesiredLevel);
        Tap("Down");
        Wait(1);
        // After a landing, the letter written at this level is 1.8 times CharScale wide.
        Assert.Equal(1.8f * Book.CharScale, GameObject.Find("Writen").transform.localScale.x, 3);
    }

    [Fact]
    public void MenusChooseTheModeAndStartStageRestarts()
    {
        Launch();
        Tap("Play");
        Tap("Menu1");
        Assert.True(Book.ForcedMvt && !Book.OnlyUsableVowel);
        Tap("Home");
        Tap("Menu2");
        Assert.True(!Book.ForcedMvt && Book.OnlyUsableVowel);
        // Menu2 mode must offer only vowels that occur in the sentence.
        Assert.All(Book.VowelList, v => Assert.Contains(v, Book.MyVowels.Take(Book.SentenceLength)));
        Tap("Home");
        Tap("Menu3");
        Assert.True(!Book.ForcedMvt && !Book.OnlyUsableVowel);
        // In free mode a wrong landing makes the score negative; StartStage then resets the score
        // and removes both Writen and itself.
        MoveTo(Book.SentenceLength - 1);
        Drop(Wrong(Book.SentenceLength - 1));
        Assert.True(Book.MyScore < 0);
        Tap("StartStage");
        Assert.Equal(0, Book.MyScore);
        Assert.Null(GameObject.Find("Writen"));
        Assert.Null(GameObject.Find("StartStage"));
    }

    [Fact]
    public void StageWritesAnUnusedSentenceRightToLeftAndRaisesTheBlock()
    {
        Launch();
        Tap("Play");
        int[] shown = new int[3];
        for (int s = 0; s < 3; s++)
        {
            Tap("Menu1");
            Assert.Equal(1, LevelShown());
            shown[s] = Shown();
            if (s < 2)
                Tap("Home");
        }
        // Three stages at the same level must draw three different sentences.
        Assert.Equal(3, shown.Distinct().Count());
        GameObject[] chars = GameObject.FindGameObjectsWithTag("Char").Where(c => c.name.Contains("-Char")).ToArray();
        Assert.Equal(Book.SentenceLength, chars.Length);
        Assert.Equal(3.9f, chars[0].transform.position.x);
        // The first letter is at x 3.9 and each next letter lies further left.
        Assert.True(chars.Zip(chars.Skip(1)).All(p => p.First.transform.position.x > p.Second.transform.position.x));
        Vector3 block = At("MyBlock(Clone)");
        Assert.Equal(block.x, At("Mouetteanime_0").x);
        Assert.Equal(block.x, At("MyVowel").x);
        Wait(300);
        // After 300 frames the block has risen 3 units, compared to 2 decimal places.
        Assert.Equal(block.y + 3, At("MyBlock(Clone)").y, 2);
        Assert.Equal("0", TextOf("MyScoreDisplay"));
        GameObject[] bubbles = GameObject.FindGameObjectsWithTag("Bubbles");
        Assert.NotEmpty(bubbles);
        Assert.All(bubbles, b => Assert.InRange(b.transform.position.y, -3.6f, 2.2f));
    }

    [Fact]
    public void SteeringStopsAtTheEndsAndNotInGuidedMode()
    {
        Launch();
        Tap("Play");
        Tap("Menu1");
        int guidedPos = Book.CurrentPos;
        Tap("Left");
        Tap("Right");
        // In guided mode Left and Right leave the position unchanged.
        Assert.Equal(guidedPos, Book.CurrentPos);
        Tap("Home");
        Tap("Menu3");
        // Forty Left taps overshoot any sentence, so the position must stop at the last letter,
        // with the block and the gull at MaxPos.
        for (int i = 0; i < 40; i++)
            Tap("Left");
        Assert.Equal(Book.SentenceLength - 1, Book.CurrentPos);
        Assert.Equal(Book.MaxPos, At("MyBlock(Clone)").x, 3);
        Assert.Equal(Book.MaxPos, At("Mouetteanime_0").x, 3);
        // Loop moves to the vowel at CurrentVowelIndex in VowelList.
        int next = Book.VowelList[Book.CurrentVowelIndex];
        Tap("Loop");
        Assert.Equal(next, Book.CurrentVowel);
        Tap("Down");
        Assert.NotNull(GameObject.Find("Writen"));
    }

    [Fact]
    public void RightStopsAtTheFirstLetter()
    {
        Launch();
        Tap("Play");
        for (int stage = 0; stage < 30; stage++)
        {
            Tap("Menu3");
            // Twelve Right taps, nine Left and ten Right must always end at letter 0, over 30
            // random sentences. The block is then at x 3.9, the same as the first letter.
            foreach ((string tap, int times) in new[] { ("Right", 12), ("Left", 9), ("Right", 10) })
                for (int i = 0; i < times; i++)
                    Tap(tap);
            Assert.Equal(0, Book.CurrentPos);
            Assert.Equal(3.9f, At("MyBlock(Clone)").x, 3);
            Tap("Home");
        }
        Tap("Menu3");
        Drop(Book.CurrentVowel);
        Assert.NotNull(GameObject.Find("MyBlock(Clone)"));
    }

    [Fact]
    public void LandingScoresByTheLettersFaultWeight()
    {
        Launch();
        Tap("Play");
        Tap("Menu3");
        // Score trace: a wrong vowel on the last letter gives -2 and one GramFault. The right
        // vowel on the first weight-1 letter brings the score to -1. A wrong one on another
        // weight-1 letter brings it to -2 with one VocaFault. A second landing on the first
        // weight-1 letter gives -3, and only then does the results screen at y -10 show.
        int last = Book.SentenceLength - 1, inner = Array.IndexOf(Book.MyFaultType, 1);
        MoveTo(last);
        Drop(Wrong(last));
        Assert.Equal((-2, 1, 0), (Book.MyScore, Book.GramFault, Book.VocaFault));
        Assert.Equal(-Wrong(last), Book.DroppedVowels[last]);
        MoveTo(inner);
        Drop(Book.MyVowels[inner]);
        Assert.Equal(-1, Book.MyScore);
        Assert.Equal(Book.MyVowels[inner], Book.DroppedVowels[inner]);
        int other = Enumerable.Range(0, last).First(j => Book.MyFaultType[j] == 1 && j != inner);
        MoveTo(other);
        Drop(Wrong(other));
        Assert.Equal((-2, 1, 1), (Book.MyScore, Book.GramFault, Book.VocaFault));
        Assert.Equal(0, Camera.y);
        MoveTo(inner);
        Drop(Book.MyVowels[inner]);
        Assert.Equal(-3, Book.MyScore);
        Assert.Equal(-10, Camera.y);
    }

    [Fact]
    public void FinishedSentenceShowsResultsAndSavesTheLevelScore()
    {
        Launch();
        Tap("Play");
        Tap("Menu1");
        int first = Book.CurrentPos, weight = Book.MyFaultType[first];
        // The most a sentence can score is the sum of the fault weights of its letters that carry
        // a vowel. One wrong landing on a letter of weight w takes off 2w; with a maximum of 10
        // and w = 2, the result is 6.
        int max = Enumerable.Range(0, Book.SentenceLength).Where(j => Book.MyVowels[j] != 0).Sum(j => Book.MyFaultType[j]);
        Drop(Wrong(first));
        PlaySentence();
        Assert.Equal(new Vector3(0, -10, 0), Camera);
        Assert.Equal((max - 2 * weight).ToString(), TextOf("ScoreText"));
        // Exactly one placed vowel is drawn red, the one landed wrong.
        Assert.Single(GameObject.FindGameObjectsWithTag("Char"), c => c.name == "MyVowel" && c.GetComponent<SpriteRenderer>().color.r == 255);
        Assert.Equal((max - 2 * weight, max, 1), (Book.ScoreLevel[0], Book.MaxScoreLevel[0], Book.ScoreSentences[0]));
        Wait(1);
        // The table is refreshed one frame later, with one sentence played in the first row.
        Assert.StartsWith("1\n", TextOf("TableText2"));
    }

    [Fact]
    public void CorrectSentenceSwitchesAnswersAndMovesTheCrab()
    {
        Launch();
        Tap("Play");
        Tap("Menu1");
        Drop(Wrong(Book.CurrentPos));
        PlaySentence();
        // Counts the placed vowels drawn red.
        Func<int> reds = () => GameObject.FindGameObjectsWithTag("Char").Count(c => c.name == "MyVowel" && c.GetComponent<SpriteRenderer>().color.r == 255);
        // The first tap shows the right answers, with no red left, and moves the crab to (-3.15,
        // -12.58); the second tap restores both.
        Tap("CorrectSentence");
        Assert.Equal(0, reds());
        Assert.Equal(new Vector3(-3.15f, -12.58f, 0), At("CrabGreen"));
        Tap("CorrectSentence");
        Assert.Equal(1, reds());
        Assert.Equal(new Vector3(-10, -5, 0), At("CrabGreen"));
    }

    [Fact]
    public void BackToMenuAndHomeClearTheStage()
    {
        Launch();
        Tap("Play");
        Tap("Menu1");
        PlaySentence();
        Tap("BackToMenu");
        Assert.Equal(new Vector3(-20, 0, 0), Camera);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Char"));
        Assert.Null(GameObject.Find("MyScoreDisplay"));
        Tap("Menu3");
        // Home pressed during a stage returns to the menu and, one frame later, the block, vowel
        // and score display are gone.
        Tap("Home");
        Wait(1);
        Assert.Equal(new Vector3(-20, 0, 0), Camera);
        Assert.Null(GameObject.Find("MyBlock(Clone)"));
        Assert.Null(GameObject.Find("MyVowel"));
        Assert.Null(GameObject.Find("MyScoreDisplay"));
    }

    [Fact]
    public void SettingsToggleMusicAndLetterOption()
    {
        Launch();
        Tap("Play");
        AudioSource music = GameObject.Find("splash").GetComponent<AudioSource>();
        Tap("Speaker");
        Assert.False(music.isPlaying);
        // The No mark moves onto the speaker while the music is off and back to x -30 when it
        // plays again.
        Assert.Equal(-24.42f, At("No").x);
        Tap("Speaker");
        Assert.True(music.isPlaying);
        Assert.Equal(-30f, At("No").x);
        Tap("Params");
        Tap("Check1");
        // The first tap on Check1 creates ChkBox1 at Check1's position; the second tap removes it.
        Assert.Equal(new Vector3(-40.92f, 1.6f, 0), At("ChkBox1"));
        Tap("Check1");
        Assert.Null(GameObject.Find("ChkBox1"));
    }

    [Fact]
    public void ProgressIsKeptAcrossStarts()
    {
        Launch();
        Tap("Play");
        Tap("Menu1");
        PlaySentence();
        int[] scores = Book.ScoreLevel.Concat(Book.MaxScoreLevel).Concat(Book.ScoreSentences).ToArray();
        Launch(keepProgress: true);
        Wait(1);
        // Scores, maxima and sentence counts read back from the kept prefs must equal the ones
        // saved before the restart.
        Assert.Equal(scores, Book.ScoreLevel.Concat(Book.MaxScoreLevel).Concat(Book.ScoreSentences));
        Assert.StartsWith("1\n", TextOf("TableText2"));
    }

    [Theory]
    [InlineData(9, 100, true)]
    [InlineData(8, 100, false)]
    [InlineData(9, 70, false)]
    public void NextLevelOpensAfterTenSentencesAtEightyPercent(int played, int score, bool opens)
    {
        // The saved count plus the sentence played here gives the total: 9 + 1 reaches ten at 100
        // of 100 and opens level 2, 8 + 1 falls short, and 70 keeps the score too low.
        Save(played, score, 100);
        Launch(keepProgress: true);
        Tap("Play");
        Tap("Menu1");
        PlaySentence();
        Tap("BackToMenu");
        Assert.Equal(opens ? 2 : 1, Book.CurrentLevel);
        Assert.Equal(opens ? "Menu/GButton" : "Menu/RButton", SpriteOf("Button-2-01"));
        Launch(keepProgress: true);
        Tap("Play");
        // After a restart, an open level's button starts a stage at x 0, while a locked one leaves
        // the camera on the menu at -20.
        Tap(opens ? "Button-1-01" : "Button-2-01");
        Assert.Equal(opens ? 0 : -20, Camera.x);
    }

    [Fact]
    public void DrawVowelPutsTheMarkAboveOrUnderTheLetter()
    {
        Launch();
        // With CharScale 0.4 and 2 as the letter's y, vowel 43 is drawn above, at 2 + 0.512, and
        // vowel 48 below, at 2 - 0.4. Both are drawn at twice CharScale.
        Book.CharScale = 0.4f;
        Limit.DrawVowel(43, "Char", 1, 2, Book.MyRed);
        Limit.DrawVowel(48, "Char", 1, 2, Book.MyRed);
        GameObject[] marks = GameObject.FindGameObjectsWithTag("Char");
        Assert.Equal(new[] { "CharSet/93", "CharSet/98" }, marks.Select(m => m.GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(2.512f, marks[0].transform.position.y, 3);
        Assert.Equal(1.6f, marks[1].transform.position.y, 3);
        Assert.All(marks, m => Assert.Equal(0.8f, m.transform.localScale.x, 3));
    }
}
