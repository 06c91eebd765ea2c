/*
 * Each click clears the Char sprites, redraws the sentence at y -10, then alternates between
 * Limit.PutVowels and Limit.PutPlayerVowels, moving CrabGreen to match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class CorrectSentence : MonoBehaviour {
    /// <summary>
    /// Chooses which branch the next click takes; the first branch clears it and the second sets it
    /// again.
    /// </summary>
    static public bool DispMySentence=true;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseDown()
	{
        GameObject GO = GameObject.Find("CrabGreen");
        Vector3 Pos = GO.transform.position;

		GameObject[] GameObjects=GameObject.FindGameObjectsWithTag("Char");
		foreach (GameObject obj in GameObjects)
			Destroy(obj);

        Book.WriteSentence(3.9f,-10.0f, Book.MyBlue);

        if (DispMySentence)
        {
            Limit.PutVowels(3.9f, -10.0f);
            DispMySentence = false;
            Pos.x = -3.15f;
            Pos.y = -12.58f;
        }
        else
        {
            Limit.PutPlayerVowels(3.9f, -10.0f);
            DispMySentence = true;
            Pos.x = -10f;
            Pos.y = -5f;
        }
        GO.transform.position = Pos;
    }
}
