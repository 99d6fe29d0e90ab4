/*
 * Gives the button press feedback: while held it grows to 1.2 times its starting scale and shows
 * the object named Button_Home_add. A completed click spawns Eff_HexLight at its position.
 */
using UnityEngine;

public class Button_Home : MonoBehaviour {

	public GameObject Eff_HexLight;
    private Vector3 objScale_original;

	// Use this for initialization
	void Start () {
        objScale_original = transform.localScale;
	}

    void OnMouseDown()
    {
        transform.localScale = objScale_original * 1.2f;
		GameObject addObj = GameObject.Find("Button_Home_add");
		addObj.renderer.enabled = true;
    }

    void OnMouseUp()
    {
        transform.localScale = objScale_original;
		GameObject addObj = GameObject.Find("Button_Home_add");
		addObj.renderer.enabled = false;
    }

    void OnMouseUpAsButton () 
	{     
		Instantiate(Eff_HexLight, transform.position, Quaternion.identity);
    }
}
