/*
 * Keeps a background and a foreground color for the custom-color option, loading both from
 * PlayerPrefs at start and showing them in two preview images. Each setter copies the picker
 * image's current color into one of them, updates its preview and then writes all six channel
 * values back, so both colors are saved together on every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class customColorScript : MonoBehaviour {

    public Color bgColorSelected;
    public Color fgColorSelected;

    public GameObject colorPicker;
    public GameObject bgPreview;
    public GameObject fgPreview;

    // Use this for initialization
    void Start () {
        getColorPrefs();	
	}
	
    public void setFgColor()
    {
        fgColorSelected = colorPicker.GetComponent<Image>().color;
        fgPreview.GetComponent<Image>().color = fgColorSelected;
        storeColorPrefs();
    }

    public void setBgColor()
    {
        bgColorSelected = colorPicker.GetComponent<Image>().color;
        bgPreview.GetComponent<Image>().color = bgColorSelected;
        storeColorPrefs();
    }

    /// <summary>
    /// Alpha is not stored; readers rebuild the colors from the r, g and b keys only.
    /// </summary>
    void storeColorPrefs()
    {
        PlayerPrefs.SetFloat("optBGr", bgColorSelected.r);
        PlayerPrefs.SetFloat("optBGg", bgColorSelected.g);
        PlayerPrefs.SetFloat("optBGb", bgColorSelected.b);

        PlayerPrefs.SetFloat("optFGr", fgColorSelected.r);
        PlayerPrefs.SetFloat("optFGg", fgColorSelected.g);
        PlayerPrefs.SetFloat("optFGb", fgColorSelected.b);
    }

    void getColorPrefs()
    {
        // These defaults apply only while a key has never been written.
        bgColorSelected = new Color(PlayerPrefs.GetFloat("optBGr", 0.1f), PlayerPrefs.GetFloat("optBGg", 0.1f), PlayerPrefs.GetFloat("optBGb", 0.1f));
        fgColorSelected = new Color(PlayerPrefs.GetFloat("optFGr", 1.0f), PlayerPrefs.GetFloat("optFGg", 1.0f), PlayerPrefs.GetFloat("optFGb", 1.0f));

        fgPreview.GetComponent<Image>().color = fgColorSelected;
        bgPreview.GetComponent<Image>().color = bgColorSelected;
    }
}
