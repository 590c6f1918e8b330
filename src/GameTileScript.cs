using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameTileScript : MonoBehaviour {

    public Sprite[] tileSprites;
    public Color tileColor;

    public int initialRotation, shuffleRotation, partialGameRotation;
    public int tileType,tileRotAngle;
    public int tileIndex;

    public bool[] connectors;
    SpriteRenderer sr;
    GameController gc;
    GameBoardScript gb;

    public Transform tileTargetRotation, tileCurrentRotation;


    // Use this for initialization
    void Start ()
    {
        if (connectors.Length != 4) Debug.LogError("GameTile array must be 4 elements !");
        if (tileType >= tileSprites.Length) Debug.LogError("Tile Type out of bounds !");

        gc = GameObject.Find("GameController").GetComponent<GameController>();
        gb = gameObject.transform.parent.GetComponent<GameBoardScript>();

        sr = GetComponentInChildren<SpriteRenderer>();
        sr.sprite = tileSprites[tileType];
        sr.color = tileColor;
        // initialRotation turns only the sprite, because the connectors already describe the
        // placed layout. The shuffle and saved turns turn both sprite and connectors.
        sr.transform.Rotate(0, 0, -90 * initialRotation);
        tileRotAngle = (int)sr.transform.eulerAngles.z;

        //Only using RotateMethod to change sprites on respect to tileSpawn
        RotateGameTile(shuffleRotation, true);
        //Load level states the partially solves game, using the same mechanics to rotate but instantly rotating
        RotateGameTile(partialGameRotation, true);
    }

    private void OnMouseDown()
    {
        // Type 5 tiles (mask 0, no connectors) never rotate.
        if (!gc.gameSolved & !(tileType == 5))
        {
            RotateGameTile(1, false);
            gc.tileRotationCounter += 1;
        }
    }

    public void Update()
    {
        // Copies the board colour every frame; this is how board fades reach each tile.
        sr.color = gb.tileColor;
    }
    public void RotateGameTile(int rotMulti, bool instaRot)
    {
        // A negative count leaves a negative remainder and is ignored.
        rotMulti %= 4; //4 means 360 degrees
        if (rotMulti > 0)
        {
            //Rotate the bool array of tiles
            for (int i = 0; i < rotMulti; i++)
            {
                // Each step is one clockwise quarter turn: up moves to right, right to down, and
                // so on. A tile open only at the top ends up open only at the right.
                tileRotAngle -= 90;
                if (tileRotAngle == -360) tileRotAngle = 0;
                bool temp = connectors[0];
                connectors[0] = connectors[3]; //0 3 2 1
                connectors[3] = connectors[2]; //0 2 2 1
                connectors[2] = connectors[1]; //0 1 2 1
                connectors[1] = temp;          //0 1 2 0
            }

            //Sprite will flip INSTANTLY when I tell you to do so, Using while initializing tile sprites etc..
            if (instaRot) sr.transform.Rotate(0, 0, -90 * rotMulti);
            else //Otherwise flip sprites with smoothenss
            {
                // Player turns animate and are recorded in levelState. Instant turns skip this, so
                // loaded states are not counted twice.
                StartCoroutine(tileRotation(sr.transform, new Vector3(0, 0, tileRotAngle), 0.1f));
                gc.playFlipSound();
                //store in class currentLevelState
                gb.levelState[tileIndex] = (gb.levelState[tileIndex] + rotMulti) % 4;
                partialGameRotation = (partialGameRotation + rotMulti) % 4;
            }
        }
    }
    public IEnumerator tileRotation(Transform thisTransform,Vector3 degrees,float time)
    {
        Quaternion startRotation = thisTransform.localRotation;
        Quaternion endRotation = Quaternion.Euler(degrees);
        float rate = 1.0f / time;
        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            thisTransform.localRotation = Quaternion.Slerp(startRotation, endRotation, t);
            yield return null;
        }

        // This runs only after a player turn animates; the instant turns at Start never trigger a
        // solve.
        if (!gc.gameSolved && gb.IsGameSolved()) //Check if the game is solved after a progress of flipping the tile, When solved, This is disabled for parital loading
        {
            gc.gameSolved = true;
            gc.LevelCompleted();
            StartCoroutine(gb.changeGameboardAlpha(1.0f, 0.5f, false));
            gc.playSolvedSound();
        }
    }
}
