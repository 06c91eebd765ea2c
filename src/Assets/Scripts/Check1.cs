/*
 * Toggles a shared checkbox flag on each click. When the flag is on, it creates a checked sprite
 * at a fixed spot on the help screen; when it is off, it finds that sprite by name and destroys
 * it.
 */
using UnityEngine;

public class Check1 : MonoBehaviour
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
        if (Book.LetterLit)
        {
            Book.LetterLit = false;
            GameObject ChkBox1 = GameObject.Find("ChkBox1");
            Destroy(ChkBox1);

        }
        else
        {
            Book.LetterLit = true;

            Vector3 MyPos3;
            GameObject MyCheck = new GameObject();

            SpriteRenderer MySR = MyCheck.AddComponent<SpriteRenderer>();
            MySR.sprite = Resources.Load("Menu2/checked", typeof(Sprite)) as Sprite;

            MyPos3.x = -40.92f;
            MyPos3.y = 1.6f;
            MyPos3.z = 0;

            // The next click can find and destroy this object only through the name ChkBox1.
            MyCheck.name = "ChkBox1";
            MyCheck.transform.position = MyPos3;
        }
    }
}
