using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Drives input, movement, combat, zipline riding, items, help popups and hp for the player. Frame
/// counters tick once per physics step in checkFlags, so at the default 50 steps a second, 50 ticks
/// is 1 second.
/// </summary>
public class Player : MonoBehaviour {

	public float zipSpeed = 0.004f; //zipline speed
	public int hp = 3; //player start hp
	private bool isHitConnect; //colliding with manholecover/ignore colliding with trigger
	private bool isVuln = true; //vuln state, player takes damage only while true
	public GameObject mainCam; //Camera reference to use shake method
	private int hpMax = 3; //Max hp
	public string color; //Change of player color
	private int vulnTimer; //Timer for vuln, prevents for multiple collider calls
	/// <summary>
	/// Decremented once per FixedUpdate in checkFlags, so 20 steps is 0.4 s.
	/// </summary>
	private int spellCooldownLevel = 20; //n amount of frames for cooldown level; 50 = 1 second
	private int spellCooldown; //current spell cooldown
	private bool isNoItem = true; //Item pickup flag
	private int itemTemp; //GUI temp Value
	private Vector2 targetPos; //Coordinates of target, zip lerping
	private int jumpCoolDownLevel = 10; //Frame level
	public GameObject canvasScroller; //Canvas that scolls in during triggers
	public GameObject mainCanvas; //Canvas Dedicated to UI stats
	private int textTimer = 150; //stationary time for help canvas
	private GameObject heart; //Hp icon
	private GameObject projectile; //Spell projectile
	private bool isLerping; //In a ride mode
	private bool grounded; //Ground flag
	private bool validGround;
	private bool moveRight; //**Oujia
	private bool moveLeft; //**Oujia
	private Vector2 startPos; //Raycast start
	private Vector2 endPos; //Raycast End
	private Vector2 startPos2; //Raycast Start #2
	private Vector2 endPos2; //Raycast End #2
	public float jumpForceLevel = 600f;  //Jump force
	private Vector3 myCollisionNormal; //Normalized directional vector for collision detection
	private int horizFace = 1; //Directional Sprite Flip
	private float posX; //Spawn Point
	private float posY;	//Spawn Point 
	private string colliderTag; //Interact Sensing colliderTag
	private string msgHeader; //HelpScreen Header
	private string msgBody; //HelpScreen Text
	private Rigidbody2D rb; //For jump and physics collision
	private Rigidbody2D rbProjectile; //Spell projectile physics
	private int jumpCoolDown; //jump cooldown
	private int itemCount; //Items count variable
	private bool isPaused; //Upon death trigger
	protected Animator animator; //Player Animator
	protected Animator scrollAnimator; //Scrollscreen Animator
	protected Animator itemAnimator; //Item Animator
	private Text[] textValues; //Scroller Text on Screen
	private Text[] mainCanvasTextValues; //UI Canvas Text
	private AudioSource swingSource; //Cane sound fx
	private AudioSource hitSource; //hit sound fx
	private AudioSource shootSource;
	private AudioSource jumpSource; //cloth flapping sound fx
	private AudioSource hurtSource; //Hurt sound fx
	private AudioSource deadSource; //Dead sound fx
	private AudioSource gemSource; //gempickup sound fx
	private AudioSource fireballSource; //fireball sound fx

	// Use this for initialization
	void Start () {
		deviceSet();
		//AudioSource Matching
		AudioSource[] myAudioSources = GetComponents<AudioSource>();
		// The mapping follows the order of the AudioSource components on this object. It needs at
		// least seven of them, or indexing throws.
		hitSource = myAudioSources[0]; 
		swingSource = myAudioSources[1]; 
		jumpSource = myAudioSources[2];
		hurtSource = myAudioSources[3];
		deadSource = myAudioSources[4];
		gemSource = myAudioSources [5];
		fireballSource = myAudioSources [6];

		textValues = canvasScroller.GetComponentsInChildren<Text>();
		mainCanvasTextValues = mainCanvas.GetComponentsInChildren<Text>();
		rb = GetComponent<Rigidbody2D> ();
		animator = GetComponent<Animator> ();

		// Replaces whatever was assigned to mainCam in the Inspector.
		mainCam = GameObject.Find("Main Camera");

		scrollAnimator = canvasScroller.GetComponentInChildren<Animator>();
		itemAnimator = mainCanvas.GetComponentInChildren<Animator> ();

		// A zero change syncs the heart icons with hp. Only negative changes start
		// invulnerability.
		HeartChange (0);

	}

