/*
 * Moves an object that launches in a random direction, then turns toward a target until within a
 * kill radius. The Setup methods fill the fields; Start picks the launch direction, adds a random
 * delay and reparents under m_Base when set; Update counts down the waits, turns and moves each
 * frame. Without a base it homes on m_Target in world space; with one it homes on the base's local
 * origin and tightens its path as m_WaitLimit runs out, and after a kill the object is destroyed
 * once m_KillWait elapses.
 */
using UnityEngine;
using System;
using Rebirth1.Chase;

public class cChaseHoming : MonoBehaviour
{
	private const	float	ADD_RANDOM_TIME = 0.3f;
	private const	float	PLANE_V_DOT_LIMIT = 0.4f;

	public GameObject m_Target;
	public GameObject m_Base = null;
	public bool m_KillTrail = false;
	public float m_MoveSpeed = 1.0f;
	public float m_RotSpeed = 1.0f;
	public float m_KillRadius = 1.0f;
	public float m_WaitHoming = 1.0f;
	public float m_WaitLimit = 5.0f;
	public float m_WaitLimitTime = 1.0f;
	public float m_WaitLimitRate = 0.9f;
	public cMakeMap	m_MakeMap = null;
	public int m_ReduceHP = 0;
	public float m_KillWait = 1.0f;

	Vector3	m_Dir = new Vector3(0.0f,0.0f,0.0f);
	bool m_Killed;

	public void SetupObject(GameObject baseObj, GameObject targetObj, int hp, cMakeMap mm)
	{
		m_Base = baseObj;
		m_Target = targetObj;
		m_ReduceHP = hp;
		m_MakeMap = mm;
	}

	public void SetupParam(float moveSpeed, float rotSpeed, float radius, float waitH, float waitK)
	{
		m_MoveSpeed = moveSpeed;
		m_RotSpeed = rotSpeed;
		m_KillRadius = radius;
		m_WaitHoming = waitH;
		m_KillWait = waitK;
	}

	public void SetupLimit(float w, float t, float rate)
	{
		m_WaitLimit = w;
		m_WaitLimitTime = t;
		m_WaitLimitRate = rate;
	}

	// Use this for initialization
	void Start ()
	{
		// Positions are in the base's local space when a base is set; planeNorm is normal to the
		// plane through origin, camera and object, and the loop keeps a direction whose dot with
		// it exceeds 0.4 in size.
		Vector3 targetPos = (m_Base != null) ? m_Base.transform.InverseTransformPoint(Camera.main.transform.position) : Camera.main.transform.position;
		Vector3 thisPos = (m_Base != null) ? m_Base.transform.InverseTransformPoint(transform.position) : transform.position;
		Vector3 planeNorm = Vector3.Cross(targetPos, thisPos).normalized;
			
		while(true)
		{
			m_Dir = UnityEngine.Random.insideUnitSphere;
			if (m_Dir.y < 0.0f) m_Dir.y = -m_Dir.y;

			float itemDot = Vector3.Dot(m_Dir, planeNorm);
            // The loop retries until the condition holds. If targetPos and thisPos are parallel,
            // planeNorm is zero and the first direction is taken as is.
            if (planeNorm == Vector3.zero || Mathf.Abs(itemDot) > PLANE_V_DOT_LIMIT) break;
		}

		// One random value of up to 0.3 s is added to both waits, keeping the gap between homing
		// start and limit end.
		float ran = UnityEngine.Random.Range(0.0f, ADD_RANDOM_TIME);
		m_WaitHoming += ran;
		m_WaitLimit += ran;

		if (m_Base != null)
		{
			transform.parent = m_Base.transform;
		}

		transform.localRotation = Quaternion.LookRotation(m_Dir);

		m_Killed = false;

		// Capping the rate at 0.99 keeps the per-frame shrink factor below 1 once m_WaitLimit
		// reaches 0.
		if (m_WaitLimitRate > 0.99f)
		{
			m_WaitLimitRate = 0.99f;
		}
	}

