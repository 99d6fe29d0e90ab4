using UnityEngine;

public class ActiveObjects : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Hides its own object on its first frame, so it sits in the scene but is not shown.
        gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
