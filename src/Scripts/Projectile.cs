using UnityEngine;

public class Projectile : MonoBehaviour {
	GameObject player;//**A bug where the projectile hit player collider

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		Physics2D.IgnoreCollision (player.GetComponent<BoxCollider2D> (), GetComponent<BoxCollider2D> ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.tag == "HealthBar") {
			coll.gameObject.GetComponent<HealthScript> ().adjustCurrentHealth (2);
		}
		gameObject.SetActive (false);
	}
}
