/*
 * Drives a flying enemy that dives past the player and comes back through the states Idle,
 * StartSwoop, Swoop and Lerp. When the player is inside the square trigger zone, startSwoop picks
 * a target 2 below the player and a return point mirrored on the far side. lerpToPoint then eases
 * toward each point in turn and drops back to Idle. If the player is still in range, another swoop
 * starts.
 */
using UnityEngine;

public class FlyAndSwoopAI : MonoBehaviour {

    protected Animator animator;
    private GameObject player;
    private Vector2 targetPos, originalPos;
    private float returnDistance;
    private int count;

    public float triggerRange = 6f;

    public float flightSpeed = 1f;

    private string action = "Idle";

    public int timer = 200;
    

	void Start () {


        count = timer;
        player = GameObject.FindGameObjectWithTag("Player");
        animator = GetComponent<Animator>();


    }
	
	
	void Update () {

        checkFlags();
	}

    void checkFlags() {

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

        if (   action == "Lerp"
            || action == "Swoop") {
            this.lerpToPoint();
        }

        // Checked after the Lerp/Swoop test, so the frame that starts a swoop only sets targets
        // and movement begins on the next frame.
        if (   action == "StartSwoop"
            ) {
            this.startSwoop();
        }
    }

    void startSwoop() {
        action = "Swoop";
        targetPos = new Vector2( (player.transform.position.x) ,  player.transform.position.y - 2f );
        // Example: with the bird at x 10 and the player at x 6, returnDistance is 8 and the return
        // x is 2, as far past the player as the bird started before it.
        returnDistance = (this.transform.position.x - targetPos.x) * 2f;

        originalPos = new Vector2( this.transform.position.x - returnDistance, this.transform.position.y );
    }

    void lerpToPoint() {
        // Lerp clamps t, so a flightSpeed of 0.7 or less leaves it still; with 1 it covers 0.3
        // times deltaTime of the remaining gap each frame.
        this.transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * (flightSpeed -.7f));

        // Lerp only nears the target, so arrival is tested as a 0.5 box around it.
        if (   this.transform.position.x >= targetPos.x - 0.5f
            & this.transform.position.x <= targetPos.x + 0.5f
            & this.transform.position.y >= targetPos.y - 0.5f
            & this.transform.position.y <= targetPos.y + 0.5f
            ) {
            if(action == "Swoop") {
                targetPos = originalPos;
                action = "Lerp";
            } else {
                action = "Idle";
            }
        }




    }
}
