using UnityEngine;
using System.Collections;

public class BossLizard : MonoBehaviour{

  /* This creature acts as a boss. It moves back and forth between its boundaries,
   * shoots lizard orbs and attacks with its tongue at set intervals. */

  AudioSource shootSource; //The sound of the creature shooting a lizard orb
  AudioSource tongueSource; //The sound of the creature attacking with its tongue.
  public int tongueInterval = 500; //How often the tongue will attack.
  public int shootInterval = 1000; //How often the lizard will shoot its attack.
  int tongueCount; //Updating count for when the next tongue attack should occur.
  int shootCount; //Updating count for when the creature will shoot its attack.
  public float boundaryXLeft; //How far the lizard will move before heading the other way.
  public float boundaryXRight;
  public bool ignorePlayer = true; //Determines whether the player will technically just run through
  //the boss instead of colliding with it.
  GameObject objOrb; //This object is the actual lizard orb that is placed and shot into the environment.

  GameObject head; //game object for the lizard head
  GameObject tongue; //game object for the attacking tongue
  GameObject smoke; //game object for the creature to act as smoke when shooting
  protected Animator headAnim, tongueAnim, smokeAnim; //animators for the animation that is occuring
  bool grounded; //Determines whether or not the creature/object is touching a level platform.
  Vector2 startPos; //Determines the starting position.
  float posX, posY, startPosX;
  Vector2 endPos; //not actively used.
  Rigidbody2D rb; //rigidbody declaration.
  public float horizSpeed = -0.004f; //changes how quickly the creature will horizontally move.
  public float vertForce = 0.4f; //creature's vertical force.
  bool isPaused;
  int horizFace = 0; //Which direction the creature is heading.
  protected Animator animator; //animation attached to the creature
  int counter;
  bool isMove; //Whether the creature should be moving from the idle or moving state.
  AudioSource hurtSource;
  GameObject player; //reference to the player GameObject
  // Use this for initialization
  void Start () {
    // Relies on component order: the first AudioSource is the shot sound and the second is the
    // tongue sound.
    AudioSource[] allAudioSources = (GetComponents<AudioSource>());
    shootSource = allAudioSources[0];
    tongueSource = allAudioSources[1];
    // Counters start full, so the first tongue attack comes after tongueInterval fixed steps and
    // the first shot after shootInterval.
    tongueCount = tongueInterval;
    shootCount = shootInterval;

    // These look up scene objects by name. Each must exist, be active when the boss starts and
    // carry an Animator, or Start throws.
    head = GameObject.Find ("Face");
    tongue = GameObject.Find ("LizardTongue");
    smoke = GameObject.Find ("Smoke");

    headAnim = head.GetComponent <Animator> ();
    tongueAnim = tongue.GetComponent <Animator> ();
    smokeAnim = smoke.GetComponent <Animator> ();

    player = GameObject.FindGameObjectWithTag ("Player");
    if (ignorePlayer) {
      // Both the player and the boss need a BoxCollider2D for this call.
      Physics2D.IgnoreCollision (player.GetComponent<BoxCollider2D> (), GetComponent<BoxCollider2D> ());
    }

    animator = GetComponent<Animator>();
    rb = GetComponent<Rigidbody2D>();
  }
  /// <summary>
  /// horizFace 0 goes with the negative default speed, moving left. The horizFace checks make each
  /// boundary flip happen once, so the boss does not flip every step while it is still past the
  /// edge.
  /// </summary>
  void boundaryDetect() {
    //Boundary Detection Handler 
    if (transform.position.x <= boundaryXLeft && horizFace == 0) {
      horizFace = 1;
      horizSpeed = horizSpeed * -1;
    }
    if (transform.position.x >= boundaryXRight && horizFace == 1) {
      horizFace = 0;
      horizSpeed = horizSpeed * -1;
    }
  }
  //Detect collisions between the GameObjects with Colliders attached
  void OnCollisionEnter2D(Collision2D coll) 
  {
    // collisions with the player are skipped; only environmental collisions
    // turn the boss around.
    if (coll.gameObject.tag == "Player") {
      return;
    }
    Vector3 normal = coll.contacts[0].normal;
    // A contact normal pointing right means the boss hit something on its left while heading left;
    // the mirrored check turns it back from the right.
    if (normal.x >= 0.9f && horizFace == 0) {
      horizFace = 1;
      horizSpeed = horizSpeed * -1;
    }
    if (normal.x <= -0.9f && horizFace == 1) {
      horizFace = 0;
      horizSpeed = horizSpeed * -1;
    } 
  }
  void FixedUpdate () {
    boundaryDetect ();
    moves ();
  }
  void horizMove(float horizSpeed) {
    //Increment/Decrement the creature's position based on the horizontal speed.
    transform.position += new Vector3(horizSpeed,0.0f,0.0f);
  }
  void moves() {
    // Counts tick once per fixed step, so at a 0.02 s step, 500 is 10 s and 1000 is 20 s. Because
    // the test is == 0, an interval of 0 or less never fires.
    tongueCount -= 1;
    shootCount -= 1;
    //If the next tongue or shoot interval is here
    if (tongueCount == 0) {
      tongueSwipe ();
    }
    if (shootCount == 0) {
      shootOrb ();
    }
    //random number
    int countVar = UnityEngine.Random.Range (1, 200);
    // If the creature is in the idle state
    if (countVar <= 2) {
      // The int Range excludes its upper bound, so countVar is 1 to 199. Values 1-2 start moving,
      // 3 reverses and 6-7 stop, roughly 1%, 0.5% and 1% per fixed step.
      isMove = true;
    }
    if (countVar == 3) {
      horizFace = 1 - horizFace;
      horizSpeed = horizSpeed * -1;
    }
    if (countVar == 6 || countVar == 7) {
      isMove = false;
    }
    if (isMove == true) {
      horizMove(horizSpeed);
    }
  }
  //Boss Attack #1
  void tongueSwipe() {
    tongueSource.Play ();
    headAnim.SetTrigger ("isTongueSwipe");
    tongueAnim.SetTrigger ("isTongueSwipe");
    tongueCount = tongueInterval; 
  }
  //Boss Attack #2
  void shootOrb() {
    shootSource.Play ();
    smokeAnim.SetTrigger ("isSmoke");
    // The orb appears 0.2 s after the smoke starts.
    StartCoroutine(delayedOrb(.2f));
    shootCount = shootInterval; 
  }
  //We want a delay to show the orb being 'put' in place instead of just shooting it out.
  IEnumerator delayedOrb(float delay){
    yield return new WaitForSeconds (delay);
    // Spawned at a fixed offset from the boss, 1.5 right and 11.5 up; objOrb holds only the most
    // recent orb.
    objOrb = (GameObject)Instantiate (Resources.Load ("Creatures/Enemy/LizardOrb"), new Vector2 (transform.position.x + 1.5f, transform.position.y + 11.5f), Quaternion.identity);
  }
  /* This function is not being used at the moment since this boss doesn't need any vertical motion.
   * This is here and working in case future functionality requires it.*/
  void verticalMove(float jumpForce) {
    //adjusting a slight bit for the jump.
    transform.position += new Vector3(0f,0.300f,0f);

    /* If the creature is touching the ground, add an upward force
     * for the creature to jump.*/
    if(grounded){
      rb.AddForce(Vector2.up * jumpForce);
    }
  }
}
