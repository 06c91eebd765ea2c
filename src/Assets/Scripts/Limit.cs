/*
 * Handles a vowel landing on the trigger line. It draws the vowel in the written row, scores it
 * against the expected vowel for its column and records it in Book.DroppedVowels. Once every used
 * vowel has landed, it moves the camera to the results area, redraws the sentence with the
 * player's vowels and updates the per-level totals. It may then unlock the next level and saves
 * everything to PlayerPrefs. The static helpers lay out glyph rows from right to left, 1.28 *
 * CharScale apart, and share the +50 sprite shift for codes 43, 45, 46 and 48.
 */
using UnityEngine;
using UnityEngine.UI;

public class Limit : MonoBehaviour
{
    public GameObject Won;
    public GameObject Lost;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // When set, the stored code is negated, so later redraws can show this vowel as wrong.
        bool VFault = false;

        Book.Playing = false;
        Book.NumberOfDroppedVowels++;
        int IndexVowel;

        GameObject MyBlock = GameObject.Find("MyBlock(Clone)");
        GameObject MyVowel = GameObject.Find("MyVowel");

        IndexVowel = Book.CurrentVowel;
        // These four codes use the sprite 50 higher (43 becomes 93). Unity's Destroy only takes
        // effect at the end of the frame, so MyVowel's position can still be read below.
        if (Book.CurrentVowel == 43 || Book.CurrentVowel == 45 || Book.CurrentVowel == 46 || Book.CurrentVowel == 48)
        {
            Destroy(MyVowel);
            IndexVowel = Book.CurrentVowel + 50;
        }

        Vector3 MyPos3 = MyVowel.transform.position;

        float VX, VY;


        // Glyph scale is 1.8 * CharScale, capped at 1: CharScale 0.5 gives 0.9, and CharScale 0.7
        // gives 1.
        float Sf = 1.8f * Book.CharScale;
        if (Sf > 1)
        {
            Sf = 1;
        }
        VY = 2.82f + (Book.OffsetVY * Sf);
        VX = MyPos3.x + (Book.OffsetVX * Sf);

        // Codes 48 and 45 sit lower, at a fixed y of 2.45 instead of the offset height.
        if (Book.CurrentVowel == 48 || Book.CurrentVowel == 45)
        {
            VY = 2.45f;
        }


        Book.UpdateVowel(IndexVowel, "Writen", VX, VY, Sf, Book.MyBlue);
        Destroy(MyBlock);
        Destroy(MyVowel);

        // A vowel dropped on a column that already holds one ends the sentence at once. The landed
        // count is forced up to the used count so the end check below fires, and StartNewVowel
        // stays unset.
        if (Book.DroppedVowels[Book.CurrentPos] != 0)
        {
            Book.Fault = true;
            Book.NumberOfDroppedVowels = Book.NumberOfUsedVowels;
            Book.MyScore--;
        }
        else
        {
            // A wrong vowel costs the column's MyFaultType weight and a right one earns it. A
            // weight above 1 counts in GramFault and any other weight counts in VocaFault; for
            // example, weight 2 gives −2 and GramFault + 1.
            if (Book.CurrentVowel != Book.MyVowels[Book.CurrentPos])
            {
                Book.Fault = true;
                VFault = true;
                Book.MyScore = Book.MyScore - Book.MyFaultType[Book.CurrentPos];
                if (Book.MyFaultType[Book.CurrentPos] > 1)
                {
                    Book.GramFault++;
                }
                else
                {
                    Book.VocaFault++;
                }
            }
            else
            {
                Book.MyScore = Book.MyScore + Book.MyFaultType[Book.CurrentPos];
            }
            Book.DroppedVowels[Book.CurrentPos] = Book.CurrentVowel;

            // For example, a wrong 45 is stored as −45, and PutPlayerVowels reads the sign back to
            // choose red.
            if (VFault)
            {
                Book.DroppedVowels[Book.CurrentPos] = Book.DroppedVowels[Book.CurrentPos] * -1;
            }

            Book.StartNewVowel = true;
        }

