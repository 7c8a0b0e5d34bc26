/*
 * Runs the end-of-level or game-over screen. On Start it sets up ads and finds the main canvas.
 * Unless isGameOver is set, it reads which collectibles were gathered from MainCanvas animator
 * bools, lights their icons and stores them in PlayerPrefs under keys built from the level's
 * digits. That digit string also picks the next scene in loadNextLevel. The other public methods
 * are button targets for loading scenes, retrying with an ad on non-desktop devices, and switching
 * menu panels.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine.Advertisements;


public class LevelCompleteGameOver : MonoBehaviour {

    GameObject GUIMenu;
    GameObject child;
    GameObject[] GUIMenuChildren;
    protected Animator[] GUIMenuAnimator;

    GameObject mainCanvas;
    protected Animator[] mainCanvasAnimator;

    private bool isLevelSelect;
    private bool isRGem;
    private bool isGGem;
    private bool isYGem;
    private bool isJail;
    private string nextLevel;
    private string levelName;
    private string levelNameStripped;

    public bool isGameOver;

    protected Animator animator;

    /// <summary>
    /// Set in Start by deviceSet; retryGamePlay shows ads only when it is false.
    /// </summary>
    private bool isDesktop= false;

	void Start () {

        deviceSet();

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

        GUIMenu = GameObject.Find("CompleteCanvas");
        // Taken from this object's children, not from GUIMenu; indices 0 to 3 are used as the red,
        // yellow, green and jail icons.
        GUIMenuAnimator = GetComponentsInChildren<Animator>();

        mainCanvas = GameObject.Find("MainCanvas");
        mainCanvasAnimator = mainCanvas.GetComponentsInChildren<Animator>();

        if (!this.isGameOver)
        {
            // Must run before setItemIconsinUI, which reads the flags it fills. On game over
            // neither runs, which leaves levelNameStripped null.
            fetchItemStatuses();
            setItemIconsinUI();
        }

      
	}

    private void deviceSet()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
       {
           this.isDesktop = true;
           
        }
        else if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            
        }

    }
	
    void fetchItemStatuses() {

        // Indices 1 to 4 of the main canvas animators are read as red, yellow, green and jail;
        // GemScript sets the first three.
        this.isRGem = mainCanvasAnimator[1].GetBool("isFull");
        this.isYGem = mainCanvasAnimator[2].GetBool("isFull");
        this.isGGem = mainCanvasAnimator[3].GetBool("isFull");
        this.isJail = mainCanvasAnimator[4].GetBool("isFull");

    }

    void setItemIconsinUI() {
        levelName = Application.loadedLevelName;
        //strip non-numbers
        this.levelNameStripped = string.Empty;
        // Matches runs of digits, optionally with dots between them, and concatenates them.
        // Example: Act1-2 yields the matches 1 and 2, so levelNameStripped is 12.
        Regex r = new Regex("(([0-9]\\.*)*[0-9])");
        foreach (Match m in r.Matches(this.levelName))
        {
            this.levelNameStripped += m.Groups[1].Value;

        }


        if (isRGem == true)
        {
            GUIMenuAnimator[0].SetTrigger("isFull");
            // The key is the digits plus a letter, e.g. 12r; the flag is only ever written as 1
            // here.
            PlayerPrefs.SetInt(levelNameStripped + "r", 1);
        }

        if (isYGem == true)
        {
            GUIMenuAnimator[1].SetTrigger("isFull");
            PlayerPrefs.SetInt(levelNameStripped + "y", 1);
        }

        if (isGGem == true)
        {
            GUIMenuAnimator[2].SetTrigger("isFull");
            PlayerPrefs.SetInt(levelNameStripped + "g", 1);
        }

        if (isJail == true)
        {
            GUIMenuAnimator[3].SetTrigger("isFull");
            PlayerPrefs.SetInt(levelNameStripped + "j", 1);
        }
    }

    public void loadLevel(string level)
    {
        Application.LoadLevel(level);
    }

    public void facebook()
    {
        Application.OpenURL("http://www.facebook.com/solrevex");
    }

    public void retryGamePlay() {

        if(this.isDesktop == false) {
            // Non-desktop devices show an ad only if one is ready, and the current scene reloads
            // either way.
            if (Advertisement.isReady())
            {
                Advertisement.Show();
            }
        }
        Application.LoadLevel(Application.loadedLevelName);

    }

    public void enableLevelMenu(int level)
    {
        setMenuTo("not using this yet");
    }

    public void setMenuTo(string menuTo) {

        print ("setMenuTo(" +menuTo+ ")");
        for ( int i = 0; i < GUIMenu.transform.childCount; i++ )
        {
            child = GUIMenu.transform.GetChild(i).gameObject;
            // Children named Alpha or menuTo become active; every other direct child of GUIMenu is
            // hidden.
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

    public void loadNextLevel()
    {
        // This is the default when no case matches, including a null levelNameStripped after a
        // game over. Stages 15 and 25 also return to LevelSelect, 18 leads into Act2-1, and 12
        // goes to Act1-3.
        this.nextLevel = "LevelSelect";

        if(this.levelNameStripped == "11") { nextLevel = "Act1-2"; }
        if (this.levelNameStripped == "12") { nextLevel = "Act1-3"; }
        if (this.levelNameStripped == "13") { nextLevel = "Act1-4"; }
        if (this.levelNameStripped == "14") { nextLevel = "Act1-5"; }
        if (this.levelNameStripped == "15") { nextLevel = "LevelSelect"; }
        if (this.levelNameStripped == "16") { nextLevel = "Act1-7"; }
        if (this.levelNameStripped == "17") { nextLevel = "Act1-8"; }

        if(this.levelNameStripped == "18") { nextLevel = "Act2-1"; }
        if (this.levelNameStripped == "21") { nextLevel = "Act2-2"; }
        if (this.levelNameStripped == "22") { nextLevel = "Act2-3"; }
        if (this.levelNameStripped == "23") { nextLevel = "Act2-4"; }
        if (this.levelNameStripped == "24") { nextLevel = "Act2-5"; }
        if (this.levelNameStripped == "25") { nextLevel = "LevelSelect"; }
        if (this.levelNameStripped == "26") { nextLevel = "Act2-7"; }
        if (this.levelNameStripped == "27") { nextLevel = "Act2-8"; }

        if (this.levelNameStripped == "31") { nextLevel = "Act3-2"; }
        if (this.levelNameStripped == "32") { nextLevel = "Act3-3"; }
        if (this.levelNameStripped == "33") { nextLevel = "Act3-4"; }
        if (this.levelNameStripped == "34") { nextLevel = "Act3-5"; }


        Application.LoadLevel(nextLevel);
    }


    public void startGamePlay()
    {
        Application.LoadLevel("GamePlay");
    }

    public void quitGamePlay()
    {
        Application.Quit();
    }

 
    void objDestroy()
    {
        GameObject[] gos;
        GameObject[] OBJ = GameObject.FindGameObjectsWithTag("Brick");

        gos = GameObject.FindGameObjectsWithTag("Prop");
        OBJ = OBJ.Concat(gos).ToArray();
        gos = GameObject.FindGameObjectsWithTag("SpikeCube");
        OBJ = OBJ.Concat(gos).ToArray();
        gos = GameObject.FindGameObjectsWithTag("Water");
        OBJ = OBJ.Concat(gos).ToArray();
        gos = GameObject.FindGameObjectsWithTag("Platform");
        OBJ = OBJ.Concat(gos).ToArray();
        gos = GameObject.FindGameObjectsWithTag("BoomBox");
        OBJ = OBJ.Concat(gos).ToArray();

        for (int i = 0; i < OBJ.Length; i++)
        {
            GameObject o = OBJ[i];
            // Brick and SpikeCube objects are gathered with the rest, but only the Prop, Platform,
            // Water and BoomBox ones are destroyed.
            if (o.tag == "Prop" || o.tag == "Platform" || o.tag == "Water" || o.tag == "BoomBox")
            {
                Destroy(o);
            }


        }

    }

}
