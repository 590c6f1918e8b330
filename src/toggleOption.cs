/*
 * Shows an on/off switch and saves its state in PlayerPrefs under "opt" plus optionName. A toggle
 * named PowerSaver writes the optPowerSaver key that StartScreenScript reads at start and polls
 * through optionSelected.
 */
using UnityEngine;
using UnityEngine.UI;

public class toggleOption : MonoBehaviour
{
    public string optionName;
    public GameObject optionButton;
    public bool optionSelected;
    public Color buttonOffColor, buttonOnColor;
    private Vector3 buttonOffPos = new Vector3(-70f, 0f, 0f), buttonOnPos = new Vector3(70f, 0f, 0f);

    // Use this for initialization
    void Start()
    {
        // The inspector value is the default only until a value has been saved. After that, the
        // stored 1 or 0 wins.
        int selected = PlayerPrefs.GetInt("opt" + optionName, optionSelected ? 1 : 0);
        optionSelected = selected == 1 ? true : false;
        optionAnimation();
    }

    public void optionToggle()
    {
        GetComponent<AudioSource>().Play();
        optionSelected = !optionSelected;
        optionAnimation();
        // Each toggle saves at once, so the choice persists across scenes and restarts.
        PlayerPrefs.SetInt("opt" + optionName, optionSelected ? 1 : 0);
    }

    private void optionAnimation()
    {
        optionButton.transform.localPosition = optionSelected ? buttonOnPos : buttonOffPos;
        optionButton.GetComponent<Image>().color = optionSelected ? buttonOnColor : buttonOffColor;
    }
}
