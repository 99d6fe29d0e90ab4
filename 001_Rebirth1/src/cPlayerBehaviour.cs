using UnityEngine;

/// <summary>
/// Marks a part of a rider/bike model: which player it belongs to and whether it is the rider.
/// </summary>
public class cPlayerBehaviour : MonoBehaviour
{
	public int m_PlayerID;
	public bool m_IsHuman;
}
