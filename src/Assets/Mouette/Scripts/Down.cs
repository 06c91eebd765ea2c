using UnityEngine;

public class Down : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}	

	/// <summary>
	/// Setting Book.Blocky as well keeps UpdateBlock from moving the block back on the next frame.
	/// </summary>
	void OnMouseDown()
	{
		GameObject MyBlock=GameObject.Find("MyBlock(Clone)");
		GameObject MyVowel=GameObject.Find("MyVowel");
		Vector3 position=MyBlock.transform.position;
		Book.Blocky=1.85f;
		position.y=Book.Blocky;
		MyBlock.transform.position=position;
		MyVowel.transform.position=position;
		}
}
