/*
 * Fades this object's UI Text in through two coroutines that callers must run with StartCoroutine.
 * changeLevelAnim raises the text's alpha from 0 to 0.58 over one second. completedLevelAnim does
 * the same while a copy of the object, made under the same parent, fades out and grows. When the
 * copy is destroyed, solvedGUI is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelScript : MonoBehaviour
{

    public GameObject solvedGUI;

    /// <summary>
    /// Both colours keep the text's current RGB and change only its alpha. Color.Lerp clamps its
    /// fraction, so a last frame that overshoots one second still ends exactly at alpha 0.58.
    /// </summary>
    public IEnumerator changeLevelAnim()
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;

        Color halfColor = this.GetComponent<Text>().color;
        halfColor.a = 0.58f;
        Color noneColor = this.GetComponent<Text>().color;
        noneColor.a = 0f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;

            this.GetComponent<Text>().color = Color.Lerp(noneColor, halfColor, ElapsedTime / TotalTime);

            yield return null;
        }
    }

    public IEnumerator completedLevelAnim()
    {
        // The copy is a full duplicate of this object, components included, placed under the same
        // parent so it sits over the original text.
        GameObject levClone = Instantiate(this.gameObject, this.transform.parent);

        levClone.GetComponent<Text>().color = new Color(1f, 1f, 1f, 0f);

        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;

        Color fullColor = this.GetComponent<Text>().color;
        fullColor.a = 0.58f;
        Color noneColor = this.GetComponent<Text>().color;
        noneColor.a = 0f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;

            this.GetComponent<Text>().color = Color.Lerp(noneColor, fullColor, ElapsedTime / TotalTime);

            levClone.GetComponent<Text>().color = Color.Lerp(fullColor, noneColor, ElapsedTime / TotalTime);

            // Each frame scales by 1 + 0.03 × fraction of the current scale, so growth compounds.
            // At half a second the frame grows the copy by 1.5%.
            levClone.transform.localScale = Vector3.Lerp(levClone.transform.localScale, levClone.transform.localScale * 1.03f, ElapsedTime / TotalTime);

            yield return null;
        }
        Destroy(levClone);
        // Runs only after the loop ends, so the solved screen appears once the copy is gone.
        solvedGUI.SetActive(true);
    }
}
