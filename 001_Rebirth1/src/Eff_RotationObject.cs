using UnityEngine;

public class Eff_RotationObject : MonoBehaviour
{

    public float X_rotation;
    public float Y_rotation;
    public float Z_rotation;

    private Vector3 rotate;

    // Use this for initialization
    void Start()
    {

        rotate = new Vector3(X_rotation, Y_rotation, Z_rotation);



    }
	
	// Update is called once per frame
	void Update ()
    {
        // Scaled by deltaTime, so the values are degrees per second on each axis.
        transform.Rotate(rotate * Time.deltaTime);
        
	}

}
