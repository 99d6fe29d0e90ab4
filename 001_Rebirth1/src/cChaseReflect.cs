using UnityEngine;

using Rebirth1.Chase;

/// <summary>
/// Carries the target and enemy that SetReflect assigns to every instance under a hierarchy.
/// </summary>
public class cChaseReflect : MonoBehaviour {

	//アニメーション位置で読むID
	public int m_ID = 0;
	//マガジン飛ばしたPlayerObj
	public GameObject m_TargetObj = null;
	//フレーム経過により処理を停止する
	public cChaseEnemy m_Enemy = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	//静的関数作りたくないがしょうがない。
	public static void SetReflect( GameObject obj, GameObject target, cChaseEnemy enemy ){ 
		// Includes components on obj itself as well as its children.
		cChaseReflect[] dest = obj.GetComponentsInChildren<cChaseReflect>();
		foreach( cChaseReflect cr in dest)
		{
			if( cr != null ){
				cr.m_TargetObj = target;
				cr.m_Enemy = enemy;
			}
		}
	}

}
