using UnityEngine;

public class FPS_Mode30 : MonoBehaviour
{
    
	// Use this for initialization
    void Start ()
    {
        // Caps the frame rate at 30. The setting is global and stays in effect after later scene
        // loads.
        Application.targetFrameRate = 30;
    }

    // Update is called once per frame
    void Update ()
    {
    
    }
}
