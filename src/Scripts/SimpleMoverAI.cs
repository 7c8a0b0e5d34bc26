using UnityEngine;

/// <summary>
/// Same patrol as SimpleHopperAI without the hop or its cooldown.
/// </summary>
public class SimpleMoverAI : MonoBehaviour {


	public float boundaryXLeft = 0; //Left Bound
	public float boundaryXRight = 0; //Right Bound
	private bool grounded; //Grounded Bool
	private Vector2 startPos; //Ray Information
	private float posX; //Ray Information
	private float posY;//Ray Information
	private float startPosX;//Ray Information
	private Vector2 endPos; //Ray Information
    private Rigidbody2D rb; //Physics-based rigidbody of creature
	private bool isPaused;
	public float horizSpeed = -0.004f; //guy's walk rate
	public bool ignorePlayer = true; //Aesthetic selections, varrying difficulty levels
	private int horizFace = 0;
	protected Animator animator;
	private int counter = 0; //Chance
	private bool isMove; //flag for negation of chance of movement
	public float vertForce = .4f; //upward force
	private AudioSource hurtSource; //Cane sound fx

	GameObject player; //False reference

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		// With ignorePlayer false, the player collides with this creature.
		if (this.ignorePlayer) {
			//Ignore Player
			Physics2D.IgnoreCollision (player.GetComponent<BoxCollider2D> (), GetComponent<BoxCollider2D> ());
		}
		animator = GetComponent<Animator> ();
		rb = GetComponent<Rigidbody2D>();

	}

	private void boundaryDetect(){ //Flip Method
		// horizFace guards the flip so it happens once per crossing.
		if (transform.position.x <= boundaryXLeft & horizFace == 0) {
			transform.Rotate(Vector3.up * 180);
			horizFace = 1;
			horizSpeed = horizSpeed * -1;
		}
	
		
		if (transform.position.x >= boundaryXRight & horizFace == 1) {
			transform.Rotate(Vector3.up * 180);
			horizFace = 0;
			horizSpeed = horizSpeed * -1;
		}
	}


	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Player") { //**Ignore player
			return;
		}
		Vector3 normalCollision;	
		// Only the first contact's normal is used.
		normalCollision = coll.contacts[0].normal;

		//If Normal Directional Vector such that the collision is happening at right
		if (normalCollision.x >= .9f & horizFace == 0) {
			transform.Rotate(Vector3.up * 180);
			horizFace = 1;
			horizSpeed = horizSpeed * -1;
		}
		
		//If Normal Directional Vector such that the collision is happening at left
		if (normalCollision.x <= -.9f & horizFace == 1) {
			transform.Rotate(Vector3.up * 180);
			horizFace = 0;
			horizSpeed = horizSpeed * -1;
		}

		if (normalCollision.y <= -.9) { //Air Hit

		}

		if (normalCollision.y >= .9) { //Grounded Hit

		}

	}


	void FixedUpdate(){ //Physics Based Updates
		boundaryDetect(); //Flip method
		move(); //Main Behavior

	}
	

	private void horizMove(float horizSpeed){
		// Units per physics step, not scaled by time.
		transform.position += new Vector3 (horizSpeed, 0f, 0f);
	}

	private void move(){
		// Per step, 2 in 199 starts walking and 1 in 199 (value 6) stops it.
		int random = Random.Range (1, 200); // creates a number between 1 and 199

		//Flag set on random range, Decreasing Probability
		if (random <= 2) {
			isMove = true;
		}

		//Flag set on random range, Decreasing Probability
		if (random == 6) {
			isMove = false;
		}

		//Flag for Action
		if (isMove) {
			horizMove (horizSpeed);
		}
	}

	private void verticalMove(float jumpForce){
		// The 0.3 lift applies whether or not grounded.
		transform.position += new Vector3 (0f, 0.3f, 0f); //Ground detect for jump
		if (grounded) {
			rb.AddForce (Vector2.up * jumpForce); //Force Thrust
		}
	}

}
