using UnityEngine;

public class PlaceholderScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The sprite is only visible in the editor; it is hidden when play starts.
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

}
