/*
 * Starts play with both OnlyUsableVowel and ForcedMvt off. It moves the camera to the play area
 * and shows the score display.
 */
using UnityEngine;

public class Menu3 : MonoBehaviour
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
        GameObject MainCamera = GameObject.Find("Main Camera");

        Vector3 ScreenPos = MainCamera.transform.position;
        ScreenPos.x = 0;
        MainCamera.transform.position = ScreenPos;
        Book.ScoreDisplay.SetActive(true);

        Book.OnlyUsableVowel = false;
        Book.ForcedMvt = false;

        // DesiredLevel is left unchanged by this entry.
        Book.StageStart = true;
    }
}
