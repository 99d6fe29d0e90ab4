/*
 * At start, spawns one Eff_Ailments_Obj at each child and parents it under what FindDeep returns
 * for "control". It then lines the children up along world forward, 5 units apart in child order
 * (0, 5, 10…).
 */
using UnityEngine;
using Rebirth1;

public class Eff_EnemyAilments_test : MonoBehaviour 
{
	
	public GameObject Eff_Ailments_Obj;
	
	private int ObjININT;
	
	// Use this for initialization
	void Start ()
	{
		foreach(Transform Children in transform) 
		{ 
			GameObject child = Children.gameObject;
			GameObject eff_obj = (GameObject)Instantiate(Eff_Ailments_Obj, child.transform.position, child.transform.rotation);
			eff_obj.transform.parent = child.transform.FindDeep("control", false).transform;
			child.transform.position = Vector3.forward * ObjININT * 5;
			ObjININT++;
		}	
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
