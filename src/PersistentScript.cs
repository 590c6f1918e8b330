/*
 * Keeps a single instance alive across scene loads, and reads the saved game size (default 1) only
 * when the first instance registers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PersistentScript : MonoBehaviour
{

    public static PersistentScript instance = null;

    public int gameSizeSelected;

    void Awake()
    {

        if (instance == null) {
            instance = this;
            gameSizeSelected = PlayerPrefs.GetInt("GameSize", 1);
        } else if (instance != this) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

}
