using UnityEngine;

public class gameOverScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// For pc
		if (Input.GetKeyDown(KeyCode.Space)){
			// Space reloads the game scene, which generates new terrain.
			Application.LoadLevel ("game");
		}
	}
}
