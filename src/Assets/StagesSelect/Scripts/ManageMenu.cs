/*
 * Runs the stage-select menu. At start it loads saved progress from PlayerPrefs into Book, then
 * builds five level buttons, green when unlocked and red otherwise. Each frame it checks
 * Book.UpdateScore, which Limit sets after a sentence. When the flag is set, it rewrites both
 * score tables and clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManageMenu : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Loading must come first, because the button colours here and Button.Start both read
        // Book.CurrentLevel.
        LoadMyScore();

        for (int i = 0; i < 5; i++)
        {
            if (i < Book.CurrentLevel)
            {
                CreateButton(i, 1);
            }
            else
            {
                CreateButton(i, 2);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Book.UpdateScore)
        {
            DispTable();
            Book.UpdateScore = false;
        }
    }

    /// <summary>
    /// Buttons step 0.6 down from y 1.23, so button 0 sits at 1.23 and button 4 at −1.17. The name
    /// format matches the one Button.Start parses.
    /// </summary>
    void CreateButton(int ButtonNbr, int MyColor)
    {
        float YMenu = 1.23f;
        float YMenuTemp = YMenu - (0.6f * ButtonNbr);
        GameObject MyTemplate = new GameObject();
        Vector3 MyPos3;
        MyPos3 = new Vector3();

        string MyButtonName = "Button-" + MyColor + "-" + ButtonNbr.ToString("00");

        SpriteRenderer MySR = MyTemplate.AddComponent<SpriteRenderer>();

        if (MyColor == 1)
        {
            MySR.sprite = Resources.Load("Menu/GButton", typeof(Sprite)) as Sprite;
        }
        else
        {
            MySR.sprite = Resources.Load("Menu/RButton", typeof(Sprite)) as Sprite;
        }


        MySR.sortingOrder = 2;

        // A collider is needed for Unity to send OnMouseDown to the added Button.
        BoxCollider2D MyBC = MyTemplate.AddComponent<BoxCollider2D>();
        MyBC.isTrigger = true;

        MyTemplate.AddComponent<Button>();

        MyPos3.x = -17.6f;
        MyPos3.y = YMenuTemp;
        MyTemplate.transform.position = MyPos3;
        MyTemplate.name = MyButtonName;
    }

    void DispTable()
    {
        GameObject Scorer = GameObject.Find("TableText");
        Text ST = Scorer.GetComponent<Text>();

        float ScorePercent;
        int i;
        string TextPerc = string.Empty;

        for (i = 0; i < 5; i++)
        {
            // A level with no recorded maximum shows 0 instead of dividing by zero. Otherwise, 45
            // / 60 shows "% 75".
            if (Book.MaxScoreLevel[i] != 0)
            {
                ScorePercent = ((float)Book.ScoreLevel[i] / (float)Book.MaxScoreLevel[i]) * 100;
            }
            else
            {
                ScorePercent = 0;
            }
            TextPerc = TextPerc + "% " + ScorePercent.ToString("F0") + "\n";
        }
        ST.text = TextPerc;


        TextPerc = string.Empty;
        Scorer = GameObject.Find("TableText2");
        ST = Scorer.GetComponent<Text>();
        // The second table lists the number of sentences played on each level.
        for (i = 0; i < 5; i++)
        {
            TextPerc = TextPerc + Book.ScoreSentences[i] + "\n";
        }
        ST.text = TextPerc;
    }

    void LoadMyScore()
    {
        // The default of 1 leaves only the first level unlocked on a first run.
        Book.CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);

        string KeyGrid;

        for (int i = 0; i < 5; i++)
        {
            KeyGrid = "ScoreLevel_" + i;
            Book.ScoreLevel[i] = PlayerPrefs.GetInt(KeyGrid, 0);
            KeyGrid = "MaxScoreLevel_" + i;
            Book.MaxScoreLevel[i] = PlayerPrefs.GetInt(KeyGrid, 0);
            KeyGrid = "ScoreSentences_" + i;
            Book.ScoreSentences[i] = PlayerPrefs.GetInt(KeyGrid, 0);
        }
    }
}
