/*
 * Spawns prefab at this object's pose on the first frame and whenever the parent's local Y angle
 * reaches the next multiple of ExitAngle.
 */
using UnityEngine;

public class Eff_RollingEffect01 : MonoBehaviour {

    public Transform Birth;

    private float x;
    private float y;
    public float z;

    public float ExitAngle = 30;

    public GameObject prefab;

    private float Loop = 1;

	// Use this for initialization
	void Start () {
        transform.localPosition = new Vector3(x,y,z);
	}
	
	// Update is called once per frame
	void Update () {
        Debug.Log(Loop);
        if (gameObject.transform.parent.localEulerAngles.y >= ExitAngle * Loop || Loop == 1)
        {
            // prefab is replaced by the new instance, so later spawns clone the latest copy.
            prefab = Instantiate(prefab, transform.position, transform.rotation) as GameObject;

            Loop = Loop + 1;
        }
	}
}
