using UnityEngine;

public class BossSnailUI : MonoBehaviour {

  /* This snail boss turns towards the player and wanders around its area.
   * At a set interval it drops three falling droplets at a time; 
   * they do not follow the player. */

  GameObject objDroplet; //Droplet #1
  GameObject objDroplet2; // Droplet #2
  GameObject objDroplet3; // Droplet #3
  public int dripSpeed = 200; //Helps determine how quickly the creature should be dropping down the falling drops
  int count; //Iteration count to this number through the creature's attacks
  protected Animator animator; //Handles all animations playing
  GameObject objPlayer; //Reference to the player used for turning left and right towards the player
  public float boundaryXLeft; //How far to go left or right before reversing on the horizontal axis
  public float boundaryXRight;
  int horizFace = 0; //Updated facing position
  bool isPaused;
  public float horizSpeed = -0.004f; //Determines how quickly the creature should be moving left/right
  bool isMove; //Whether the snail creature is idling or moving.
  int flipCounter; //Decrements to zero to let the creature flip back towards the player

  void Start () {
    // Creates the three droplets once, hidden. drip only moves and reactivates them, so no new
    // droplets are spawned per attack.
    droplet ();
    objPlayer = GameObject.Find ("Player"); //Gets the GameObject Player
    animator = GetComponent<Animator>();
  }
  // Update is called once per frame
  void Update () {
    // Counted per rendered frame, not per fixed step, so the drop rate follows the frame rate: 200
    // frames is about 3.3 s at 60 fps. A dripSpeed of 0 or less never drips.
    count += 1;
    if (count == dripSpeed) {
      drip ();
    }
  }

  /// <summary>
  /// Each turn rotates 180 degrees about Y to mirror the snail. horizFace must change along with it
  /// so the facing and the speed sign stay matched.
  /// </summary>
  void boundaryDetect() {
    //Detects the boundaries for the level where the creature exists and flips when needing to.
    if (transform.position.x <= boundaryXLeft && horizFace == 0) {
      //facing right to left, either when starting to move or switching back
      transform.Rotate(Vector3.up * 180);
      horizFace = 1;
      horizSpeed = horizSpeed * -1;
    }
    if (transform.position.x >= boundaryXRight && horizFace == 1) {
      //facing left to right
      transform.Rotate(Vector3.up * 180);
      horizFace = 0;
      horizSpeed = horizSpeed * -1;
    }
  }

  void OnCollisionEnter2D(Collision2D coll) {
    // If there is a collision with the player we want to completely skip over this, 
    // otherwise it is an environmental collision and we want to use it for the bounding.
    if (coll.gameObject.tag == "Player") {
      return;
    }
    Vector3 normal = coll.contacts[0].normal;
    if (normal.x >= 0.9f && horizFace == 0) {
      transform.Rotate(Vector3.up * 180);
      horizFace = 1;
      horizSpeed = horizSpeed * -1;
    }
    if (normal.x <= -0.9f && horizFace == 1) {
      transform.Rotate(Vector3.up * 180);
      horizFace = 0;
      horizSpeed = horizSpeed * -1;
    } 
  }
  void FixedUpdate () {
    boundaryDetect ();
    move ();
  }
  void horizMove(float horizSpeed) {
    //Increment/Decrement the creature's position based on the horizontal speed.
    transform.position += new Vector3(horizSpeed,0.0f,0.0f);
  }
  void move(){
    /** If the current player position is further on the right than the creature, 
     * and the creature is facing the other way, flip the creature. 
     * Otherwise if the Player is on the left and everything is in check, flip the creature
     * to the other side. **/
    flipCounter -= 1;
    if (flipCounter <= 0) {
      if (objPlayer.transform.position.x + 1f > transform.position.x && horizFace == 0) {
        // After a turn toward the player, the next player check waits 100 fixed steps, which stops
        // the snail turning back and forth every step.
        flipCounter = 100;
        transform.Rotate(Vector3.up * 180);
        horizFace = 1;
        horizSpeed = horizSpeed * -1;
      } if (objPlayer.transform.position.x - 1f < transform.position.x && horizFace == 1) {
        flipCounter = 100;
        transform.Rotate(Vector3.up * 180);
        horizFace = 0;
        horizSpeed = horizSpeed * -1;
      }
    }
    //random number
    int countVar = UnityEngine.Random.Range (1, 100);
    // If the creature is in the idle state
    if (countVar == 2) {
      // countVar is 1 to 99: 2 starts walking and 6 stops, each about a 1% chance per fixed step.
      // The Animator's isMove flag mirrors the field.
      isMove = true;
      animator.SetBool("isMove", true);
    }
    if (countVar == 6) {
      isMove = false;
      animator.SetBool("isMove", false);
    }
    if (isMove == true) {
      horizMove(horizSpeed);
    }

  }
  void droplet() {
    //Initializes the falling droplets to an inactive state to prepare them for usage
    objDroplet = (GameObject)Instantiate (Resources.Load ("Creatures/Enemy/SnailRain"), transform.position, Quaternion.identity);
    objDroplet2 = (GameObject)Instantiate (Resources.Load ("Creatures/Enemy/SnailRain"), transform.position, Quaternion.identity);
    objDroplet3 = (GameObject)Instantiate (Resources.Load ("Creatures/Enemy/SnailRain"), transform.position, Quaternion.identity);
    count = 0;
    objDroplet.SetActive (false);
    objDroplet2.SetActive (false);
    objDroplet3.SetActive (false);
  }
  void drip(){
    //Repositions the falling droplets above the area and activates them
    animator.SetTrigger ("isCatapult");
    float oneX = 0.0f;
    // dropOne is 1 to 8. Values 3-8 map to offsets -3, -2, -1, +1, +2, +3, and 1 or 2 leave 0, so
    // 0 comes up twice as often.
    int dropOne = UnityEngine.Random.Range (1, 9);
    /* dropOne randomly chooses an x position within the specified area, and determines which 
    * offset static location for the other two to be dropped.*/
    if (dropOne == 3) {
      oneX -= 3.0f;
    } if (dropOne == 4) {
      oneX -= 2.0f;
    } if (dropOne == 5) {
      oneX -= 1.0f;
    } if (dropOne == 6) {
      oneX += 1.0f;
    } if (dropOne == 7) {
      oneX += 2.0f;
    } if (dropOne == 8) {
      oneX += 3.0f;
    }
    // X is a world position, not relative to the snail, while Y follows the snail. For dropOne 4
    // the drops land at x -2, 1 and 4, with the middle one 2 higher.
    objDroplet.transform.position = new Vector2 (oneX, transform.position.y + 8);
    objDroplet2.transform.position = new Vector2 (oneX+3, transform.position.y + 10);
    objDroplet3.transform.position = new Vector2 (oneX+6, transform.position.y + 8);
    objDroplet.SetActive (true);
    objDroplet2.SetActive (true);
    objDroplet3.SetActive (true);
    // Restarts the wait for the next drop.
    count = 0;
  }
}
