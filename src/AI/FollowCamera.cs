/*
 * Eases the camera each physics step toward the object named Player, plus a fixed offset, and
 * offers a short random shake started through startShaking.
 */
using UnityEngine;
using System.Collections;
using System;

public class FollowCamera : MonoBehaviour {

    public float interpVelocity;
    public float minDistance;
    public float followDistance;
    public GameObject target;
    public Vector3 offset;
    Vector3 targetPos;

    public GameObject Hero;

	// Use this for initialization
	void Start() {
        targetPos = transform.position;
        Hero = GameObject.Find("Player");
            target = Hero;
	}

    public void startShaking()
    {
        StartCoroutine(Shake());
    }
	
	void FixedUpdate () {
            

            if (target)
            {


                Vector3 posNoZ = transform.position;
                posNoZ.z = target.transform.position.z;

                Vector3 targetDirection = (target.transform.position - posNoZ);

                interpVelocity = targetDirection.magnitude * 5f;

                // Normalizing and then scaling by distance times 5 gives targetDirection*5*dt: at
                // distance 2 with dt 0.02 the step is 0.2 units.
                targetPos = transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime);


                // The camera then moves 55% of the way to that point plus offset on every physics
                // step.
                transform.position = Vector3.Lerp(transform.position, (targetPos + offset), 0.55f);


            }
	}

    IEnumerator Shake()
    {
        float duration = 0.5f;
        float magnitude = 0.1f;
        float elapsed = 0.0f;

        while (elapsed < duration)
        {

            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // Damper stays 1 for the first 75% of the shake, then falls linearly to 0; at elapsed
            // 0.4, 4*0.8-3=0.2 gives 0.8.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            // Offsets add onto the current position, and FixedUpdate keeps pulling the camera back
            // toward the target.
            transform.position = new Vector3(transform.position.x + x, transform.position.y + y, transform.position.z);

            yield return null;
        }  
    }
}