        // The sentence ends when all used vowels have landed, either normally or through the
        // forced count above.
        if (Book.NumberOfUsedVowels == Book.NumberOfDroppedVowels)
        {

            Book.Playing = false;
            Book.Bubbling = false;
            Book.StartNewVowel = false;

            // The results area is at (0, −10), so the sentence and the player's vowels are drawn
            // at y −10.
            GameObject MainCamera = GameObject.Find("Main Camera");

            MyPos3 = MainCamera.transform.position;
            MyPos3.x = 0;
            MyPos3.y = -10;
            MainCamera.transform.position = MyPos3;


            Book.WriteSentence(3.9f, -10f, Book.MyBlue);
            PutPlayerVowels(3.9f, -10f);
            DisplayScoreType(Book.VocaFault, Book.GramFault, Book.MyScore);
            UpdateScore(Book.MyScore);

            // DesiredLevel is a zero-based level index, while CurrentLevel counts unlocked levels
            // from 1. Stage progress is therefore checked only when the level just played is the
            // newest unlocked one.
            if (Book.DesiredLevel + 1 == Book.CurrentLevel)
            {
                CheckNextStage();
            }

            SaveMyScores();
        }
    }

    /// <summary>
    /// Walks the expected-vowel list up to its 255 terminator and draws the player's vowel for each
    /// column that holds one. A negative stored code is drawn red; ColorModif turns it positive, so
    /// −45 becomes 45, then 95 with the +50 shift.
    /// </summary>
    public static void PutPlayerVowels(float X, float Y)
    {
        int OffSet = 0;
        int ColorModif = 1;
        Color32 MyPenColor;
        int i = 0;

        float Sf = 1.8f * Book.CharScale;
        if (Sf > 1)
        {
            Sf = 1;
        }


        while (Book.MyVowels[i] != 255)
        {
            if (Book.DroppedVowels[i] != 0)
            {
                MyPenColor = Book.MyBlue;
                OffSet = 0;
                ColorModif = 1;

                float VY = Y + (Book.OffsetVY * Sf);

                if (Book.DroppedVowels[i] < 0)
                {
                    MyPenColor = Book.MyRed;
                    ColorModif = -1;
                }

                if ((ColorModif * Book.DroppedVowels[i]) == 43 || (ColorModif * Book.DroppedVowels[i]) == 45 || (ColorModif * Book.DroppedVowels[i]) == 46 || (ColorModif * Book.DroppedVowels[i]) == 48)
                {
                    OffSet = 50;
                }

                if ((ColorModif * Book.DroppedVowels[i]) == 48 || (ColorModif * Book.DroppedVowels[i]) == 45)
                {
                    VY = Y - (Sf / 2);
                }

                Book.UpdateVowel((ColorModif * Book.DroppedVowels[i]) + OffSet, "MyVowel", X, VY, Sf, MyPenColor);
            }
            i++;
            // X moves left even for empty columns, so each glyph stays over its own column.
            X -= 1.28f * Book.CharScale;
        }
    }

    /// <summary>
    /// Uses the same layout as PutPlayerVowels but draws the expected vowels, all in blue.
    /// </summary>
    public static void PutVowels(float X, float Y)
    {
        int OffSet = 0;
        Color32 MyPenColor = Book.MyBlue;
        int i = 0;

        float Sf = 1.8f * Book.CharScale;
        if (Sf > 1)
        {
            Sf = 1;
        }


        while (Book.MyVowels[i] != 255)
        {
            OffSet = 0;

            float VY = Y + (Book.OffsetVY * Sf);

            if (Book.MyVowels[i] == 43 || Book.MyVowels[i] == 45 || Book.MyVowels[i] == 46 || Book.MyVowels[i] == 48)
            {
                OffSet = 50;
            }

            if (Book.MyVowels[i] == 48 || Book.MyVowels[i] == 45)
            {
                VY = Y - (Sf / 2);
            }

            Book.UpdateVowel(Book.MyVowels[i] + OffSet, "MyVowel", X, VY, Sf, MyPenColor);
            i++;
            X -= 1.28f * Book.CharScale;
        }
    }

    /// <summary>
    /// Builds one sprite object from CharSet/&lt;code&gt;. Its scale is 2 * CharScale clamped to
    /// 0.55 to 1, so CharScale 0.2 gives 0.4, which is raised to 0.55. It is named MyVowel so that
    /// later Find("MyVowel") calls reach it.
    /// </summary>
    public static void DrawVowel(int VowelCode, string DVTag, float X, float Y, Color32 DVColor)
    {
        Vector3 MyPos3 = Vector3.zero;

        float Sf = Book.CharScale * 2.0f;
        if (Sf > 1)
        {
            Sf = 1;
        }
        if (Sf < 0.55f)
        {
            Sf = 0.55f;
        }

        Vector3 ScaleVV = new Vector3(Sf, Sf, 1);

        if (VowelCode == 43 || VowelCode == 45 || VowelCode == 46 || VowelCode == 48)
        {
            VowelCode = VowelCode + 50;
        }

        string PSprite = "CharSet/" + VowelCode;
        GameObject MyTemplate = new GameObject();
        SpriteRenderer MySR = MyTemplate.AddComponent<SpriteRenderer>();
        MySR.sprite = Resources.Load(PSprite, typeof(Sprite)) as Sprite;
        MySR.sortingOrder = 1;
        MySR.color = DVColor;

        MyPos3.x = X;
        MyPos3.y = Y + 1.28f * Book.CharScale;
        // After the +50 shift, codes 98 and 95 are placed CharScale below Y instead of 1.28 *
        // CharScale above it.
        if (VowelCode == 98 || VowelCode == 95)
        {
            MyPos3.y = Y - Book.CharScale;
        }
        MyPos3.z = 0;

        MyTemplate.tag = DVTag;
        MyTemplate.name = "MyVowel";

        MyTemplate.transform.position = MyPos3;
        MyTemplate.transform.localScale = ScaleVV;
    }

    /// <summary>
    /// Only the total T is written to ScoreText.
    /// </summary>
    void DisplayScoreType(int V, int G, int T)
    {
        GameObject Scorer = GameObject.Find("ScoreText");
        Text ST = Scorer.GetComponent<Text>();
        ST.text = "" + T;
    }

    /// <summary>
    /// The sentence's maximum is the sum of the MyFaultType weights for columns with a nonzero
    /// expected vowel, read up to the 255 terminator; weights 1, 2 and 1 give 3. Setting
    /// Book.UpdateScore makes ManageMenu redraw its table.
    /// </summary>
    void UpdateScore(int T)
    {
        int MaxScore = 0;
        int i = 0;

        while (Book.MyFaultType[i] != 255)
        {
            if (Book.MyVowels[i] != 0)
            {
                MaxScore += Book.MyFaultType[i];
            }
            i++;
        }

        Book.UpdateScore = true;
        Book.MaxScoreLevel[Book.DesiredLevel] += MaxScore;
        Book.ScoreLevel[Book.DesiredLevel] += T;
        Book.ScoreSentences[Book.DesiredLevel]++;
    }

    /// <summary>
    /// The check needs at least 10 sentences on the level. For example, 40 / 50 = 0.8 unlocks the
    /// next level, up to level 5. LevelChange then tells the matching Button to turn green.
    /// </summary>
    void CheckNextStage()
    {
        if (Book.ScoreSentences[Book.CurrentLevel - 1] > 9)
        {
            float ScorePercent = (float)Book.ScoreLevel[Book.CurrentLevel - 1] / (float)Book.MaxScoreLevel[Book.CurrentLevel - 1];

            if (ScorePercent >= 0.8f && Book.CurrentLevel < 5)
            {
                Book.CurrentLevel++;
                Book.LevelChange = true;
            }
        }
    }

    /// <summary>
    /// These keys must match those that ManageMenu.LoadMyScore reads back, for levels 0 to 4.
    /// </summary>
    void SaveMyScores()
    {
        PlayerPrefs.SetInt("CurrentLevel", Book.CurrentLevel);

        string KeyGrid;

        for (int i = 0; i < 5; i++)
        {
            KeyGrid = "ScoreLevel_" + i;
            PlayerPrefs.SetInt(KeyGrid, Book.ScoreLevel[i]);

            KeyGrid = "MaxScoreLevel_" + i;
            PlayerPrefs.SetInt(KeyGrid, Book.MaxScoreLevel[i]);

            KeyGrid = "ScoreSentences_" + i;
            PlayerPrefs.SetInt(KeyGrid, Book.ScoreSentences[i]);
        }
    }
}
