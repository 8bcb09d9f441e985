using UnityEngine;

public class winGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame; any y below 1 loads the ending.
		if (transform.position.y < 1) {
			Application.LoadLevel("ending");
		}
	}
}
