/*
 * Moves the falling block, its vowel and the object found as Mouetteanime_0 one column to the
 * left, and keeps Book.CurrentPos in step. Columns are counted from the right, so moving left
 * raises the index.
 */
using UnityEngine;

public class Left : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        GameObject MyBlock = GameObject.Find("MyBlock(Clone)");
        GameObject MyVowel = GameObject.Find("MyVowel");
        GameObject Seagull = GameObject.Find("Mouetteanime_0");

        Vector3 MyPos = MyBlock.transform.position;

        // The move is refused when manual movement is blocked or when it would pass Book.MaxPos.
        // The step is 1.28 * CharScale, so CharScale 0.5 moves 0.64 units.
        if (MyPos.x > Book.MaxPos + Book.CharScale && Book.ForcedMvt == false)
        {
            Book.Blockx = MyPos.x - (Book.CharScale * 1.28f);
            Book.CurrentPos++;


            MyPos.x = Book.Blockx;
            MyBlock.transform.position = MyPos;
            MyVowel.transform.position = MyPos;
            // The seagull keeps the new x but flies at a fixed height of 3.5.
            MyPos.y = 3.5f;
            Seagull.transform.position = MyPos;
        }
    }
}
