using UnityEngine;

public class endkiss : MonoBehaviour {

	public GameObject heart;
	public AudioSource endingAudioSource;
	
	// Use this for initialization
	void Start () {
		endingAudioSource.audio.Play ();
	}
	
	// Update is called once per frame
	void Update () {
		// Grows 0.1 per frame from x, so the heart stays square; the exit time depends on frame
		// rate.
		heart.transform.localScale = new Vector3(heart.transform.localScale.x + 0.1f, heart.transform.localScale.x + 0.1f, 1);

		if(heart.transform.localScale.x > 90){
			Application.LoadLevel("main");
		}
	}
}