	private void deviceSet(){
		//if PC
		if (SystemInfo.deviceType == DeviceType.Desktop) {
			disableButton("LeftArrow");
			disableButton("RightArrow");
			disableButton("Action1");
			disableButton("Jump");
			disableButton("Spell");
		}
		//if Mobile
		else if (SystemInfo.deviceType == DeviceType.Handheld) {
		}
	}

	private void disableButton(string button){
		// GameObject.Find returns only active objects, so each named button must exist and be
		// active here, or SetActive throws.
		GameObject.Find(button).SetActive(false);	
	}

	// Update is called once per frame
	void Update () {


		startPos = new Vector2 (transform.position.x, transform.position.y); //Raycast start
		endPos = Vector2.right; //Raycast End

		simpleWASD ();

		limitForce ();

	}

	void FixedUpdate(){
		checkFlags ();
	
	}
	
	IEnumerator delayedGameOverCanvas(float delay) {

		yield return new WaitForSeconds(delay); //Change Delay after full death animation
		
		gameObject.SetActive(false);
				
		Instantiate (Resources.Load("UI/GameOverCanvas"), transform.position, Quaternion.identity);

	}

	private void simpleWASD(){
		// Idle is sent only when no key is held and no touch flag is set. Otherwise touch movement
		// would be cancelled each frame.
		if (Input.anyKey & !isPaused) {
			if(Input.GetKeyDown("w")){
				controls ("Jump");
			}
			if(Input.GetKeyDown("e")){
				controls ("Action1");
			}
			if(Input.GetKeyDown("r")){
				controls ("Action2");
			}

			
			if (Input.GetKey("a")){
				controls ("Left");
			}
			
			if (Input.GetKey("d")){
				controls ("Right");
			}
		}
		//Idle 
		else if(!moveRight & !moveLeft){
			controls ("Idle");
		}

	}

	/// <summary>
	/// Touch buttons set these flags, and checkFlags replays them as Left/Right once per physics
	/// step while they stay true.
	/// </summary>
	public void movingRight(bool isRight){ //Only Verification
		moveRight = isRight;
	}
	
	public void movingLeft(bool isLeft){ //Only Verification
		moveLeft = isLeft;
	}

		/// <summary>
		/// Jump is handled before the isLerping gate so it can end a zip. The jump itself still
		/// needs grounded.
		/// </summary>
		public void controls(string pressed){
		//Always Available
		if (pressed == "Jump") {
			if(isLerping){
				dismount(); //Instant Dismount
			}
			//Avoid double jumps
			if (grounded) {
				jump(jumpForceLevel);
			}
		}

		//When not in animations

		if (!isLerping) {//Abilities disabled if zipping or attacking
			if (pressed == "Left" & !isPaused) {
				// Flip direction if character isn't facing toward that direction (based off
				// sprite orientation)
				if (horizFace == 1) {
					// Rotating 180 degrees about Y mirrors the sprite. horizFace makes it rotate
					// only on a change of direction.
					transform.Rotate(Vector3.up * 180);
					horizFace = 0;
				}

				//I'm going to move
				animator.SetBool("isWalk", true);


				horizontalMove(-0.06f);
			}
			
			if (pressed == "Right" & !isPaused) {
				// Flip direction if character isn't facing toward that direction (based off
				// sprite orientation)
				if (horizFace == 0) {
					transform.Rotate(Vector3.up * 180);
					horizFace = 1;
				}

				//I'm going to move
				animator.SetBool("isWalk", true);


				horizontalMove(0.06f);
			}
			if (pressed == "Action1" & !isPaused) {
				swing ();
			}
			// Spells need the cooldown elapsed and an item held. decItem sets isNoItem again when
			// the count reaches zero.
			if (pressed == "Action2" & !isPaused & spellCooldown <= 0 & !isNoItem) {
				spell ();
				spellCooldown = spellCooldownLevel; //section for cooldown mechanic, 50 = 1 second
			}
			//Idle State
			if (pressed == "Idle") {
				animator.SetBool("isWalk", false);
			}
		}
	}


	
	private void checkFlags(){//Flick off
		if (spellCooldown > 0) {
			spellCooldown--;
		}
		//Flicker off vuln state
		if (!isVuln) {
			vulnTimer--;
			if (vulnTimer <= 0) {
				isVuln = true;
			} 
		}
		// textTimer keeps counting below zero, so closeScroll fires once on reaching exactly 0.
		// That includes 150 steps after start, and 150 steps after each reset in swingHitDetect.
		textTimer--;
		if (textTimer == 0) {
			closeScroll ();
		}

		if (isLerping) {
			lerping();
		}

		// Not floored. The landing checks need it below 0, which takes 11 steps after a jump, so
		// contacts during takeoff don't end the jump.
		jumpCoolDown--;
		if (Mathf.Abs (rb.velocity.y) > 1f) { //Off the ground without a jump (a ledge, a bounce): no jump till landing
			grounded = false;
		}
		
		if(moveRight){
			controls ("Right");
		}
		
		if(moveLeft){
			controls ("Left");
		}
			}

