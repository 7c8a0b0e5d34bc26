using UnityEngine;

public class EnemyProjectile : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }
  void OnCollisionEnter2D(Collision2D coll) {
      gameObject.SetActive (false);
    
  }

}
