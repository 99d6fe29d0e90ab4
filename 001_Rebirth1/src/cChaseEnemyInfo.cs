using UnityEngine;
using Rebirth1.Chase;

/// <summary>
/// Holds the enemy reference used to track fence collisions.
/// </summary>
public class cChaseEnemyInfo : MonoBehaviour
{
	// フェンスへの衝突追跡情報
	public cChaseEnemy m_Enemy;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
