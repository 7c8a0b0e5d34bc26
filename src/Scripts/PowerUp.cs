using UnityEngine;

public class PowerUp : MonoBehaviour {
	public string type; //PowerUp type
	protected Animator animator; //For disappearance animaton
	BoxCollider2D bc2d; //To check collider of powerup


	// Use this for initialization
	void Start () {
	
		animator = GetComponent<Animator>();
		bc2d = GetComponent<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Trigger Refers to sensor rather than collider box
	void OnTriggerEnter2D(Collider2D myTrigger){
		if(myTrigger.tag == "Player"){
			bc2d.enabled = false;
			myTrigger.GetComponent<Collider2D> ().gameObject.GetComponent<Player>().powerUp (type);
			animator.SetTrigger("isFadeOut");
		}
	}
}
