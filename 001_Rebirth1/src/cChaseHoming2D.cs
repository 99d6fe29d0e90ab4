using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

/// <summary>
/// Homing orb drawn on the GUI layer: it starts at the base object, flies out for m_WaitHoming,
/// then turns toward the target and, on arrival, adds its energy to the chase or raises the rare
/// drop counter on the target panel. Objects outside the GUI root are followed through their
/// screen position.
/// </summary>
public class cChaseHoming2D : MonoBehaviour
{
	public enum eAFTER
	{
		NONE,
		RARE_DROP1,		// レアドロップ1の表示を更新
		RARE_DROP2,		// レアドロップ2の表示を更新
	}

	private const	float	ADD_RANDOM_TIME = 0.3f;

	public GameObject m_Target;
	public GameObject m_Base = null;
	public float m_MoveSpeed = 900.0f;
	public float m_RotSpeed = 8.0f;
	public float m_KillRadius = 30.0f;
	public float m_WaitHoming = 0.25f;
	public float m_WaitLimit = 3.0f;
	public float m_KillWait = 0.5f;
	public cMakeMap	m_MakeMap = null;
	public int m_Energy = 0;
	public eAFTER m_After = eAFTER.NONE;

	float m_Dy = 0.0f;
	Vector3	m_Dir = new Vector3(0.0f,1.0f,0.0f);
	bool m_Killed;

	/// <summary>
	/// 3D object to GUI (or GUI to GUI): energy is added on arrival (negative takes it away)
	/// </summary>
	public void SetupObject(GameObject baseObj, GameObject targetObj, int energy, cMakeMap mm)
	{
		m_Base = baseObj;
		m_Target = targetObj;
		m_Energy = energy;
		m_MakeMap = mm;
		m_After = eAFTER.NONE;
	}

	/// <summary>
	/// GUI to GUI: the orb appears dy below/above the base, and after is run on arrival
	/// </summary>
	public void Setup2D(GameObject baseObj, GameObject targetObj, float dy, eAFTER after)
	{
		m_Base = baseObj;
		m_Target = targetObj;
		m_Dy = dy;
		m_After = after;
		m_Energy = 0;
	}

	// GUI上の位置：GUIルート外のものは画面位置から求める
	static Vector3 GetGUIPos(GameObject obj)
	{
		Transform t = obj.transform;
		for (Transform p = t; p != null; p = p.parent)
		{
			if (p.gameObject == cGUIRoot.root || p.gameObject == cGUIRoot.residentRoot)
			{
				return t.position;
			}
		}
		Camera cam = Camera.main;
		if (cam == null)
		{
			return t.position;
		}
		Vector3 sp = cam.WorldToScreenPoint(t.position);
		Vector3 pos = cCoordinate.ScreenToObject(sp);
		pos.z = -100.0f;
		return pos;
	}

	void Start ()
	{
		if (m_Base != null)
		{
			Vector3 pos = GetGUIPos(m_Base);
			pos.y += m_Dy;
			transform.position = pos;
		}

		// Launch straight out in a random upward or sideways direction before homing starts.
		Vector2 r = UnityEngine.Random.insideUnitCircle;
		if (r.y < 0.0f) r.y = -r.y;
		m_Dir = new Vector3(r.x, r.y, 0.0f);
		if (m_Dir.sqrMagnitude < 0.0001f) m_Dir = Vector3.up;
		m_Dir.Normalize();

		float ran = UnityEngine.Random.Range(0.0f, ADD_RANDOM_TIME);
		m_WaitHoming += ran;
		m_WaitLimit += ran;

		m_Killed = false;
	}

	void KillTrail()
	{
		m_Killed = true;
		cChaseTrail[] trailblocks =  gameObject.GetComponentsInChildren<cChaseTrail>();
		foreach (cChaseTrail trail in trailblocks)
		{
			trail.Emit = false;
		}

		if (m_MakeMap && m_Energy != 0)
		{
			m_MakeMap.AddEnergy(m_Energy);
			cChaseSe.PlaySlot("Assets/ABResources/Sound/Se/get_energy.wav", false);
		}

		switch (m_After)
		{
		case eAFTER.RARE_DROP1:
		case eAFTER.RARE_DROP2:
			mbRareDropTopPanel panel = m_Target.GetComponentInChildren<mbRareDropTopPanel>();
			if (panel != null)
			{
				panel.SetValue((m_After == eAFTER.RARE_DROP1) ? cMakeMap.RareDropVal1 : cMakeMap.RareDropVal2, true);
			}
			break;
		}
	}

	void Update ()
	{
		if (m_Target == null)
		{
			return;
		}

		if (m_Killed == true)
		{
			// 到着後は目標に留まって消える
			m_KillWait -= Time.deltaTime;
			if (m_KillWait <= 0.0f)
			{
				Destroy(gameObject);
			}
			return;
		}

		float deltaRot = 0.0f;
		if (m_WaitHoming > 0.0f)
		{
			// ホーミング開始待ち
			m_WaitHoming -= Time.deltaTime;
		}
		else
		{
			deltaRot = m_RotSpeed * Time.deltaTime;
		}
		m_WaitLimit -= Time.deltaTime;

		Vector3 targetPos = GetGUIPos(m_Target);
		Vector3 pos = transform.position;
		pos.z = targetPos.z;
		Vector3 targetVector = targetPos - pos;

		if (deltaRot != 0.0f)
		{
			// 向き変更
			m_Dir = Vector3.RotateTowards(m_Dir, targetVector, deltaRot, 0.0f);
			m_Dir.Normalize();
		}
		Vector3 testPos = pos + m_Dir * m_MoveSpeed * Time.deltaTime;

		// Past the time limit the orb is taken to have arrived, so it never circles for ever.
		if ((deltaRot != 0.0f && Vector3.Distance(targetPos, testPos) < m_KillRadius) || m_WaitLimit <= 0.0f)
		{
			transform.position = targetPos;
			KillTrail();
		}
		else
		{
			transform.position = testPos;
		}
	}
}