	private void limitForce(){ //Limits player motion
		// Above 16 units/s, a downward push is added each frame. A motion straight down
		// (normalized y of -1) is left alone.
		if (rb.velocity.magnitude > 16 & rb.velocity.normalized.y != -1) { //magnitude doesn't cover y axis
			rb.AddForce (Vector2.up * -300f);
		}
	}

	private void OnCollisionStay2D(Collision2D coll){
		// Only the first contact's normal is used.
		myCollisionNormal = coll.contacts[0].normal;
		
		// isJump and the cooldown guard stop the takeoff contact from re-grounding the player.
		if (myCollisionNormal.y >= .9 & animator.GetBool ("isJump") & jumpCoolDown < 0) {
			animator.SetBool ("isJump", false);
			grounded = true;
		}

		if (coll.gameObject.tag == "Creature") {
			var dps = coll.gameObject.GetComponent<Creature>();
			// Damage also applies while contact persists, so staying against a creature hurts
			// again once the 75-step invulnerability ends.
			if(dps.isCauseDamage){
				if (isVuln == true) {
					animator.SetTrigger ("isHit");
					hurtSource.Play ();
					rb.AddForce (Vector2.up * 200f);
					transform.position = new Vector2 (transform.position.x + .5f, transform.position.y);
					HeartChange (-1);
				}
			}
		}

	}


