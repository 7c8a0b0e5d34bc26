/*
 * Spawns one hidden droplet at start, then every dripSpeed frames moves it back here and shows it
 * again.
 */
using UnityEngine;

public class Drippy : MonoBehaviour {
  GameObject objDroplet;
  public int dripSpeed = 200;
  int count;
  // Use this for initialization
  void Start () {
    droplet ();
  }

  // Update is called once per frame
  void Update () {
    count += 1;
    // Counting restarts from 1 after each reset, so 200 drips on the 200th frame, and zero or
    // below never matches.
    if (count == dripSpeed) {
      drip ();
    }
  }
  void droplet() {
    objDroplet = (GameObject)Instantiate (Resources.Load ("Creatures/Enemy/DrippyDroplet"), transform.position, Quaternion.identity);
    count = 0;
    objDroplet.SetActive (false);
  }

  void drip(){
    objDroplet.transform.position = transform.position;
    objDroplet.SetActive (true);
    count = 0;
  }
}
