using UnityEngine;

/// <summary>
/// Cycles: counts down from timer, aims at the player's height at 100, drops, and returns below
/// WhiteEyes on arrival or when the count reaches 0.
/// </summary>
public class RockDropAI : MonoBehaviour {

	GameObject player; // player object
	public float flightSpeed;  //towards player lerp factor
	public int timer; //destruction timer
	Vector2 targetPos; //Position of the player to lerp toward
	
	
	GameObject WhiteEyes;  //to set position back
	int count = 0; //flag countdown
	
	// Use this for initialization
	void Start () {
		
		WhiteEyes = GameObject.Find("WhiteEyes");
		// Update decrements before comparing, so timer must exceed 100 for the count to ever hit
		// 100.
		count = timer;
	}
	
	// Update is called once per frame
	void Update () {
		lerpTowardPlayer ();
		count--;
		print ("Count=" + count);
		//flag to signal to activation of flarebeam
		if (count <= 0) {
			destructOrb();
		}
		if (count == 100) {
			startOrb();
			print ("StartOrb");
		}
	}
	
	//Sets target position, exterior, find player tagged obj in hierarchy and saves the position
	public void startOrb(){
		player = GameObject.FindGameObjectWithTag ("Player");
		if (player) {
			// Keeps its own x so the orb drops straight down. Without a player, the previous
			// target stays.
			targetPos = new Vector2 (transform.position.x, player.transform.position.y);
		}
		count = 100; //100 frames to drop before destructOrb, as when Update starts it
	}
	
	//Restore to original position, exterior
	private void destructOrb(){
		// One unit below WhiteEyes. Resetting count restarts the cycle.
		transform.position = new Vector2(WhiteEyes.transform.position.x, WhiteEyes.transform.position.y-1);
		count = timer;
		print ("DestructOrb()");
		
	}
	
	//Interpolation op of the Vector target
	private void lerpTowardPlayer(){
		transform.position = Vector3.MoveTowards(transform.position,targetPos, Time.deltaTime*(flightSpeed*10));
		
		//Conditional to destroy the beam after timer when it dips below a certain x axis point
		if(transform.position.x >= targetPos.x - .2f & transform.position.x <= targetPos.x + .2f & transform.position.y >= targetPos.y - .2f & transform.position.y <= targetPos.y + .2f){
			destructOrb();
		}
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            gameObject.SetActive(false);		
                }
    }

}