	/// <summary>
	/// m_Killed is set even when m_KillTrail is false, so Update starts the kill wait either way;
	/// stopping trails, energy and sound need m_KillTrail.
	/// </summary>
	void KillTrail()
	{
		m_Killed = true;
		if (m_KillTrail)
		{
			cChaseTrail[] trailblocks =  gameObject.GetComponentsInChildren<cChaseTrail>();
			foreach (cChaseTrail trail in trailblocks)
			{
				trail.Emit = false;
			}

			if (m_MakeMap)
			{
				m_MakeMap.AddEnergy(m_ReduceHP);
                cChaseSe.PlaySlot("Assets/ABResources/Sound/Se/get_energy.wav", false);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_Target == null)
		{
			return;
		}

		if(m_Killed == true)
		{
			if (m_KillWait > 0.0f)
			{
				// お星様だよー
				transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				m_KillWait -= Time.deltaTime;

				if (m_KillWait < 0.0f)
				{
					m_KillWait = 0.0f;
					Destroy(gameObject);
				}
			}
			return;
		}

		float deltaRot = 0.0f;

		// Until the homing wait ends deltaRot stays 0 and the object flies straight.
		if (m_WaitHoming > 0.0f)
		{
			// ホーミング開始待ち
			m_WaitHoming -= Time.deltaTime;
			if (m_WaitHoming < 0.0f) m_WaitHoming = 0.0f;
		}
		else
		{
			// 回転成立
			deltaRot = m_RotSpeed * Time.deltaTime;
		}

		if (m_WaitLimit > 0.0f)
		{
			// ホーミング終了待ち
			m_WaitLimit -= Time.deltaTime;
			if (m_WaitLimit < 0.0f) m_WaitLimit = 0.0f;
		}

		if (m_Base == null)
		{
			Vector3	targetVector = m_Target.transform.position - transform.position;

			if (deltaRot == 0.0f)
			{
				// 直進
				transform.position = transform.position + m_Dir * m_MoveSpeed * Time.deltaTime;
			}
			else
			{
				// 向き変更
			    m_Dir = Vector3.RotateTowards(m_Dir, targetVector, deltaRot, 0.0f);
			    m_Dir.Normalize();

			    Vector3 testPos = transform.position + m_Dir * m_MoveSpeed * Time.deltaTime;		

		    	// The kill test uses the next position, so the object stops before stepping inside
		    	// the radius.
		    	if (Vector3.Distance(m_Target.transform.position, testPos) < m_KillRadius)
		    	{
		    		KillTrail();
		    	}
		    	else
		    	{
					transform.position = testPos;
		    	}
			}
		}
		else
		{
			// Here the target is the base's local origin; m_Target only gates Update.
			Vector3	targetVector = -transform.localPosition;

			if (deltaRot == 0.0f)
			{
				// 直進
				transform.localPosition = transform.localPosition + m_Dir * m_MoveSpeed * Time.deltaTime;
			}
			else
			{
				// 向き変更
			    m_Dir = Vector3.RotateTowards(m_Dir, targetVector, deltaRot, 0.0f);
			    m_Dir.Normalize();

			    Vector3 testPos = transform.localPosition;

				float	d = m_MoveSpeed * Time.deltaTime;

				if(m_WaitLimit < m_WaitLimitTime)
				{
			    	// Example: m_WaitLimitTime 1, rate 0.9, m_WaitLimit 0.5 give wk 0.5, a half
			    	// step and a 0.95 scale; at m_WaitLimit 0 the step is 0 and the position
			    	// shrinks to 0.9 of itself each frame.
			    	float	wk = m_WaitLimit/m_WaitLimitTime;

			    	testPos = (testPos + m_Dir*d*wk) * (m_WaitLimitRate+wk*(1.0f-m_WaitLimitRate));
				}
				else
				{
					testPos = testPos + m_Dir*d;
				}

		    	if (testPos.magnitude < m_KillRadius)
		    	{
		    		KillTrail();
		    	}
		    	else
		    	{
					transform.localPosition = testPos;
					transform.localRotation = Quaternion.LookRotation(m_Dir);
		    	}
			}
		}
	}
}
