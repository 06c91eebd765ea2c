using UnityEngine;

public class Bubble : MonoBehaviour {

	/// <summary>
	/// Each bubble gets its own rising speed.
	/// </summary>
	float MySpeed=Random.Range(0.005f,0.015f);
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 Position=this.gameObject.transform.position;
		Position.y+=MySpeed;
		this.gameObject.transform.position=Position;
		// Bubbles disappear once they rise above y 2.2.
		if (Position.y>2.2f)
			Destroy(this.gameObject);
	}
}
