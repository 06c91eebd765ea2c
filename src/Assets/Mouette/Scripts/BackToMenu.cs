/*
 * Clears every Char-tagged sprite, moves the camera to the x -20, y 0 view and hides the score
 * display when this object is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class BackToMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseDown()
	{
		GameObject[] GameObjects=GameObject.FindGameObjectsWithTag("Char");
		foreach (GameObject obj in GameObjects)
			Destroy(obj);
		// The next click on CorrectSentence will take its first branch again.
		CorrectSentence.DispMySentence=true;
		GameObject MyCamera=GameObject.Find("Main Camera");
		Vector3 NewPos=MyCamera.transform.position;
		NewPos.x=-20.0f;
		NewPos.y=0.0f;
		MyCamera.transform.position=NewPos;
        GameObject MyScore=GameObject.Find("MyScoreDisplay");
		MyScore.SetActive(false);

	}
}
