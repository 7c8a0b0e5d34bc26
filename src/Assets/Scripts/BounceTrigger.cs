/*
 * Launches a player who enters this trigger: plays the "bounce" sound through the BGM object's
 * AudioControls and fires the isBounce animation.
 */
using UnityEngine;

public class BounceTrigger : MonoBehaviour {
  protected Animator animator;
  GameObject Player;
  GameObject BGM;
  // Use this for initialization
  void Start () {
    BGM = GameObject.Find ("BGM");
    this.Player = GameObject.Find ("Player");
    animator = GetComponent<Animator> ();
  }

  // Update is called once per frame
  void Update () {
  }
  void OnTriggerEnter2D(Collider2D coll) {
    if (coll.gameObject.tag == "Player") {
      BGM.GetComponent<AudioControls> ().PlaySound ("bounce");
      animator.SetTrigger ("isBounce");
      // Adds 1500 units of upward force to the player's own Rigidbody2D.
      coll.gameObject.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 1500);
    }
  }
}
