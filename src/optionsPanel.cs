/*
 * Slides an options panel between two marker positions. Each click flips optionsPanelActive and
 * tells StartScreenScript which panel is now current, or to show every panel again. It then starts
 * a coroutine that moves the panel from wherever it is toward the chosen marker over `time`
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class optionsPanel : MonoBehaviour
{

    public bool optionsPanelActive;
    public GameObject settingsIcon;
    public Transform activePosition, inactivePosition;
    public float time;
    public StartScreenScript sc;
    private Vector3 targetPosition;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void settingsIconClicked()
    {
        optionsPanelActive = !optionsPanelActive;
        if (optionsPanelActive) sc.setActivePanel(gameObject.name);
        else sc.setActivePanel(string.Empty);
        targetPosition = optionsPanelActive ? activePosition.localPosition : inactivePosition.localPosition;
        // Starting from the current position lets a click made mid-slide reverse from where the
        // panel actually is.
        StartCoroutine(ShowHideOptions(GetComponent<RectTransform>().localPosition, targetPosition, time));
    }

    private IEnumerator ShowHideOptions(Vector3 startPos, Vector3 endPos, float time)
    {
        float rate = 1.0f / time;
        float t = 0.0f; // The % of time elapsed, 0 = 0%, 1 = 100%
        while (t < 1.0f)
        {
            // t grows by deltaTime/time each frame. With time 0.5 and 60 fps, that is about 0.033
            // per frame, or 30 frames. Vector3.Slerp clamps t, so overshooting 1 still ends on
            // endPos.
            t += Time.deltaTime * rate;
            GetComponent<RectTransform>().localPosition = Vector3.Slerp(startPos, endPos, t);
            yield return null;
        }
    }

}
