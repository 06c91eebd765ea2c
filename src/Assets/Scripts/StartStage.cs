using UnityEngine;

public class StartStage : MonoBehaviour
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
    /// Sets the stage-start flag and removes this object, so it fires once.
    /// </summary>
    void OnMouseDown()
    {
        Book.StageStart = true;
        Destroy(gameObject);

    }
}
