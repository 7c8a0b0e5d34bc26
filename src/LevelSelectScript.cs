/*
 * Button handlers for the level select screen: they load scenes, routing the first level through
 * the intro cutscenes, and show one child panel of GUIMenu at a time.
 */
using UnityEngine;

public class LevelSelectScript : MonoBehaviour {

    GameObject GUIMenu;
    GameObject child;
    GameObject[] GUIMenuChildren;

    private bool isLevelSelect;

	void Start () {

        // setMenuTo and enableGUIMenu rely on this. GameObject.Find skips inactive objects, so
        // GUIMenu must be active when the scene starts.
        GUIMenu = GameObject.Find("GUIMenu");
       
	}
	
    

    public void loadLevel(string level)
    {
        // Act1-1 loads IntroCutScenes instead of the level itself.
        if(level == "Act1-1") {
            Application.LoadLevel("IntroCutScenes");
        } else {
            Application.LoadLevel(level);
        }
        
    }

    public void retryGamePlay() {
        Application.LoadLevel("GamePlay");
    }


    public void enableGUIMenu() {
        GUIMenu.SetActive(true);
        setMenuTo("Acts");

    }

    public void enableLevelMenu(int level)
    {
        setMenuTo("not using this yet");
    }

    public void setMenuTo(string menuTo) {

        for ( int i = 0; i < GUIMenu.transform.childCount; i++ )
        {
            child = GUIMenu.transform.GetChild(i).gameObject;
            // Children named Alpha or menuTo are shown and all others are hidden.
            if(child != null & child.name != "Alpha" & child.name != menuTo ) {
                child.SetActive(false);
            }else {
                child.SetActive(true);
            }
        }
        

    }

    public void levelSelect()
    {
        Application.LoadLevel("LevelSelect");
    }

    public void startGamePlay()
    {
        Application.LoadLevel("GamePlay");
    }

    public void quitGamePlay()
    {
        Application.Quit();
    }
}
