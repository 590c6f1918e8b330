using UnityEngine;

public class ScreenRotateDetect : MonoBehaviour
{
    public GameController gc;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Fires when the RectTransform is resized, for example on rotation, so the layout gets
    /// recalculated.
    /// </summary>
    private void OnRectTransformDimensionsChange()
    {
        gc.screenAdjustments();
    }
}
