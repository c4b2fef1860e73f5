/*
 * Keeps one background-sound object alive across scene loads; any later copy that wakes while one
 * already exists destroys its own object.
 */
using UnityEngine;

public class BGSoundScript : MonoBehaviour
{
    private static BGSoundScript instance;

    public static BGSoundScript Instance { get { return instance; } }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }
}
