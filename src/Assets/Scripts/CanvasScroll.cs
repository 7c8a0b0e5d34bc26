using UnityEngine;

public class CanvasScroll : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }
  
  // Update is called once per frame
  void Update () {
  }
  public void setMessage(string msg, int timer )
  {
    print ("CanvasScroll.SetMessage msg=" + msg + " timer=" + timer);
  }
}
