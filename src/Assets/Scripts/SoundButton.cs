/*
 * Toggles music on each click. It pauses or resumes the AudioSource on the splash object and flips
 * the shared Sound.playsound flag. It also slides the object named No between x −24.42 and x −30
 * to show the current state.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        GameObject Splash = GameObject.Find("splash");
        AudioSource Music = Splash.GetComponent<AudioSource>();

        if (Sound.playsound == true)
        {
            Sound.playsound = false;
            Music.Pause();
            GameObject ENoSound = GameObject.Find("No");
            Vector3 NoSoundPos = ENoSound.transform.position;
            // The No object is moved to x −24.42 while the music is paused.
            NoSoundPos.x = -24.42f;
            ENoSound.transform.position = NoSoundPos;
        }
        else
        {
            Sound.playsound = true;
            Music.UnPause();
            GameObject ENoSound = GameObject.Find("No");
            Vector3 NoSoundPos = ENoSound.transform.position;
            // Moving it back to x −30 when the music resumes.
            NoSoundPos.x = -30f;
            ENoSound.transform.position = NoSoundPos;
        }

    }

}