	void OnCollisionEnter2D(Collision2D coll){
		myCollisionNormal = coll.contacts[0].normal;
		
		// -100 takes any hp up to hpMax to zero or below. It ignores isVuln.
		if (coll.gameObject.tag == "Death") {
			HeartChange(-100);
		}

		//**Preventing player from creature vertical collision
		if (myCollisionNormal.x >= .9 & coll.gameObject.tag == "Creature") {
			// The sign of the normal decides whether the knockback shifts the player by +0.5 or
			// -0.5 on x.
			var dps = coll.gameObject.GetComponent<Creature>();
			if(dps.isCauseDamage){
				if (isVuln == true) {
					animator.SetTrigger ("isHit");
					hurtSource.Play ();
					rb.AddForce (Vector2.up * 200f);
					transform.position = new Vector2 (transform.position.x + .5f, transform.position.y);
					HeartChange (-1);
				}
			}
		}

		if (myCollisionNormal.x <= -.9 & coll.gameObject.tag == "Creature") {
			var dps = coll.gameObject.GetComponent<Creature>();
			
			if(dps.isCauseDamage){
				if (isVuln == true) {
					animator.SetTrigger ("isHit");
					hurtSource.Play ();
					rb.AddForce (Vector2.up * 200f);
					transform.position = new Vector2 (transform.position.x - .5f, transform.position.y);
					HeartChange (-1);
				}
			}
		}


		

		if (myCollisionNormal.y <= -.9 & coll.gameObject.tag == "Creature") {
			var dps = coll.gameObject.GetComponent<Creature>();
			if(dps.isCauseDamage){
				if (isVuln == true) {
					animator.SetTrigger ("isHit");
					hurtSource.Play ();
					rb.AddForce (Vector2.up * 200f);
					transform.position = new Vector2 (transform.position.x - .5f, transform.position.y);
					HeartChange (-1);
				}
			}
		}
		
		
		// A normal of y >= .9 is a contact from below, i.e. landing on top of something.
		if (myCollisionNormal.y >= .9) {

			if (coll.gameObject.tag == "Creature") {
				var dps = coll.gameObject.GetComponent<Creature> ();
				if (dps.isCauseDamage) {
					if (isVuln == true) {
						animator.SetTrigger ("isHit");
						hurtSource.Play ();
						transform.position = new Vector2 (transform.position.x - .3f, transform.position.y);
						HeartChange (-1);
					}
				}
			}


            //Jump Ground Feature
			
			validGround = true;

			// Landing on another player or a creature doesn't allow a jump.
			if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Creature") {
				validGround = false;
			}

			
			if (validGround) {
				grounded = true;
				if (animator.GetBool ("isJump") & jumpCoolDown < 0) {
					animator.SetBool ("isJump", false);
				}
			}
			
		}
		}



	private void kinematic(bool flag){

		if (flag == true) {
			rb.isKinematic = true;
		}

		if (flag == false) {
			rb.isKinematic = false;
		}
	}

	private void colliderActive(bool flag){
		
		if (flag == true) {
			GetComponent<BoxCollider2D>().isTrigger = false;
		}
		
		if (flag == false) {
			GetComponent<BoxCollider2D>().isTrigger = true;
		}
	}


	private void lerping(){//My Lerp 

		// Step is deltaTime * zipSpeed * 5. Run from FixedUpdate with the default 0.004, that is
		// 0.02 units per second.
		transform.position = Vector3.MoveTowards(transform.position,targetPos, Time.deltaTime*(zipSpeed*5));
		
		// Only x is compared, within 0.5 either side, so the ride can end before targetPos.y is
		// reached.
		if(transform.position.x >= targetPos.x - .5f & transform.position.x <= targetPos.x + .5f){
			dismount();
		}

	}

	private void jump(float jumpForce){
		jumpSource.Play();
		jumpCoolDown = jumpCoolDownLevel;
		animator.SetBool ("isJump", true);
		grounded = false; 
		rb.AddForce (Vector2.up * jumpForce);
	}

	private void horizontalMove(float horizSpeed){
		// Called from Update for keys and from FixedUpdate for touch. In FixedUpdate, deltaTime
		// equals fixedDeltaTime, so both give horizSpeed per physics step.
		transform.position += new Vector3 (horizSpeed * Time.deltaTime / Time.fixedDeltaTime, 0f, 0f); //horizSpeed per physics step, at any frame rate
	}

	private void swing(){
		swingSource.Play();
		animator.SetTrigger ("isSwing");
		swingHitDetect (); 
		
	}


	private void spell(){
		animator.SetTrigger ("isCaneRaise");
		spellProjectile ("BlueSpell");
	}

	private void spellProjectile(string type){

		posX = transform.position.x;
		posY = transform.position.y;

		fireballAudio ();
				
		if(horizFace == 1){
			// The cast yields null if the resource isn't a GameObject, and GetComponent then
			// throws.
			projectile = Instantiate (Resources.Load ("spells/" + type), new Vector2(posX ,posY), Quaternion.identity) as GameObject;
			rbProjectile = projectile.GetComponent<Rigidbody2D>();
			rbProjectile.AddForce (Vector2.right * 300f);
		}
		
		if(horizFace == 0){
			projectile = Instantiate (Resources.Load ("spells/" + type), new Vector2 (posX, posY), Quaternion.identity) as GameObject;
			projectile.transform.Rotate(Vector3.up * 180);
			rbProjectile = projectile.GetComponent<Rigidbody2D>();
			rbProjectile.AddForce (Vector2.right *-300f);
		}

		decItem ();
			}

	private void swingHitDetect(){ //Shoot out Ray detector 

		// All layers except layer 9.
		int layerMask = 1 << 9; //Guy layer set
		layerMask = ~layerMask; //Ignore Guy layer

		//Horizontal Ray Cast
		if (horizFace == 1) {
			// Starts 0.2 behind the facing side with length 1, so the ray reaches 0.8 ahead.
			startPos = new Vector2 (transform.position.x - .2f, transform.position.y); //Ray Start
			endPos = Vector2.right; //Ray End
		}
		
		if (horizFace == 0) {
			startPos = new Vector2 (transform.position.x + .2f, transform.position.y); //Ray Start
			endPos = -Vector2.right; //Ray End
		}

		RaycastHit2D hit = Physics2D.Raycast (startPos, endPos, 1f, layerMask); //Ray	

		//Detect Collider Information
		if (hit) {			
			isHitConnect = true; //testing raycast
			
			// Untagged hits get no shake or hit sound, but the tag checks below still run.
			if (hit.collider.tag == "Untagged") { //Itunes Problem: Don't know why some tiles are untagged
				isHitConnect = false;
			}
			
			if (isHitConnect == true) {
				mainCam.GetComponent<FollowCamera> ().startShaking (); //Shakes Camera
				hitSource.Play();
			}

			if (hit.collider.tag == "HealthBar") {
				hit.collider.gameObject.GetComponent<HealthScript> ().adjustCurrentHealth (1);
			}

			if (hit.collider.tag == "HelpText") {
				msgHeader = hit.collider.gameObject.GetComponent<HelpText> ().msgHeader;
				msgBody = hit.collider.gameObject.GetComponent<HelpText> ().msgBody;
				scrollAnimator.SetTrigger ("ScrollEnter"); //PopUp
				setCanvasScrollerText (msgHeader, msgBody); //Sets Text
				textTimer = 150; //Set Timer
			}  
			
		}
	}
	
	public void startZip(Vector2 pointA, Vector2 pointB){
		isLerping = true;
		targetPos = pointB; //Lerp toward end Destination
		// Kinematic so gravity and forces don't fight MoveTowards in lerping.
		kinematic (true); 
		animator.SetTrigger ("isSlideStart");
	}
	
	private void dismount(){
		kinematic (false); 
		animator.SetTrigger ("isSlideFinished");
		isLerping = false;
	}

	//Player state changes from damage
	public void HeartChange(int change){ 

		// Any negative change starts 75 steps (1.5 s) of invulnerability. HeartChange itself
		// doesn't check isVuln; callers do.
		if (change < 0) {
			isVuln = false;
			vulnTimer = 75;
		}

		hp += change;

		// Only the upper bound is clamped. hp can go negative, e.g. 3 - 100 = -97.
		if (hp > hpMax) { //Max Hp Cap
			hp = hpMax;
		}

		// Objects Heart1..HeartN must exist and be active, or GetComponent throws.
		for (int i = 1; i <= hpMax; i++) {

			heart = GameObject.Find ("Heart" + i);

			if (i > hp) {
				
				heart.GetComponent<Animator> ().SetBool ("isFull", false);
				
			} else {
				
				heart.GetComponent<Animator> ().SetBool ("isFull", true);
			}		
		}

		// Death!
		if (hp <= 0 & !isPaused) {
			// isPaused makes the death sequence run only once, and also blocks further input.
			isPaused = true;
			kinematic(true);
			colliderActive(false);
			animator.SetTrigger("isDead");
			deadSource.Play ();
			StartCoroutine(delayedGameOverCanvas(3f));
		}
	}
		

	public void powerUp(string type){
		animator.SetTrigger("isCaneRaise");
		itemAnimator.SetTrigger ("isBlueTablet");
		gemPickup (); //Sound FX

		// When the text isn't a number, TryParse sets itemTemp to 0, so the count restarts at 3.
		int.TryParse (mainCanvasTextValues [0].text, out itemTemp);
		itemTemp += 3;
		mainCanvasTextValues [0].text = itemTemp.ToString ();
		isNoItem = false;
	
	}


	private void decItem(){

		// int.Parse throws on non-numeric text. Spells are gated by !isNoItem, so the text holds a
		// number here.
		itemCount = int.Parse(mainCanvasTextValues[0].text);
		itemCount--; 

		// At zero the text is blanked and isNoItem blocks further spells until powerUp.
		if (itemCount >= 1) {
			mainCanvasTextValues[0].text = itemCount.ToString ();
		}else if (itemCount <= 0) {
			itemAnimator.SetTrigger ("isNoItem");
			mainCanvasTextValues[0].text = string.Empty;
			isNoItem = true;
		}
	}



	private void setCanvasScrollerText(string msgHeader, string msgBody){ //HelpScreen Information
		// Relies on the scroller's Text children being found header first, then body.
		textValues [0].text = msgHeader;
		textValues [1].text = msgBody;
	}
	
	private void closeScroll(){ //Timer and Content set to default
		setCanvasScrollerText (string.Empty, string.Empty);
		scrollAnimator.SetTrigger ("ScrollExit");
	}

	public void gemPickup(){

		gemSource.Play();

	}
	
	public void endGame(){
		
		StartCoroutine (delayedEndGame());

	}
	
	IEnumerator delayedEndGame(){

		yield return new WaitForSeconds(5f); //Change Delay after full death animation
		
		Application.LoadLevel ("Outro");

	}

	private void fireballAudio(){

		fireballSource.Play();
	}
	

}
