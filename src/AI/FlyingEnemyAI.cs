/*
 * Drives a flying enemy that drifts sideways within an x range and bobs upward using physics
 * force. Each FixedUpdate first runs boundaryDetect, which turns it around at the left and right
 * limits and switches its lift on or off by height. It then runs move, which rolls a random number
 * to change speed, turn or push upward before shifting the transform by horizSpeed. Collisions
 * with anything but the player can also turn it or give it an upward push. Every turn changes
 * horizFace (0 or 1), the y-rotation and the sign of horizSpeed together, so the three stay in
 * step.
 */
using UnityEngine;

public class FlyingEnemyAI : MonoBehaviour {

    public float boundaryXLeft;
    public float boundaryXRight;
    public float boundaryYUp;
    public float boundaryYDown;
    private bool isvertMove;

    bool grounded = false;
    Vector2 startPos;
    float posX;
    float posY;
    float startPosX;
    Vector2 endPos;
    Rigidbody2D rb;

    private bool isPaused;
    private int horizFace;
    private int vertFace;

    public float horizSpeed = -0.005f;
    /// <summary>
    /// Magnitude limits derived in Start; the sign of horizSpeed carries the direction.
    /// </summary>
    private float horizSpeedMax;
    private float horizSpeedMin;

    private int jumpCooldown = 20;

    public float vertForce = 30f;
    /// <summary>
    /// Copy of the inspector lift, used to restore vertForce after boundaryDetect zeroes it.
    /// </summary>
    private float vertForceRestore;

    private bool ishorizMove = true;

    protected Animator animator;

    private int counter;
    private bool isMove;

    AudioSource hurtSource;

    GameObject player;

	void Start () {

        // Example: a horizSpeed of -0.005 gives a max of 0.01 and a min of 0.0025.
        horizSpeedMax = Mathf.Abs(horizSpeed) * 2;
        horizSpeedMin = Mathf.Abs(horizSpeed) / 2;

        vertForceRestore = vertForce;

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

        // Above the top limit the lift is zeroed, and vertMove ignores non-positive force, so the
        // body falls until it is at or below boundaryYDown, where the lift comes back.
        if (this.transform.position.y > boundaryYUp) {
            vertForce = 0;
        }

        if(this.transform.position.y <= boundaryYDown) {
            vertForce = vertForceRestore;
            
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            return;
        }



        // Only the first contact point decides the response.
        Vector3 cubeNormal = coll.contacts[0].normal;


        // A normal with a strong x component means a side hit. With the default negative
        // horizSpeed, face 0 is moving left, so a normal pointing right turns it back.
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

        // A mostly upward normal means it touched a surface from above, which triggers a push up.
        if(cubeNormal.y >= 0.9) {
            vertMove(vertForce);
        }

   }

    void FixedUpdate()
    {
        this.boundaryDetect();
        this.move();

        jumpCooldown--;

    }

    void move() {
        // Range with int arguments excludes the top value, so the roll is 1 to 499.
        int whatToDo = UnityEngine.Random.Range(1, 500);

        if(whatToDo == 2 && Mathf.Abs(horizSpeed) < horizSpeedMax) {
            // The 0.01 step exceeds the gap here, so one hit jumps straight to the limit with the
            // sign kept, e.g. -0.005 becomes -0.01.
            horizSpeed = Mathf.MoveTowards(horizSpeed, horizSpeedMax * Mathf.Sign(horizSpeed), .01f);
        }

        if (whatToDo == 3 && Mathf.Abs(horizSpeed) > horizSpeedMin) {
            horizSpeed = Mathf.MoveTowards(horizSpeed, horizSpeedMin * Mathf.Sign(horizSpeed), .01f);
        }

        if (whatToDo == 6) {
            
            if (horizFace == 0)
            {
                this.transform.Rotate(Vector3.up * 180);
                horizFace = 1;

                horizSpeed = horizSpeed * -1;
            }else
            {
                this.transform.Rotate(Vector3.up * 180);
                horizFace = 0; 

                horizSpeed = horizSpeed * -1;
            }
        }

        // Rolls of 495 to 499 apply lift, 5 chances in 499 per step.
        if (whatToDo >= 495) {
            vertMove(vertForce);
        }

        horizMove(horizSpeed);
    }
    void horizMove(float horizSpeed) {
        this.transform.position += new Vector3(horizSpeed, 0, 0);
    }

    void vertMove(float vertSpeed)
    {
        // Zero lift, set above boundaryYUp, adds no force.
        if(vertSpeed > 0)
         rb.AddForce(Vector2.up * vertSpeed);
    }

    
}
