using UnityEngine;

public class floatTowardExplodeAI : MonoBehaviour {

	GameObject player; // player object
	public float flightSpeed;  //towards player lerp factor
	Vector2 targetPos; //Position of the player to float toward

	// Update is called once per frame
	void Update () {
		floatTowardPlayer ();
	}

	//Sets target position, exterior, find player tagged obj in hierarchy and saves the position
	public void startOrb(){
		player = GameObject.FindGameObjectWithTag ("Player");
		// The target is taken once, so the orb flies to where the player was, not where the player
		// goes.
		targetPos = new Vector2 (player.transform.position.x, player.transform.position.y);
	}

	//Interpolation op of the Vector target, explodes on arrival
	private void floatTowardPlayer(){
		transform.position = Vector3.MoveTowards(transform.position,targetPos, Time.deltaTime*(flightSpeed*10));

		// Exact equality holds because MoveTowards lands on the target once it is within one step.
		if(transform.position.x == targetPos.x & transform.position.y == targetPos.y){
			gameObject.SetActive(false);
		}
	}
}
