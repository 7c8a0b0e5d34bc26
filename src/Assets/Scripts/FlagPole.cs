using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
public class FlagPole : MonoBehaviour {
  protected Animator animator;
  GameObject objFirework;
  GameObject objCanvas;
  GameObject objPlayer;
  GameObject bgm;
  string levelName;
  string levelNameStripped;
  int levelNameStrippedInt;
  string actName;
  // Use this for initialization
  void Start () {
    animator = GetComponent<Animator>();
    // Needs an active object named BGM carrying AudioControls, because the completion code below
    // calls into it.
    bgm = GameObject.Find ("BGM");
  }
  
  // Update is called once per frame
  void Update () {
  }
  void OnTriggerEnter2D(Collider2D coll) {
    if (coll.gameObject.tag == "Player") {
      // When the Player collides with the flag, we want to parse the current level/act number and 
      // input a 1 value into the player preferences. 
      levelName = Application.loadedLevelName;
      levelNameStripped = string.Empty;
      // Same digit extraction as AudioControls; the resulting number string becomes the
      // PlayerPrefs key that marks this level cleared.
      Regex regexObj = new Regex(@"(([0-9]\.*)*[0-9])");
      foreach (Match match in regexObj.Matches(levelName))
      {
        levelNameStripped = levelNameStripped + match.Groups[1].Value;
      }
      PlayerPrefs.SetInt (levelNameStripped, 1);

      /* The act is determined from the parsed level number: act 1 by default,
       * act 2 above 19 and act 3 above 29. If every area of that act is cleared,
       * the act's finished value is set in the player preferences. */
      int.TryParse (levelNameStripped, out levelNameStrippedInt);
      // An unparsed name leaves 0 and counts as act 1. The checks run in order, so 35 passes both
      // and ends as act 3. An act is finished only when all sixteen keys read 1. Each key is the
      // act digit, an area 1-4 and one of r, y, g or j, so act 2 uses "21r" to "24j". Unset keys
      // read 0. The act's finish key is the act digit plus "s".
      actName = "1";
      if(levelNameStrippedInt > 19) {
        actName = "2";
      } if (levelNameStrippedInt > 29) {
        actName = "3";
      }
      //If all four areas within the current act have been cleared and set to 1:
      if(PlayerPrefs.GetInt(actName+"1r")==1 & PlayerPrefs.GetInt(actName+"1y") ==1 & PlayerPrefs.GetInt(actName+"1g")==1 & PlayerPrefs.GetInt(actName+"1j")==1 &
         PlayerPrefs.GetInt(actName+"2r")==1 & PlayerPrefs.GetInt(actName+"2y") ==1 & PlayerPrefs.GetInt(actName+"2g")==1 & PlayerPrefs.GetInt(actName+"2j")==1 &
         PlayerPrefs.GetInt(actName+"3r")==1 & PlayerPrefs.GetInt(actName+"3y") ==1 & PlayerPrefs.GetInt(actName+"3g")==1 & PlayerPrefs.GetInt(actName+"3j")==1 &
         PlayerPrefs.GetInt(actName+"4r")==1 & PlayerPrefs.GetInt(actName+"4y") ==1 & PlayerPrefs.GetInt(actName+"4g")==1 & PlayerPrefs.GetInt(actName+"4j")==1){
        //Then set that act's finished value to 1
        PlayerPrefs.SetInt (actName+"s", 1);
      }
      //Raise the flag and fade the music while playing the completion sound.
      animator.SetBool("isRaise", true);
      // Timeline from touching the flag: the first firework and the music fade happen now, the
      // sound and second firework at 0.5 s, the third firework at 1 s, and the completion canvas
      // and player control switch-off at 5 s.
      objFirework = (GameObject)Instantiate(Resources.Load("Effects/Firework"), new Vector2(transform.position.x+1f,transform.position.y-2f), Quaternion.identity);
      bgm.GetComponent<AudioControls> ().FadeAllFast ();
      StartCoroutine(delayedAchievementSound(0.5f));
      StartCoroutine(delayedFirework2(0.5f));
      StartCoroutine(delayedFirework3(1f));
      StartCoroutine(delayedLevelCompleteCanvas(5f));
      StartCoroutine(delayedPlayerDeactivate(5f));
    }
  }
  //Want to delay some of the effects from occuring all at once.
  IEnumerator delayedAchievementSound(float delay){
    yield return new WaitForSeconds(delay);
    bgm.GetComponent<AudioControls> ().PlaySound ("achievement");
  }
  IEnumerator delayedFirework2(float delay){
    yield return new WaitForSeconds(delay);
    objFirework = (GameObject)Instantiate(Resources.Load("Effects/Firework"), new Vector2(transform.position.x+5f,transform.position.y-2f), Quaternion.identity);
  }
  IEnumerator delayedFirework3(float delay){
    yield return new WaitForSeconds(delay);
    objFirework = (GameObject)Instantiate(Resources.Load("Effects/Firework"), new Vector2(transform.position.x+3f,transform.position.y-1.5f), Quaternion.identity);

  }
  IEnumerator delayedLevelCompleteCanvas(float delay){
    yield return new WaitForSeconds(delay);
   objCanvas = (GameObject)Instantiate(Resources.Load("UI/CompleteCanvas"), transform.position, Quaternion.identity); 
  }
  IEnumerator delayedPlayerDeactivate(float delay){
    yield return new WaitForSeconds(delay);
    // Disables only the Player script and leaves the object in the scene.
    GameObject.Find ("Player").GetComponent<Player> ().enabled = false;
  }
}
