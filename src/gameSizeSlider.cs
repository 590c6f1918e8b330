/*
 * Links the menu slider to the chosen board size: Start shows the size held by the persistent
 * object; setGameSize stores the slider's whole-number value there and in PlayerPrefs, then
 * relabels it.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameSizeSlider : MonoBehaviour {

    public PersistentScript ps;
    string[] gameSizeLabels = {
        "4 x 6",
        "5 x 8",
        "6 x 9",
        "7 x 11",
        "10 x 16"
    };
    public Text GameSizeText;

    // Use this for initialization
    void Start () {
        ps = GameObject.Find("PersistentGameObject").GetComponent<PersistentScript>();
        GetComponent<Slider>().value = ps.gameSizeSelected;
    }

    public void setGameSize()
    {
        int gameSize = (int)GetComponent<Slider>().value;
        ps.gameSizeSelected = gameSize;
        PlayerPrefs.SetInt("GameSize", gameSize);
        GameSizeText.text = gameSizeLabels[gameSize];
    }


}
