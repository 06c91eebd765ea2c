using UnityEngine;

public class EyesClose : MonoBehaviour
{
    private Animator EyesAnime;
    // Use this for initialization
    void Start()
    {
        EyesAnime = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Range(0, 100) excludes 100, so Wink is true on about one frame in 100.
        int TimeWait = Random.Range(0, 100);
        if (TimeWait == 10)
        {
            EyesAnime.SetBool("Wink", true);
        }
        else
        {
            EyesAnime.SetBool("Wink", false);
        }
    }
}
