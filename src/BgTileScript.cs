/*
 * Coroutine that fades this sprite's color to a target over TotalTime seconds, one step per frame.
 */
using UnityEngine;
using System.Collections;

public class BgTileScript : MonoBehaviour
{
    public IEnumerator changeBgColor(Color endColor, float TotalTime)
    {
        float ElapsedTime = 0.0f;

        //Setup start color locally
        Color startColor = GetComponent<SpriteRenderer>().color;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;

            // Color.Lerp clamps the ratio at 1, so the last frame lands exactly on endColor.
            GetComponent<SpriteRenderer>().color = Color.Lerp(startColor, endColor, (ElapsedTime / TotalTime));

            yield return null;
        }
    }
}
