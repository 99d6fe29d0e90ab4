using UnityEngine;

public class FPS_Mode60 : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Caps the frame rate at 60. The setting is global and stays in effect after later scene
        // loads.
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update ()
    {
    
    }
}
