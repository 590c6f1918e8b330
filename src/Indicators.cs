using UnityEngine;

public class Indicators : MonoBehaviour {
    public int indicatorIndex;//Set on the Editor. Labeling indicators 0 to 3 for the connectors in tiles

    GameTileScript gts;
    SpriteRenderer sr;
    GameController gc;

    // Use this for initialization
    void Start () {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        gts = GetComponentInParent<GameTileScript>();
        sr = GetComponent<SpriteRenderer>();
        // Decided once at Start; later rotations or changes to showHelpers don't update the
        // visibility.
        sr.enabled = (gts.connectors[indicatorIndex] == true && gc.showHelpers == true) ? true : false;
    }
}
