/*
 * Moves a background layer each physics step to a fixed fraction of the main camera's position
 * plus an offset, giving a parallax effect while keeping its own z.
 */
using UnityEngine;

public class ParaScript : MonoBehaviour {

    public float horizSpeed;
    public float vertSpeed;
    public GameObject target;
    public float interpVelocity;
    public Vector3 offset;
    Vector3 targetPos;
	void Start () {

        targetPos = transform.position;
		target = GameObject.Find("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate()
    {
        // If no object named Main Camera was found, the layer stays where it is.
        if (target)
        {
            // Example: a horizSpeed of 0.5 with the camera at x 20 places the layer at x 10 plus
            // offset.x.
            Vector3 newPosition = new Vector3(target.transform.position.x * horizSpeed, target.transform.position.y * vertSpeed ,  transform.position.z);

            // A t of 1 returns the target exactly, so this snaps rather than smooths.
            transform.position = Vector3.Lerp(transform.position, newPosition + offset , 1 );


        }

    }
}
