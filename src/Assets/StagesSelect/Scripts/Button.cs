/*
 * Serves as a level button created by ManageMenu. It reads its level from its own name and is
 * clickable only when that level is below Book.CurrentLevel. When Limit unlocks a level, the
 * matching button turns green and becomes active. A click sends the camera to the play area, picks
 * the level and sets the movement flags before flagging the stage start.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    private int MyLevel;
    private bool IamActive;

    // Use this for initialization
    void Start()
    {

        string MyName = gameObject.name;

        // Characters 9 and 10 of the name hold the level, so "Button-1-03" gives 3. This only
        // works with a one-digit colour code.
        MyLevel = int.Parse(MyName.Substring(9, 2));
        if (MyLevel < Book.CurrentLevel)
        {
            IamActive = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Book.LevelChange)
        {
            // Only the newly unlocked level's button clears the flag, so it stays set until that
            // button has seen it.
            if (MyLevel == (Book.CurrentLevel - 1))
            {
                Book.LevelChange = false;
                IamActive = true;
                SpriteRenderer RBSR = GetComponent<SpriteRenderer>();
                RBSR.sprite = Resources.Load("Menu/GButton", typeof(Sprite)) as Sprite;
            }
        }
    }

    void OnMouseDown()
    {
        if (IamActive)
        {
            GameObject MainCamera = GameObject.Find("Main Camera");

            Vector3 ScreenPos = MainCamera.transform.position;
            ScreenPos.x = 0;
            MainCamera.transform.position = ScreenPos;
            Book.ScoreDisplay.SetActive(true);

            int PlayedSentences = Book.ScoreSentences[MyLevel];

            Book.DesiredLevel = MyLevel;

            Book.OnlyUsableVowel = true;
            Book.ForcedMvt = true;


            // More than 5 sentences played clears both flags. Two to five sentences keep
            // OnlyUsableVowel on and clear ForcedMvt. Zero or one sentence keeps ForcedMvt on and
            // clears OnlyUsableVowel.
            if (PlayedSentences > 5)
            {
                Book.OnlyUsableVowel = false;
                Book.ForcedMvt = false;
            }
            else
            {
                if (PlayedSentences > 1)
                {
                    Book.ForcedMvt = false;
                }
                else
                {
                    Book.OnlyUsableVowel = false;
                }
            }

            Book.StageStart = true;
        }
    }
}
