using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.Advertisements;

public class SceneLoader : MonoBehaviour {

	private GameObject simpleFader;
	
	private Animator animator;
	public int cutScene = 0;

	void Start(){

		// false turns test mode off.
		Advertisement.Initialize ("YOUR_GAME_ID", false); //Ad setup

	}

    public void retryGamePlay(){ //Death Screen (Main Menu will lose ads), Ad Forced to appear

        // The ad is shown only if ready. The level loads either way.
        if (Advertisement.isReady())
        {
         // Show with default zone
         Advertisement.Show();
        }

        Application.LoadLevel("GamePlay");
	}

	public void levelSelect(){ //Death Screen
		
		Application.LoadLevel("LevelSelect");
	}

	public void facebook(){
		Application.OpenURL("http://www.facebook.com/examplegamepage");

	}

	public void startGamePlay(){
		
		Application.LoadLevel ("GamePlay");
	}

	public void quitGamePlay(){
		
		Application.Quit ();
	}

	public void simpleFade(){ //Intro Cinematic (Button Links directly to Act 1-1 4
	    
	    	// Each call advances the Animator "Cut" value. 1 loads Act1-1 at once, and 69 returns
	    	// to LevelSelect after 4 s.
	    	cutScene += 1;
		
		animator = GetComponent<Animator>();
		animator.SetInteger ("Cut", cutScene);

		if (cutScene == 1) {
			
			Application.LoadLevel ("Act1-1");
		}
				
		if(cutScene == 69){
			
			StartCoroutine(delayedEndGame());
		
		}
	    }
	
    	IEnumerator delayedEndGame(){ //Intro Cinematic (after game ending, then goes back to level select
		yield return new WaitForSeconds(4f);
					
		Application.LoadLevel ("LevelSelect");

	}


	private void objDestroy(){//On Entering New Scene Fade, Destroy to limit O(n) objects Problem
	
		GameObject[] all = GameObject.FindGameObjectsWithTag("Brick");
		all = all.Concat(GameObject.FindGameObjectsWithTag("Prop")).ToArray();
		all = all.Concat(GameObject.FindGameObjectsWithTag("SpikeCube")).ToArray();
		all = all.Concat(GameObject.FindGameObjectsWithTag("Water")).ToArray();
		all = all.Concat(GameObject.FindGameObjectsWithTag("Platform")).ToArray();
		all = all.Concat(GameObject.FindGameObjectsWithTag("BoomBox")).ToArray();
		
		for(int i=0;i<all.Length;i++){
			GameObject go = all[i];             
			// Bricks and SpikeCubes are gathered but only these four tags are destroyed.
			if(go.tag=="Prop" || go.tag=="Platform" || go.tag=="Water" || go.tag=="BoomBox"){  
				Destroy(go);
			}
		}
	}

}
