/*
 * Makes pos_obj (this object by default) follow a target's position and rotation. Start takes
 * m_seekObject, or else searches under the map root for the enemy m_enemyObj_name and then for
 * m_seekObj_name inside it, preferring names with "(Clone)". Update copies the target's Euler
 * angles with axis swapping and per-axis locks, and copies its position except on locked axes.
 */
using UnityEngine;

public class Eff_ObjChase : MonoBehaviour
{
	public GameObject pos_obj;
	public Vector3 m_offset_Rotation = Vector3.zero;

	public string m_seekObj_name;
	public GameObject m_seekObject;
	public string m_enemyObj_name;

	public bool m_LockX;
	public enum eDivertX_ID
	{
		X_ReferObjectX = 0,
		X_ReferObjectY,
		X_ReferObjectZ,
	}
	public eDivertX_ID m_DivertX_ID;

	public enum eDivertY_ID
	{
		Y_ReferObjectX = 0,
		Y_ReferObjectY,
		Y_ReferObjectZ,
	}
	public eDivertY_ID m_DivertY_ID = eDivertY_ID.Y_ReferObjectY;
	public bool m_LockY;

	public enum eDivertZ_ID
	{
		Z_ReferObjectX = 0,
		Z_ReferObjectY,
		Z_ReferObjectZ,
	}
	public eDivertZ_ID m_DivertZ_ID = eDivertZ_ID.Z_ReferObjectZ;
	public bool m_LockZ;
	
	public bool m_LockPosX;
	public bool m_LockPosY;
	public bool m_LockPosZ;

	/// <summary>
	/// Holds the target's Euler angles from the previous Update.
	/// </summary>
	Vector3 qr;
	Vector3 m_Offset;
	
	float m_x;
	float m_y;
	float m_z;
	
	private GameObject m_posObj;

	private GameObject obj_MapRoot;
	private GameObject obj_Enemy;


	void Start()
	{
		if(pos_obj == null) pos_obj = this.gameObject;

		if(m_seekObject != null)
		{
			m_posObj = m_seekObject;
		}
		else
		{
			// Without a map root from cMakeMap or a "MapRoot" object, no target is set and Update
			// does nothing.
			if(cMakeMap.MapRoot != null)
			{
				obj_MapRoot = cMakeMap.MapRoot.gameObject;
			}
			else
			{
				obj_MapRoot = GameObject.Find("MapRoot");
				if(obj_MapRoot == null) return;
			}

			// With an empty enemy name no search happens, so m_seekObject is then the only source
			// of a target.
			if(m_enemyObj_name != "")
			{
				if((obj_MapRoot.transform.FindDeep(m_enemyObj_name + "(Clone)", false)))
				{
					obj_Enemy = obj_MapRoot.transform.FindDeep(m_enemyObj_name + "(Clone)", false).gameObject;
				}
				else
					if(obj_MapRoot.transform.FindDeep(m_enemyObj_name, false))
				{
					obj_Enemy = obj_MapRoot.transform.FindDeep(m_enemyObj_name, false).gameObject;
					if(obj_Enemy == null) return;
				}
				if(obj_Enemy == null) return;

				if((obj_Enemy.transform.FindDeep(m_seekObj_name + "(Clone)", false)))
				{
					m_posObj = obj_Enemy.transform.FindDeep(m_seekObj_name + "(Clone)", false).gameObject;
				}
				else
				if(obj_Enemy.transform.FindDeep(m_seekObj_name, false))
				{
					m_posObj = obj_Enemy.transform.FindDeep(m_seekObj_name, false).gameObject;
					if(m_posObj == null) return;
				}
			}
		}
	}
	
	void Update()
	{
		if(m_posObj == null) return;

		// Each output axis reads the target axis its enum selects; for example, X_ReferObjectY
		// puts the target's Y angle on X. qr is refreshed only below, so these values lag by one
		// frame and are zero on the first frame.
		if(m_DivertX_ID == eDivertX_ID.X_ReferObjectX) m_x = qr.x;
		if(m_DivertX_ID == eDivertX_ID.X_ReferObjectY) m_x = qr.y;
		if(m_DivertX_ID == eDivertX_ID.X_ReferObjectZ) m_x = qr.z;

		if(m_DivertY_ID == eDivertY_ID.Y_ReferObjectX) m_y = qr.x;
		if(m_DivertY_ID == eDivertY_ID.Y_ReferObjectY) m_y = qr.y;
		if(m_DivertY_ID == eDivertY_ID.Y_ReferObjectZ) m_y = qr.z;

		if(m_DivertZ_ID == eDivertZ_ID.Z_ReferObjectX) m_z = qr.x;
		if(m_DivertZ_ID == eDivertZ_ID.Z_ReferObjectY) m_z = qr.y;
		if(m_DivertZ_ID == eDivertZ_ID.Z_ReferObjectZ) m_z = qr.z;

		// A locked rotation axis is set to 0 rather than kept; with all three locked the rotation
		// is left untouched.
		if(!m_LockX || !m_LockY || !m_LockZ)
		{
			qr = m_posObj.transform.eulerAngles;

			pos_obj.transform.eulerAngles = new Vector3(
			(m_LockX ? 0 : m_x + m_offset_Rotation.x ),
			(m_LockY ? 0 : m_y + m_offset_Rotation.y ),
			(m_LockZ ? 0 : m_z + m_offset_Rotation.z ));
		}

		if(!m_LockPosX && !m_LockPosY && !m_LockPosZ)
		{
			pos_obj.transform.position = m_posObj.transform.position;
		}
		else
		{
			// Locked position axes keep this object's current coordinate.
			Vector3 tmpRefPos = m_posObj.transform.position;
			Vector3 tmpPos = pos_obj.transform.position;

			pos_obj.transform.position = new Vector3(
			(m_LockPosX ? tmpPos.x : tmpRefPos.x ),
			(m_LockPosY ? tmpPos.y : tmpRefPos.y ),
			(m_LockPosZ ? tmpPos.z : tmpRefPos.z ));
		}
	}
	
	public void UpdateShadowRate()
	{

	}
}
