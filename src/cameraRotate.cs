/*
 * Splits the screen between two cameras, one over the ground world and one over the water world,
 * and swaps them when Space is pressed. Start mirrors the underwater projection and places that
 * camera in the bottom half. Each Space press mirrors both projection matrices again, swaps their
 * halves, rotates one camera by 180 degrees and swaps which music track is muted. The mirror state
 * builds up in mat1 and mat2, so each press works on the result of the last one.
 */
using UnityEngine;

public class cameraRotate : MonoBehaviour {

	public GameObject bg1;
	public GameObject bg2;
	public Camera cameraUnderwater;
	public Camera cameraAbove; 
	public Transform player2;
	private Matrix4x4 mat2;
	private Matrix4x4 mat1;
	public AudioSource music1;
	public AudioSource music2;
	public AudioSource soundeff;

	private bool world1 = true;
	
	// Use this for initialization
	void Start () {
	
		music1.mute = false;
		music2.mute = true;
		
		// mirroring code from underwater world (this is needed for changing our touch/even position)
		mat2 = cameraUnderwater.projectionMatrix;
		mat1 = cameraAbove.projectionMatrix;
		
		mat2 *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
		cameraUnderwater.projectionMatrix = mat2;
		
		cameraUnderwater.rect = new Rect (0, 0, 1, 0.5f);
		
		// Scaling by (1, 1, 1) leaves mat1 unchanged, so the above camera starts unmirrored.
		mat1 *= Matrix4x4.Scale(new Vector3(1, 1, 1));
		cameraAbove.projectionMatrix = mat1;
		
		cameraAbove.rect = new Rect (0, 0.5f, 1, 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		// z = 1 keeps each background behind the sprites while it follows its camera.
		bg1.transform.position = new Vector3 (cameraAbove.transform.position.x, cameraAbove.transform.position.y, 1);
		bg2.transform.position = new Vector3 (cameraUnderwater.transform.position.x, cameraUnderwater.transform.position.y, 1);

		if (Input.GetKeyDown (KeyCode.Space)) {
		
				if (world1) {
						// Mirroring mat2 again cancels the first mirror, so the underwater view
						// shows unmirrored in the top half while the above view becomes mirrored.
						mat2 *= Matrix4x4.Scale (new Vector3 (-1, 1, 1));
						cameraUnderwater.projectionMatrix = mat2;
						cameraUnderwater.rect = new Rect (0, 0.5f, 1, 0.5f);
						cameraUnderwater.transform.rotation = Quaternion.Euler (0, 0, 0);
						mat1 *= Matrix4x4.Scale (new Vector3 (-1, 1, 1));
						cameraAbove.projectionMatrix = mat1;
						
						cameraAbove.rect = new Rect (0, 0, 1, 0.5f);
						// A 180-degree roll together with the x mirror leaves the above view
						// flipped upside down in the bottom half.
						cameraAbove.transform.rotation = Quaternion.Euler (0, 0, 180);
						world1 = false;
						music1.mute = true;
						music2.mute = false;
						// The sound effect's pitch marks which world is on top: 2 here and 1 after
						// switching back.
						soundeff.pitch = 2;
				} else if (!world1) {
						mat2 *= Matrix4x4.Scale (new Vector3 (-1, 1, 1));
						cameraUnderwater.projectionMatrix = mat2;
						cameraUnderwater.rect = new Rect (0, 0, 1, 0.5f);
						cameraUnderwater.transform.rotation = Quaternion.Euler (0, 0, 180);
						mat1 *= Matrix4x4.Scale (new Vector3 (-1, 1, 1));
						cameraAbove.projectionMatrix = mat1;
						cameraAbove.rect = new Rect (0, 0.5f, 1, 0.5f);
						cameraAbove.transform.rotation = Quaternion.Euler (0, 0, 0);
						world1 = true;
						music2.mute = true;
						music1.mute = false;
						soundeff.pitch = 1;
				}		
		}
		
		// Camera follow player
		transform.position = new Vector3 (player2.transform.position.x, transform.position.y, transform.position.z);

	}
}
