using UnityEngine;

public class moveEnemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 0.05 units left per frame, so speed depends on frame rate.
		transform.position = new Vector3 (transform.position.x - 0.05f, transform.position.y, 0);
	}
}
