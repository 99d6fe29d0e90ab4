/*
 * On each Fire1 press, spawns Eff_TouchEffect at the clicked point, projected onto a plane 10
 * units in front of this camera. Start removes the GameManager object.
 */
using UnityEngine;

public class Touch_Test : MonoBehaviour
{
	public GameObject Eff_TouchEffect;
	Vector3 screenPoint;
	Vector3 worldPoint;
    
    void Start ()
    {
		Destroy(GameObject.Find("GameManager"));
    }
    
	void Update ()
    {
    
        if (Input.GetButtonDown("Fire1"))
		{
			screenPoint = Input.mousePosition;
			screenPoint.z = 10.0f; //distance of the plane from the camera
			worldPoint = camera.ScreenToWorldPoint(screenPoint);
			Instantiate(Eff_TouchEffect, worldPoint, transform.rotation);
		}
	
	}
}
