using UnityEngine;

public class Creature : MonoBehaviour {
  //initiate if the current creature is a boss or not
  public bool isBoss;
  //Grab the player object
  private GameObject player;
  //don't use default explosion if the enemy has specific vesions
  private bool isDefaultExplosion;
  //initiate if this creature is going to save Skiff
  public bool isRescue;
  protected Animator animator;
  //initiate the color of the creature
  public string color;
  //setting the name of the object
  private string gameObjName;
  private GameObject mainCanvas;
  //animator on the canvas
  protected Animator [] mainCanvasAnimator;
  private bool isDie;
  //inventory for if enemy drops an item when dies
  public string inventoryItem = "Empty";
  //random heart for when there is this boolean
  public bool randHeart;
  public bool _isCauseDamage = true;
  public bool isCauseDamage  {
    get;
    set;
  }
  private Rigidbody2D rb;
  void Start() {
    isDie = false;
    isCauseDamage = _isCauseDamage;
    animator = GetComponent<Animator>();
    mainCanvas = GameObject.Find ("MainCanvas");
    mainCanvasAnimator = mainCanvas.GetComponentsInChildren<Animator>();
    gameObjName = gameObject.name;
  }
  // Update is called once per frame
  void Update () {
  }
  //animator trigger to hit
  public void creatureHit() {
    animator.SetTrigger ("isHit");
  }
  //animator trigger to die
  public void creatureDie() {
    if (!isDie) {
      isDie = true;
      //if creature is something to save animate the canvas to show image
      if (isRescue) {
        mainCanvasAnimator [4].SetBool ("isFull", true);
      }
      //assume default explosion because some creature don't need it
      isDefaultExplosion = true;
      if (gameObjName == "Lizard") {
        Instantiate (Resources.Load ("Breakables/LizardChunks"), new Vector2 (transform.position.x + 2.2f, transform.position.y + 7.5f), Quaternion.identity);
        isDefaultExplosion = false;
      }
      if (gameObjName == "BigSnail") {
        Instantiate (Resources.Load ("Breakables/SnailChunks"), new Vector2 (transform.position.x - 0.2f, transform.position.y -0.4f), Quaternion.identity);
        isDefaultExplosion = false;
      }
      if (gameObjName.Contains ("Vase")) {
        Instantiate (Resources.Load ("Breakables/VaseChunks"), new Vector2 (transform.position.x, transform.position.y - 0.5f), Quaternion.identity);
        isDefaultExplosion = false;
      }
      if (gameObjName.Contains ("Barrel")) {
        Instantiate (Resources.Load ("Breakables/BarrelChunks"), new Vector2 (transform.position.x, transform.position.y - 0.5f), Quaternion.identity);
        isDefaultExplosion = false;
      }
      if (isDefaultExplosion) {
        Instantiate (Resources.Load ("Effects/Smoke"), new Vector2 (transform.position.x, transform.position.y + 1.2f), Quaternion.identity);
      }
      if (inventoryItem != "Empty") {
        Instantiate (Resources.Load (inventoryItem), new Vector2 (transform.position.x, transform.position.y), Quaternion.identity);
      }
      //have the random chance to drop a health or spell up
      if (randHeart) {
        int rng = UnityEngine.Random.Range (1, 6);
        if (rng == 2) {
          Instantiate (Resources.Load ("Collectibles/Heart"), new Vector2 (transform.position.x, transform.position.y), Quaternion.identity);
        } if (rng == 3) {
          Instantiate (Resources.Load ("Spells/BlueTablet"), new Vector2 (transform.position.x, transform.position.y), Quaternion.identity);
        }
      }
      //boss creature determines the end of that map
      if (isBoss) {
        if (gameObjName == "Lizard") {
          Instantiate (Resources.Load ("SnowyProps/flagpole"), new Vector2 (-27.83f, 11.48f), Quaternion.identity);
        }
        if (gameObjName == "BigSnail") {
          Instantiate (Resources.Load ("SnowyProps/flagpole"), new Vector2 (6.1f, -3.6f), Quaternion.identity);
        }
        if (gameObjName == "WhiteEyes") {
          Instantiate (Resources.Load ("Breakables/WhiteEyesChunks1"), new Vector2 (transform.position.x - 2f, transform.position.y+1f), Quaternion.identity);
          Instantiate (Resources.Load ("Breakables/WhiteEyesChunks2"), new Vector2 (transform.position.x, transform.position.y+2f), Quaternion.identity);
          Instantiate (Resources.Load ("Breakables/WhiteEyesChunks3"), new Vector2 (transform.position.x + 2f, transform.position.y+1f), Quaternion.identity);
          player = GameObject.FindGameObjectWithTag ("Player");
          player.GetComponent<Player> ().endGame ();
        }
      }
      GetComponent<ExplosionHandler> ().enabled = true;
    }
  }
}
