/*
 * Each frame shifts the object by speed along x, flipping direction and turning it 180 degrees
 * about y every turnAroundTime frames, and adds a vertical drift chosen at random.
 */
using UnityEngine;

public class FlyingPaths : MonoBehaviour {
    public int turnAroundTime;
    private int counter;
    public float speed;

    private string dir;
   

    public bool To = true;
	
	
	void Start () {

	}
	
	
	void Update () {

        moveHorizontal();
        moveVertical();
	}

    private void moveHorizontal()
    {
        this.counter++;
        if (To) {
            transform.position += new Vector3(speed, 0, 0);
            if(counter == turnAroundTime)
            {
                counter = 0;
                To = false;
                transform.Rotate( Vector3.up * 180);
            }
        }
        // Not an else: on the frame To turns false this block also runs and undoes that frame's x
        // step; counter is already 0, so it does not flip back.
        if (!To)
        {
            transform.position -= new Vector3(speed, 0, 0);
            if (counter == turnAroundTime)
            {
                counter = 0;
                To = true;
                transform.Rotate(Vector3.up * 180);
            }
            
        }

    }

    private void moveVertical()
    {

        // Values run 1 to 99; 2, 3 or 4 (1 in 99 each) switch dir, which otherwise keeps its last
        // value across frames and starts with no drift.
        int whatToDo = Random.Range(1, 100);

        if(whatToDo == 2) {
            dir = "Up";
        }
        if (whatToDo == 3)
        {
            dir = "Down";
        }

        if (whatToDo == 4)
        {
            dir = "";
        }

        if (dir == "Up")
        {
            transform.position += new Vector3(0, speed / 2, 0);
        }else if(dir == "Down") {
            transform.position -= new Vector3(0, speed / 2, 0);
        }


    }
}
