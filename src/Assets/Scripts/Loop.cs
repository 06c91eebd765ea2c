using UnityEngine;

public class Loop : MonoBehaviour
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

        GameObject MyVowel = GameObject.Find("MyVowel");
        Destroy(MyVowel);


        // Replaces the current vowel with a newly chosen one at the block position.
        Book.ChooseVowel();

        Book.UpdateVowel(Book.CurrentVowel, "MyVowel", Book.Blockx, Book.Blocky, 1, Book.MyBlue);
    }
}
