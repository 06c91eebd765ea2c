using UnityEngine;

public class HelpReturn : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only x changes; the camera's y and z are kept.
    /// </summary>
    void OnMouseDown()
    {
        GameObject MainCamera = GameObject.Find("Main Camera");

        Vector3 ScreenPos = MainCamera.transform.position;
        ScreenPos.x = -20;
        MainCamera.transform.position = ScreenPos;
    }
}
