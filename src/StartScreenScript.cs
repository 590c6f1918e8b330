/*
 * Drives the start screen. On start it loads saved options and statistics. Each frame it notices a
 * power-saver toggle change and starts a two-second background fade. It handles Esc by closing the
 * open panel, or by quitting when none is open. The set of visible option panels is shared through
 * optionPanels, setActivePanel and the current ops reference. Clicking the logo 15 times opens the
 * colour picker. Other handlers load the game scene, open a store page or raise an Android share
 * sheet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartScreenScript : MonoBehaviour
{

    public optionsPanel ops;
    public GameObject bgPanel, colorPicker;
    public Color bgPanelColor;
    public toggleOption pwrToggleScript;
    public ParticleSystem bgParticles;
    public bool optPowerSaver;
    public Text gameTimeText, gameRotationText, appVersion;
    public GameObject[] optionPanels;
    private int logoclicks;

    // Use this for initialization
    void Start()
    {
        // The stored value counts as on only when it is exactly 1. powerSaveState then applies it
        // at once, without the fade.
        optPowerSaver = PlayerPrefs.GetInt("optPowerSaver", 0) == 1 ? true : false;
        powerSaveState();
        gameRotationText.text = string.Empty + PlayerPrefs.GetInt("tileRotationCounter", 0);
        // The stored total is in hundredths of a second, truncated to an int. For 372000: 3720 s
        // gives 0 s and 62 min, which gives 2 min, and hours is 1, so the text reads "1h 2m 0s".
        int time = (int)PlayerPrefs.GetFloat("TotalGameTime", 0);
        int sec = (time / 100) % 60;
        int min = (time / (100 * 60)) % 60;
        int hours = time / (100 * 60 * 60);
        gameTimeText.text = string.Format("{0}h {1}m {2}s", hours, min, sec);
        appVersion.text = "v " + Application.version;
    }

    // Update is called once per frame
    void Update()
    {
        // This is true only when the toggle differs from the cached value. Caching the new value
        // first means the fade starts once per change, not on every frame.
        if (pwrToggleScript.optionSelected == !optPowerSaver)
        {
            optPowerSaver = pwrToggleScript.optionSelected;
            StartCoroutine(lerpBgColor());
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Detect Esc key
            if (ops.optionsPanelActive)
            {
                // if Options Panel, close it
                ops.settingsIconClicked();
            }
            else if (colorPicker.activeSelf)
            {
                // if ColorPicker Panel, close it
                colorPicker.SetActive(false);
                // Opening the colour picker hid every option panel, so closing it shows them all
                // again.
                foreach (GameObject panel in optionPanels)
                {
                    panel.SetActive(true);
                }
            }
            else
            {
                //if oplanel closed, exit app
                Application.Quit();
            }
        }
    }

    private void powerSaveState()
    {
        bgPanel.GetComponent<SpriteRenderer>().color = optPowerSaver ? Color.black : bgPanelColor;
        bgParticles.gameObject.SetActive(!optPowerSaver);
    }

    public IEnumerator lerpBgColor()
    {
        // When leaving power saver, the particles come on before the fade. When entering it, they
        // go off only after the fade ends, so they stay visible for the whole transition.
        if (!optPowerSaver)
        {
            bgParticles.gameObject.SetActive(true);
        }
        float ElapsedTime = 0.0f;
        float TotalTime = 2.0f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;

            if (optPowerSaver)
            {
                bgPanel.GetComponent<SpriteRenderer>().color = Color.Lerp(bgPanelColor, Color.black, ElapsedTime / TotalTime);
            }
            else
            {
                bgPanel.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.black, bgPanelColor, ElapsedTime / TotalTime);
            }

            yield return null;
        }

        if (optPowerSaver)
        {
            bgParticles.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// An empty name shows every panel. Any other name hides every panel except the matching one
    /// and makes that panel's optionsPanel the current ops. Esc and logoClicks then act on it. The
    /// matching panel's own active state is left unchanged.
    /// </summary>
    public void setActivePanel(string PanelName)
    {
        foreach (GameObject panel in optionPanels)
        {
            if (PanelName == string.Empty)
            {
                panel.SetActive(true);
            }
            else if (panel.name != PanelName)
            {
                panel.SetActive(false);
            }
            else if (panel.name == PanelName)
            {
                ops = panel.GetComponent<optionsPanel>();
            }
        }
    }

    public void visitGooglePlay()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }

    public void logoClicks()
    {
        // An open options panel is closed first, so it cannot cover the colour picker.
        if (ops.optionsPanelActive)
        {
            ops.settingsIconClicked();
        }
        logoclicks++;
        // The 15th click opens the picker and resets the count, so another 15 clicks are needed
        // next time.
        if (logoclicks > 14)
        {
            logoclicks = 0;
            foreach (GameObject panel in optionPanels)
            {
                panel.SetActive(false);
            }
            colorPicker.SetActive(true);

        }
    }

    public void anywhereClick()
    {
        Debug.Log("Clicked bg");
    }

    public void startGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void shareLink()
    {
        // Builds an Android send intent with a plain-text subject and link, wraps it in a system
        // chooser, and starts it from Unity's current activity. The calls work only on Android.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Get this game ;)");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.samplestudio.connected");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", chooser);
    }

}
