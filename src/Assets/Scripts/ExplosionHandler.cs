/*
 * Deactivates its object once seconds have passed since this component began updating; active()
 * sets the object's state and, with resetActive, disables the component.
 */
using UnityEngine;
using System.Collections;

public class ExplosionHandler : MonoBehaviour {
  public bool resetActive;
  public float seconds = 0.7f;

  IEnumerator KillOnAnimationEnd() {
    yield return new WaitForSeconds (seconds);
    gameObject.SetActive (false);
  }
    
    void Update () {
    StartCoroutine (KillOnAnimationEnd ());
  }

  public void active(bool b) {
    gameObject.SetActive (b);
    if (resetActive) {
      enabled = false;
    }
  }
}
