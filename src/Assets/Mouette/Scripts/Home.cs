/*
 * On click, shifts the camera to x -20 with y unchanged, hides the score, stops play and new
 * vowels, and destroys the current block and vowel sprite.
 */
using UnityEngine;

public class Home : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseDown()
	{
		GameObject MyCamera=GameObject.Find("Main Camera");
		Vector3 NewPos=MyCamera.transform.position;
		NewPos.x=-20.0f;
		MyCamera.transform.position=NewPos;
		
        GameObject MyScore=GameObject.Find("MyScoreDisplay");
		MyScore.SetActive(false);
		Book.Playing=false;
		Book.StartNewVowel=false;
		GameObject MyBlock=GameObject.Find("MyBlock(Clone)");
		GameObject MyVowel=GameObject.Find("MyVowel");
		Destroy(MyBlock);
		Destroy(MyVowel);



	}
}
