/*
 * Drives a flying enemy that waits until the player enters a square zone, then tracks the player
 * and drops a projectile at a fixed interval. Update calls checkFlags every frame. It counts down
 * the shot timer, moves action from Idle to StartSwoop once the player is within triggerRange on
 * both axes, and while in StartSwoop calls startSwoop to step toward the player. Nothing here sets
 * action back to Idle, so once triggered it keeps chasing and firing. A single orb object found by
 * name in Start is reused for each shot.
 */
using UnityEngine;

public class FlyAndShootAI : MonoBehaviour {

    protected Animator animator;
    private GameObject player;
    private Vector2 targetPos, originalPos;
    private float returnDistance;
    private int count;

    public int horizFace;

    public float triggerRange = 6f;
    public float flightSpeed = 0.000001f;
    private int flipCounter;
    private string action = "Idle";

    /// <summary>
    /// Found by the name birdOrb and hidden in Start, so that object must exist in the scene or
    /// Start throws.
    /// </summary>
    private GameObject birdOrb;

    public int timer = 200;
    private GameObject lastOrb;
    
	void Start () {
        birdOrb = GameObject.Find("birdOrb");
        birdOrb.SetActive(false);

        count = timer;
        player = GameObject.FindGameObjectWithTag("Player");
        animator = GetComponent<Animator>();

    }
	
	
	void Update () {

        checkFlags();
	}

    void checkFlags() {

        // Counted per frame, not per second, so the shot interval depends on frame rate. The
        // countdown also runs while idle, but a shot is fired only in StartSwoop.
        count--;
        if(count <= 0) {
            count = timer;

            if( action == "StartSwoop" ) {
                shoot();
            }
        }



        if (   action == "Idle"
            & player.transform.position.x >= this.transform.position.x - triggerRange
            & player.transform.position.x <= this.transform.position.x + triggerRange
            & player.transform.position.y >= this.transform.position.y - triggerRange
            & player.transform.position.y <= this.transform.position.y + triggerRange
            ) {
            this.action = "StartSwoop";
        }

        if( action == "Idle" ) {
            return;
        }

        if (   action == "StartSwoop"
            ) {
            this.startSwoop();
        }
    }

    void startSwoop() {
  
         

        if(player.transform.position.x > this.transform.position.x) {
            this.transform.position  =  new Vector2( this.transform.position.x + flightSpeed, this.transform.position.y );
        }

        if( player.transform.position.x < this.transform.position.x ) {
             this.transform.position  =  new Vector2( this.transform.position.x - flightSpeed, this.transform.position.y );
        }

        
        // It descends only when more than 1.3 above the player and rises only when below, so it
        // settles hovering up to 1.3 units over the player.
        if(player.transform.position.y + 1.3f < this.transform.position.y) {
            this.transform.position = new Vector2(this.transform.position.x  , this.transform.position.y - flightSpeed);
        }

        if (player.transform.position.y > this.transform.position.y) {
            this.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + flightSpeed );
        }

        // After a turn it waits 100 frames before turning again; starting at 0 lets the first turn
        // happen at once.
        flipCounter--;
        if (flipCounter <= 0) {
            if (player.transform.position.x > this.transform.position.x && horizFace == 0) {
                this.flipCounter = 100;
                this.transform.Rotate(Vector3.up * 180);
                this.horizFace = 1;
            }

            if (player.transform.position.x < this.transform.position.x && horizFace == 1) {
                this.flipCounter = 100;
                this.transform.Rotate(Vector3.up * 180);
                this.horizFace = 0;
            }
        }
    }

    void shoot() {
        // Moves the same orb 0.5 below the bird each time, so a new shot relocates the previous
        // one.
        birdOrb.transform.position = new Vector2(this.transform.position.x , this.transform.position.y -0.5f);
        birdOrb.SetActive(true);

        birdOrb.GetComponent<floatTowardExplodeAI>().startOrb();

        birdOrb.GetComponentInChildren<ExplosionHandler>().active(true);


    }
}
