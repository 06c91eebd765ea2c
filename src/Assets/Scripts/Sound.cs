using UnityEngine;

public class Sound : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameObject Splash = GameObject.Find("splash");
        AudioSource Music = Splash.GetComponent<AudioSource>();
        Music.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shared mute state toggled by SoundButton; true while music plays.
    /// </summary>
    public static bool playsound = true;

}
