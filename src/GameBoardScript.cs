using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameBoardScript : MonoBehaviour {

    public int[] levelState;
    public float tileSize = 1;
    public int gameHeight, gameWidth,gameLevel;
    public Color tileColor;

    public GameObject tilePrefab;
    public GameController gc;
    public TimeScript ts;

    GameObject[,] tile;
    /// <summary>
    /// Indexed by the 4-bit connector mask built in setupNewGameBoard; each row gives tileType and
    /// initialRotation. Mask 0 maps to type 5, which GameTileScript never lets the player turn.
    /// </summary>
    int[,] tileSetArray = new int[,] {
        {5, 0 },
        {4, 3 },
        {4, 0 },
        {0, 2 },
        {4, 1 },
        {3, 1 },
        {0, 3 },
        {1, 3 },
        {4, 2 },
        {0, 1 },
        {3, 0 },
        {1, 2 },
        {0, 0 },
        {1, 1 },
        {1, 0 },
        {2, 0 }
    };

    // Use this for initialization
    void Start () {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        ts = GameObject.Find("Timer").GetComponent<TimeScript>();
        gameLevel = gc.Level;
        gameHeight = gc.gameHeight;
        gameWidth = gc.gameWidth;
        tileColor = new Color(1f, 1f, 1f, 0.0f);
        
        //Decide gameBoard color
        if (gc.optCustomColors) //load custom colors
        {
            tileColor = new Color(PlayerPrefs.GetFloat("optFGr", 1.0f), PlayerPrefs.GetFloat("optFGg", 1.0f), PlayerPrefs.GetFloat("optFGb", 1.0f));
        }
        else//load default color
        {
            StartCoroutine(changeGameboardAlpha(0.58f, 2f,false));
        }

        setupNewGameBoard();
    }

    
    /// <summary>
    /// Seeding by level means the same level always gives the same board, and saved LevelState
    /// strings rely on that. Every Random draw below advances the sequence, so adding, removing or
    /// reordering draws changes every level and makes existing saves mismatch.
    /// </summary>
    void setupNewGameBoard()
    {
        //Randomize Seed should be here follows the gameLevel number
        Random.InitState(1445+gameLevel);

        tile = new GameObject[gameWidth, gameHeight];
        // The board is always 6 units wide; e.g. width 4 gives tiles of 1.5.
        tileSize = 6.0f / gameWidth;

        //Store the partial game, save the partiual Gameboard states
        levelState = new int[gameHeight * gameWidth];
        // levelState must be allocated first, since loading writes into it.
        bool loadSuccessful = loadLevelState(gc.gameSize) ? true:false;

        //Generate Tiles
        for (int y = 0; y < gameHeight; y++)
        {
            for (int x = 0; x < gameWidth; x++)
            {
                //Random indices for Tile Type(mostly the shape of the tile), initial & shuffle rotation
                int tileType = Random.Range(0, 6);
                int initialRotation = Random.Range(0, 4);
                // The upper bound is exclusive, so this is a mask from 4 to 14 before edges and
                // neighbours are applied.
                int connectorMask = Random.Range(4, 15);

                //Handle how the exterior border and interior borders mathces connectors
                bool[] connectors = new bool[4];
                // Bit i becomes connectors[i]; the order is 0 up, 1 right, 2 down, 3 left.
                for (int i = 0; i < 4; i++)
                {
                    connectors[i] = ((connectorMask & (1 << i)) == 0) ? false : true;
                }

                //For Border Tiles match the specific connectors to false
                connectors[3] = (x == 0) ? false : connectors[3];
                // These edge rules close any connector that would point off the board.
                connectors[1] = (x == gameWidth - 1) ? false : connectors[1];
                connectors[0] = (y == 0) ? false : connectors[0];
                connectors[2] = (y == gameHeight - 1) ? false : connectors[2];

                //For Interior Tiles where Tile x=0 to x=width, match the connectors to it's neighbors
                connectors[3] = (x > 0) ? tile[x - 1, y].GetComponent<GameTileScript>().connectors[1] : connectors[3];
                // Up, like left on the line above, is copied from a tile the row-major loop has
                // already built, so every shared edge agrees in the solved layout.
                connectors[0] = (y > 0) ? tile[x, y - 1].GetComponent<GameTileScript>().connectors[2] : connectors[0];

                //Converting all boolean values into int bits so it can be use for indexing "connectors boolean array"
                connectorMask = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (connectors[i]) connectorMask += 1 << i;
                }

                //Converting index "connectorMask" back to  "initial tileType and tileRotation"
                tileType = tileSetArray[connectorMask, 0];
                initialRotation = tileSetArray[connectorMask, 1];

                //Actual creation of Each Tile and setting Tiles current properties based on "tileSetArray"
                tile[x, y] = Instantiate(tilePrefab);
                tile[x, y].transform.SetParent(transform);
                // Centres the grid on the board position, with y growing downward; for width 4 the
                // column centres run from -2.25 to 2.25.
                tile[x, y].transform.localPosition = new Vector3(x * tileSize + tileSize / 2 - (gameWidth / 2.0f) * tileSize, (gameHeight / 2.0f) * tileSize - y * tileSize - tileSize / 2, 0) + transform.localPosition;
                tile[x, y].transform.localScale = new Vector3(tileSize / 2, tileSize / 2, 1);
                tile[x, y].GetComponent<GameTileScript>().tileType = tileType;
                tile[x, y].GetComponent<GameTileScript>().initialRotation = initialRotation;
                // 0 to 2 quarter turns, applied when the tile starts, to scramble the solved
                // layout.
                tile[x, y].GetComponent<GameTileScript>().shuffleRotation = Random.Range(0, 3);
                tile[x, y].GetComponent<GameTileScript>().partialGameRotation = 0;
                if (loadSuccessful)
                {
                    // The saved quarter turns are applied on top of the shuffle when the tile
                    // starts.
                    tile[x, y].GetComponent<GameTileScript>().partialGameRotation = levelState[y * gameWidth + x];
                }
                else
                {
                    tile[x, y].GetComponent<GameTileScript>().partialGameRotation = 0;
                    levelState[y * gameWidth + x] = 0;
                }
                tile[x, y].GetComponent<GameTileScript>().connectors = connectors;
                tile[x, y].GetComponent<GameTileScript>().tileIndex = y * gameWidth + x;
                tile[x, y].tag = "GameTile";
                tile[x, y].name = "GameTile Y" + y + " X" + x;
            }
        }
    }
    /// <summary>
    /// Each open connector must face an open neighbour connector and the reverse. Border sides
    /// compare against false, so any connector pointing off the board fails.
    /// </summary>
    public bool IsGameSolved() //Check if the game is solved
    {
        bool[] ConnectorFromTile, ConnectorFromNeighborTile;

        for (int y = 0; y < gameHeight; y++)
        {
            for (int x = 0; x < gameWidth; x++)
            {
                ConnectorFromTile = tile[x, y].GetComponent<GameTileScript>().connectors;
                ConnectorFromNeighborTile = new bool[4];
                if (y > 0)
                {
                    ConnectorFromNeighborTile[0] = tile[x, y - 1].GetComponent<GameTileScript>().connectors[2];
                }
                if (x < gameWidth - 1)
                {
                    ConnectorFromNeighborTile[1] = tile[x + 1, y].GetComponent<GameTileScript>().connectors[3];
                }
                if (y < gameHeight - 1)
                {
                    ConnectorFromNeighborTile[2] = tile[x, y + 1].GetComponent<GameTileScript>().connectors[0];
                }
                if (x > 0)
                {
                    ConnectorFromNeighborTile[3] = tile[x - 1, y].GetComponent<GameTileScript>().connectors[1];
                }

                for (int i = 0; i < 4; i++)
                {
                    if (ConnectorFromTile[i] != ConnectorFromNeighborTile[i])
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }
    /// <summary>
    /// Only tileColor changes here. Every GameTileScript copies it each frame, so the tiles follow
    /// the fade. Destroying the board also removes its tiles.
    /// </summary>
    public IEnumerator changeGameboardAlpha(float newAlpha, float fadeDuration, bool destroyWhenDone)
    {
        float ElapsedTime = 0.0f;
        float TotalTime = fadeDuration;
        //First: get colors from the SpriteRenderer
        Color startColor = tileColor;

        //Second: set the color to fade to
        Color endColor = tileColor;
        endColor.a = newAlpha;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;

            //apply the lerped changes to the gameObject
            tileColor = Color.Lerp(startColor, endColor, (ElapsedTime / TotalTime));

            yield return null;
        }

        if (destroyWhenDone)
        {
            Destroy(this.gameObject);
        }
    }
    public void saveLevelState(int gameSize)
    {
        string levelStateSave = string.Empty;

        for (int i = 0; i < levelState.Length; i++)
        {
            // Values are 0 to 3, so each tile takes exactly one character.
            levelStateSave += levelState[i];
        }

        PlayerPrefs.SetInt("tileRotationCounter", gc.tileRotationCounter);

        // Once the board is solved, LevelCompleted has already cleared the stored board and reset
        // the stored timer to 0. Saving here would write the finished board and time back.
        if (!gc.gameSolved)
        {
            PlayerPrefs.SetString("LevelState" + gameSize, levelStateSave);
            PlayerPrefs.SetFloat("LevelTimer" + gameSize, ts.timeMs);
        }
    }
    public bool loadLevelState(int gameSize)
    {
        string savedLevelState = PlayerPrefs.GetString("LevelState"+gameSize, string.Empty);
        ts.timeMs = PlayerPrefs.GetFloat("LevelTimer" + gameSize, 0);

        // An empty key or a save from another size fails this check, and the board then starts
        // unrotated. The timer above is restored either way.
        if (savedLevelState.Length == gameHeight * gameWidth) //If length matches the string is valid save data
        {
            for (int i = 0; i <savedLevelState.Length; i++)
            {
                levelState[i] = int.Parse(string.Empty + savedLevelState[i]);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    void OnApplicationPause(bool pause)
    {
        if(pause) saveLevelState(gc.gameSize);
    }
    void OnApplicationQuit()
    {
        saveLevelState(gc.gameSize);
    }
}
