/*
 * Tracks a creature's hit points and shows them as a numbered health-bar animator trigger. It
 * reports each hit, and the death, to the Creature on parentObj.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour {

    private float maxHP;
    private float perc;
    private int lifebarSprite;

    protected Animator animator;
    public GameObject parentObj;
    public float hp = 10f;
    private Creature creatureScript;
   

	void Start () {

        animator = GetComponent<Animator>();
        // The starting hp is taken as the maximum, so perc is relative to it.
        maxHP = this.hp;

        creatureScript = parentObj.GetComponent<Creature>();

	}
	
	
	void Update () {
	
	}


    public void adjustCurrentHealth(int value)
    {
        
                hp = hp - value;
                perc = hp / maxHP;

                // Checks run from low to high thresholds, so the last one passed wins. Example: hp
                // 10 taking 3 gives 0.7, which ends on sprite 3. At 0.16 or below none passes and
                // the previous sprite number stays, which is 0 before any assignment.
                if (perc > 0.16f)
                {
                    lifebarSprite = 6;
                }

                if (perc > 0.33f)
                {
                    lifebarSprite = 5;
                }

                if (perc > 0.5f)
                {
                    lifebarSprite = 4;
                }

                if (perc > 0.66f)
                {
                    lifebarSprite = 3;
                }

                if (perc > 0.83f)
                {
                    lifebarSprite = 2;
                }

                if (perc > 0.97f)
                {
                    lifebarSprite = 1;
                }

                animator.SetTrigger("HealthBar" + lifebarSprite);
                // A hit is reported on every call, before the death check, so a killing blow sends
                // both.
                creatureScript.creatureHit();

                if (hp <= 0)
                {
                    creatureScript.creatureDie();
                }
            

    }

}
