using UnityEngine;


public class rotateTire : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        // One full turn per second around local x, independent of frame rate.
        this.transform.Rotate( 360.0f * Time.deltaTime, 0, 0 );
	}
}


public class mbMeshTestMain : MonoBehaviour
{
}
