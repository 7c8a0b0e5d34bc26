/*
 * Drives a ground enemy that moves only by physics hops. Each FixedUpdate runs boundaryDetect,
 * which turns it around at the x limits, and then move, which randomly starts a hop once a
 * cooldown has run out. A hop pushes up with vertForce and sideways by 50 toward the facing side.
 * The turn made at a boundary or on a side collision therefore sets the direction of the next hop.
 * Contact with the player is ignored for turning.
 */
using UnityEngine;


public class HoppingEnemyAI : MonoBehaviour {

    public float boundaryXLeft;
    public float boundaryXRight;
    public float boundaryYUp;
    public float boundaryYDown;
    public float horizSpeed = -0.004f;
    /// <summary>
    /// Counts down once per FixedUpdate and a hop is allowed only below zero: 21 steps after start,
    /// or 21 steps after verticalMove resets it to 20.
    /// </summary>
    private int jumpCooldown = 20;

    bool grounded = false;
    Vector2 startPos;
    float posX;
    float posY;
    float startPosX;
    Vector2 endPos;
    Rigidbody2D rb;

    public float vertForce = 400f;

    private bool isPaused;
    private int horizFace;

    protected Animator animator;

    private int counter;
    private bool isMove;

    AudioSource hurtSource;

    GameObject player;

    void Start () {

        player = GameObject.FindGameObjectWithTag("Player");
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
	}
	
	

    void boundaryDetect() {
        
        if (this.transform.position.x <= boundaryXLeft && horizFace == 0)
        {
            this.transform.Rotate(Vector3.up * 180);
            horizFace = 1;

            horizSpeed = horizSpeed * -1;
        }
        
        if (this.transform.position.x >= boundaryXRight && horizFace == 1)
        {
            this.transform.Rotate(Vector3.up * 180);
            horizFace = 0;

            horizSpeed = horizSpeed * -1;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            return;
        }



        Vector3 cubeNormal = coll.contacts[0].normal;


        if (cubeNormal.x >= 0.9f && horizFace == 0)
        {
            this.transform.Rotate(Vector3.up * 180);
            horizFace = 1;

            horizSpeed = horizSpeed * -1;
        }

        if (cubeNormal.x == -1 && horizFace == 1)
        {
            this.transform.Rotate(Vector3.up * 180);
            horizFace = 0;

            horizSpeed = horizSpeed * -1;
        }

   }

    void FixedUpdate()
    {
        this.boundaryDetect();
        this.move();
        jumpCooldown--;

    }


    void horizMove(float horizSpeed) {
        this.transform.position += new Vector3(horizSpeed, 0, 0);
    }

    void move() {
        // The roll is 1 to 199 and only a 3 hops, so each eligible step has about one chance in
        // 199.
        int whatToDo = UnityEngine.Random.Range(1, 200);

        
        if (whatToDo == 3 && jumpCooldown < 0) {
            verticalMove(vertForce , 1f);
        }

    }

    void verticalMove(float jumpForce, float horizForce)
    {
        jumpCooldown = 20;
        rb.AddForce( Vector2.up * jumpForce );
        if(horizFace == 0) {
            // Face 0 pushes left and face 1 pushes right, matching the sides that boundaryDetect
            // and the collision checks flip between.
            rb.AddForce(Vector2.right * -50);
        }

        if(horizFace == 1) {
            rb.AddForce(Vector2.right * 50);
        }

        if (grounded)
        {
            rb.AddForce(Vector2.up * jumpForce);
        }

    }
}
