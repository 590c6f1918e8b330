using UnityEngine;
using UnityEngine.UI;

public class TimeScript : MonoBehaviour
{
    public GameController gc;
    public float timeMs;
    private int milli, seconds, minutes;
    private Text timerText;
    private bool timerVisible = true;
    // Use this for initialization
    void Start()
    {
        timerText = GetComponent<Text>();
        // The timer is shown by default; only a saved 0 hides it.
        timerVisible = PlayerPrefs.GetInt("optShowTimer", 1) == 0 ? false : true;

        if (gc.optCustomColors)
        {
            // Custom colours are read as separate r, g, b floats with the picker's white as the default.
            GetComponent<Text>().color = new Color(PlayerPrefs.GetFloat("optFGr", 1), PlayerPrefs.GetFloat("optFGg", 1), PlayerPrefs.GetFloat("optFGb", 1));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!gc.gameSolved)
        {
            // Counts hundredths of a second and stops once the level is solved, but the text keeps
            // updating.
            timeMs += Time.deltaTime * 100;
        }

        milli = (int)(timeMs % 100);
        seconds = (int)((timeMs / 100) % 60);
        // 6150 hundredths gives 01:01:50; minutes are not wrapped at 60.
        minutes = (int)timeMs / (100 * 60);

        if (timerVisible) timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", minutes, seconds, milli);
        else timerText.text = string.Empty;
    }
}
