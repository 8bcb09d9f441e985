/*
 * Drives the player: FixedUpdate checks for ground, sets horizontal velocity from input and keeps
 * the sprite facing the way it moves, Update handles jumping, and touching an enemy loads the game
 * over scene.
 */
using UnityEngine;

public class Movement : MonoBehaviour {



	private Animator anim;
	private bool grounded;
	public Transform groundCheck;
	public LayerMask whatIsGround;
	public AudioSource player1AudioSource;
	public AudioClip audioDie;
	public AudioClip audioJump;
	
	public float maxSpeed = 10f;
	private bool facingRight = true;
	private float groundRadius = 0.2f;
	public float jumpForce = 700f;

	void Start () {
		anim = GetComponent<Animator>();
	}
	
	void FixedUpdate () {
		grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
		anim.SetBool("Ground", grounded);
		anim.SetFloat("vSpeed",rigidbody2D.velocity.y);
		
		float move = Input.GetAxis("Horizontal");
		anim.SetFloat("Speed", Mathf.Abs(move));
		
		// Only the horizontal velocity is replaced, so gravity and jump force still act on the
		// vertical part.
		rigidbody2D.velocity = new Vector2(move * maxSpeed, rigidbody2D.velocity.y);
		
		if (move > 0 && !facingRight) {
			Flip();
		}
		else if (move < 0 && facingRight) {
			Flip();
		}
	}
	
	void Update () {
		// grounded comes from the last FixedUpdate, so a jump is only possible while the ground
		// check circle touched a whatIsGround layer.
		if (grounded && Input.GetKeyDown (KeyCode.UpArrow)) {
			// Clears the animator's ground flag at once so the jump animation starts before the
			// next ground check.
			anim.SetBool ("Ground", false);
			player1AudioSource.audio.clip = audioJump;
			player1AudioSource.audio.Play();
			rigidbody2D.AddForce (new Vector2 (0, jumpForce));			
		}
	}
	
	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.tag == "Enemy"){
			Application.LoadLevel("GameOver");
		}
	}
	
	void Flip (){
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		// Negating the x scale mirrors the sprite and its children.
		theScale.x *= -1;
		transform.localScale = theScale;
	}
}
