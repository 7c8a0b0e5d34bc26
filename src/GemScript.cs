/*
 * Handles pickup of a collectible. When the player touches it, it marks the matching gem slot on
 * MainCanvas or adds a heart, then notifies the Player and destroys itself.
 */
using UnityEngine;


public class GemScript : MonoBehaviour {

    GameObject Player;

    GameObject mainCanvas;
    public string color;
    protected Animator[] mainCanvasAnimator;

    // Use this for initialization
    void Start () {

        Player = GameObject.Find("Player");

        mainCanvas = GameObject.Find("MainCanvas");
        mainCanvasAnimator = mainCanvas.GetComponentsInChildren<Animator>();
      

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if(this.color == "Red") {
                // Indices 1 to 3 of MainCanvas's child animators are the red, yellow and green
                // slots; LevelCompleteGameOver reads the same isFull bools at the same indices.
                mainCanvasAnimator[1].SetBool("isFull", true);
            }

            if (this.color == "Yellow")
            {
                mainCanvasAnimator[2].SetBool("isFull", true);
            }

            if (this.color == "Green")
            {
                mainCanvasAnimator[3].SetBool("isFull", true);
            }

            if (this.color == "Heart")
            {
                GameObject.Find("Player").GetComponent<Player>().HeartChange(1);
            }

            
            // Every colour, Heart included, counts as a pickup before the gem is removed.
            this.Player.GetComponent<Player>().gemPickup();
            Destroy(gameObject);

        }
    }
}
