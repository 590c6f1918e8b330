using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    //Game Conditions, are set at start
    public GameObject tilePrefab;
    GameObject gameBoard;
    GameBoardScript gs;
    /// <summary>
    /// Each row is width and height for gameSize 0 to 4, in the same order as the gameSizeSlider
    /// labels.
    /// </summary>
    int[,] gameSizeArray = {
        {4, 6 },
        {5, 8 },
        {6, 9 },
        {7, 11 },
        {10, 16 }
    };
    public int gameSize;
    public int gameWidth, gameHeight;
    public int Level;
    public GameObject gameBoardPrefab;
    public GameObject backgroundTile;
    public Color[] gameBoardColors;
    public GameObject solvedGUI;
    public PersistentScript ps;
    public TimeScript ts;

    //Cached Option settings
    [Space]
    public bool optFlipSound;
    public bool optSolveSound;
    public bool optPowerSaver;
    public bool optCustomColors;
    public int tileRotationCounter;
    public GameObject bgParticles;
    public GameObject bgPanel;
    public Text levelText;
    public Text timerText;

    //Helper UI, These are random variable extracted from single class
    [Space]
    public bool gameSolved; //Boolean if the game  is solved

    //Show Helper Dots
    public bool showHelpers;

    //Adjust the scene if screen women't be cut off
    [Space]
    public Camera cameraMain;
    public float sceneWidth;
    public float sceneAspectRatio;

    //Audio Clips
    [Space]
    public AudioSource audioSfx;
    public AudioClip flipSound;
    public AudioClip solvedSound;

    // Use this for initialization
    void Start () {

        //If doesn't exist return to menu
        if (GameObject.Find("PersistentGameObject") == null)
        {
            SceneManager.LoadScene("Menu");
            return;
        }

        //If exist, Load Settings
        ps = GameObject.Find("PersistentGameObject").GetComponent<PersistentScript>();
        ts = GameObject.Find("Timer").GetComponent<TimeScript>();

        //load gamesize and gameLevel cache
        gameSize = ps.gameSizeSelected;
        gameWidth = gameSizeArray[gameSize, 0];
        gameHeight = gameSizeArray[gameSize, 1];
        // Progress is kept separately per board size; a size not played before starts at level 1.
        Level = PlayerPrefs.GetInt("Level"+gameSize, 1);

        //Load option preferences
        optFlipSound = (PlayerPrefs.GetInt("optFlipSound", 1) == 1) ? true : false;
        // Options are stored as 1 for on. Sounds default to on; power saver and custom colours
        // default to off.
        optSolveSound = (PlayerPrefs.GetInt("optSolveSound", 1) == 1) ? true : false;
        optPowerSaver = (PlayerPrefs.GetInt("optPowerSaver", 0) == 1) ? true : false;
        optCustomColors = (PlayerPrefs.GetInt("optCustomColors", 0) == 1) ? true : false;
        tileRotationCounter = PlayerPrefs.GetInt("tileRotationCounter", 0);

        if (optCustomColors)
        {
            bgPanel.GetComponent<SpriteRenderer>().color = new Color(PlayerPrefs.GetFloat("optBGr", 0.0f), PlayerPrefs.GetFloat("optBGg", 0.0f), PlayerPrefs.GetFloat("optBGb", 0.0f));
            levelText.color = new Color(PlayerPrefs.GetFloat("optFGr", 1.0f), PlayerPrefs.GetFloat("optFGg", 1.0f), PlayerPrefs.GetFloat("optFGb", 1.0f));
        }
        // This runs after the custom colours, so the power saver's black background overrides a
        // custom one.
        if (optPowerSaver)
        {
            bgParticles.SetActive(false);
            bgPanel.GetComponent<SpriteRenderer>().color = Color.black;
        }

        //Adjustment for Wider aspect ratios.
        sceneWidth = cameraMain.orthographicSize;
        sceneAspectRatio = cameraMain.aspect;
        screenAdjustments();

        LoadLevel();
    }

    /// <summary>
    /// Existing boards are collected before the new one is instantiated, so only the old boards
    /// fade out and get destroyed.
    /// </summary>
    public void LoadLevel() //Also do this method even if it's not the first time to create a new board everytime
    {

        //Destroy the current gameboards when spawning new ones;
        GameObject[] gameBoards = GameObject.FindGameObjectsWithTag("GameBoard");
        foreach (var item in gameBoards)
        {
            StartCoroutine(item.GetComponent<GameBoardScript>().changeGameboardAlpha(0.0f, 1.0f,true));
        }

        //Setup GUI and boolean values as default
        solvedGUI.SetActive(false);

        //Spawn new graphical tile gameboards
        gameBoard = Instantiate(gameBoardPrefab);
        gameBoard.name = "GameBoard";
        gameSolved = false;

        //Transition effect for level animation
        StartCoroutine(levelText.gameObject.GetComponent<LevelScript>().changeLevelAnim());
        levelText.text = string.Empty + Level; //Show Current Level

        //Set Background Color to a new randomic Color it changes by Modulus so it's not repetitive
        if (!optPowerSaver && !optCustomColors)//If powersaver is on it won't change color, if using custom color it won't trigger the randomcolor
        {
            // Cycles through the palette by level. gameBoardColors needs at least one entry, or
            // the modulus throws.
            StartCoroutine(backgroundTile.GetComponent<BgTileScript>().changeBgColor(gameBoardColors[Level % gameBoardColors.Length], 10f));
        }
    }

    //Makes level progress when the game has been solved, also save
    public void LevelCompleted()
    {
        Level++;

        //Level transition animation
        StartCoroutine(levelText.gameObject.GetComponent<LevelScript>().completedLevelAnim());
 

        // Removing the saved state makes the next board start unrotated, and the timer restarts
        // from 0. TotalGameTime adds up the solved times.
        PlayerPrefs.SetInt("Level"+gameSize, Level);
        PlayerPrefs.DeleteKey("LevelState" + gameSize);
        PlayerPrefs.SetFloat("LevelTimer" + gameSize,0);
        PlayerPrefs.SetFloat("TotalGameTime", PlayerPrefs.GetFloat("TotalGameTime",0) + ts.timeMs);
    }

    public void playFlipSound()
    {
        if (optFlipSound) audioSfx.PlayOneShot(flipSound,0.2f);
    }
    public void playSolvedSound()
    {
        if (optSolveSound) audioSfx.PlayOneShot(solvedSound);
    }


    //Quit Key Always check, During the game and happens to be at level select screen
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Saves rotations and the timer before leaving the scene.
            gs = gameBoard.GetComponent<GameBoardScript>();
            gs.saveLevelState(gameSize);
            SceneManager.LoadScene("Menu");            
        }
    }
    public void screenAdjustments()
    {
        if (cameraMain != null)
        {
            sceneWidth = cameraMain.orthographicSize;
            sceneAspectRatio = cameraMain.aspect;
            //Aspect ratio, Portrait
            if (sceneAspectRatio < 1.0f)
            {
                // Portrait: an orthographic size of 6 shows 12 units vertically around the board.
                cameraMain.transform.SetPositionAndRotation(new Vector3(0, -0.5f, -10), Quaternion.Euler(new Vector3(0, 0, 0)));
                cameraMain.orthographicSize = 6.0f;
            }
            else //Aspect ratio, Landscape
            {
                // Landscape: the camera is turned -90 degrees so the board's long side runs across
                // the screen. The horizontal half-extent is size times aspect, a little over 6; at
                // 16:9 the size is 3.575.
                cameraMain.transform.SetPositionAndRotation(new Vector3(-0.3f, 0.0f, -10), Quaternion.Euler(new Vector3(0, 0, -90)));
                cameraMain.orthographicSize = 6.0f * (1 / sceneAspectRatio) + 0.2f;
                
            }
        }
    }
}
