using UnityEngine;

public class SimpleToandFroAI : MonoBehaviour {


	public Vector2 startCoordinates; //start position interpolation target
	public Vector2 endCoordinates; //end position interpolation target
	private int count; //Counter
	public float moveSpeed = .5f; 
	public int reverseTime = 300;
	private bool movingForward = true;


	// Use this for initialization
	void Start () {
	
	}



	void Update () { //Constant update
		count++; 

		if (movingForward) {
			moveForward();
		}
		
		if (!movingForward) {
			moveBackward();
		}

		}

	private void moveForward(){ //Lerp's toward endCoordinates
		transform.position = Vector3.Lerp (transform.position, endCoordinates, Time.deltaTime * moveSpeed);
		
		if (count == reverseTime) { //Flag   
			movingForward = false; //Flag reversal
			count = 0; //Counter reset
		}
	}


	private void moveBackward(){ //Lerp's toward startCoordinates
		transform.position = Vector3.Lerp (transform.position, startCoordinates, Time.deltaTime * moveSpeed);
		
		if (count == reverseTime) { //Flag   
			movingForward = true; //Flag reversal
			count = 0; //Counter reset
		}
	}
}
