using UnityEngine;
using System.Collections.Generic;
using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy012 : MonoBehaviour {
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne004_002/";
	public string SE_APPEAR	   = "se_appear";
	public string SE_FLY_LOOP  = "se_chase_ahriman_flap_loop";
	public string SE_SEARCH_LOOP = "se_chase_ahriman_seach_loop";
	public string SE_FLASHEYE  = "se_chase_ahriman_flasheye";
	public string SE_LASER_LOOP = "se_chase_ahriman_laser_loop";
	public string SE_CRY       = "se_chase_ahriman_cry";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	public string STATE_DEATH = "death";
	public string STATE_DAMAGE = "damage";
	public string STATE_ATTACK1 = "attack001";
	public string STATE_LOOP_OFF = "Loop_Off";

	public float LOCKON_POS_Z = 15.0f;
	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT = 0.0f;
	public float ATK01_POS_Z0 = 30.0f;
	public float ATK01_POS_Z1 = 27.0f;
	public float ATK01_POS_ZE = 0.0f;
	public float ATK01_POS_Y = 0.6f;
	public float ATK01_WAIT1 = 9.0f;
	public float ATK01_SEARCH_SPD = 1.0f;
	public float ATK01_SEARCH_TIME = 1.0f;
	public float ATK01_LASER_SPD = 1.0f;
	public float ATK01_LASER_TIME = 1.0f;
	public float ATK01_MOVE_SPD2 = 1.0f;
	public float ATK01_WAIT2 = 1.0f;
	public float ATK01_WAIT2B = 1.0f;
	public float ATK01_WAIT2C = 1.0f;
	public float ATK01_WAIT4 = 1.0f;
	public float ATK01_WAIT5 = 2.0f;
	public float ATK01_WAIT6 = 0.5f;
	public float ATK01_ROT_OFS = 110.0f;
	public float ATK01_ROT_SPD = 50.0f;
	public float ATK01_DECELERATION = 10.0f;
	public float DEAD_MOVE_SPD = -0.4f;
	public float POS_Z_LIMIT = -10.0f;

	public cMakeMap m_MakeMap;

	//座標関係
	private float m_ScaleX;
	private float m_ScaleZ;
	public float m_X;
	public float m_Y;
	public float m_Z;
	private float Collision2DX{ get { return m_Enemy.Collision2D.transform.position.x / m_ScaleX; } }
	private float Collision2DZ{ get { return m_Enemy.Collision2D.transform.position.y / m_ScaleZ; } }

	private void ResetCollision2D()
	{
		m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX ,m_Z * m_ScaleZ ,0.0f);
	}
	static private bool m_Loaded;
	static private GameObject m_SeObjOrg;
	static private GameObject m_InEffect00Org;
	static private GameObject m_SearchLight_00_Org;
	static private GameObject m_Laser_00_Org;
	static private GameObject m_EyeLight_00_Org;
	static private string SE_NAME = "en_011001";
	private GameObject m_SeBody;

	public Animator m_Anim;
	public cChaseEnemy012	m_Enemy;
	
	public static void preload()
	{
		if(m_Loaded == false)
		{
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab",typeof(GameObject)) as GameObject;
			string dir = EFFPATH;
			m_InEffect00Org = cResources.Load("Assets/ABResources/Chase/" + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" ,typeof(GameObject)) as GameObject;
			m_SearchLight_00_Org = cResources.Load(dir + "Eff_ne004_002_Searchlight_00.prefab" ,typeof(GameObject)) as GameObject;
			m_Laser_00_Org = cResources.Load(dir + "Eff_ne004_002_Laser_00.prefab" ,typeof(GameObject)) as GameObject;
			m_EyeLight_00_Org = cResources.Load(dir + "Eff_ne004_002_EyeLight_00.prefab" ,typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
	}
	public static void unload()
	{
		m_SeObjOrg = null;
		m_SearchLight_00_Org = null;
		m_InEffect00Org = null;
		m_Laser_00_Org = null;
		m_EyeLight_00_Org = null;

		m_Loaded = false;
	}
	System.Collections.IEnumerator ActionDead()
	{
		if(m_SearchLightObj != null)
		{
			GameObject.Destroy(m_SearchLightObj);
			m_SearchLightObj = null;
		}
		if(m_LaserObj != null)
		{
			GameObject.Destroy(m_LaserObj);
			m_LaserObj = null;
		}
		if(m_EyeLightObj != null)
		{
			GameObject.Destroy(m_EyeLightObj);
			m_EyeLightObj = null;
		}

		//敵の移動世界座標のセットを止める
		m_Enemy.Move2D.m_UseTarget = false;

		// ちょっとだけ止まる
		float time = 1.0f;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection(0.0f , 0.0f);
			yield return 0;
		}
		m_Enemy.Move2D.SetDirection(0.0f , 0.0f);

		// 後始末
		m_Enemy.m_Eai = cChaseEnemy012.eEAI.EAI_KILL;
		yield return 0;
	}
	//--------
	//会頭近いによる停止
#if true
	System.Collections.IEnumerator CheckFreeze()
	{
		if(m_MakeMap.IsRaceStatClosing() == true)
		{
			if(m_SearchLightObj != null)
			{
				GameObject.Destroy(m_SearchLightObj);
				m_SearchLightObj = null;
			}
			if(m_LaserObj != null)
			{
				GameObject.Destroy(m_LaserObj);
				m_LaserObj = null;
			}
			if(m_EyeLightObj != null)
			{
				GameObject.Destroy(m_EyeLightObj);
				m_EyeLightObj = null;
			}
		}
		if(m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
		{
			while(m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
			{
				yield return 0;
			}
		}
		yield return 0;
	}
#endif
	//--------
	//壁攻撃開始から終わるまでの停止
#if true
	System.Collections.IEnumerator CheckWallAttack()
	{
		if(m_Enemy.m_WallAttacked == true)
		{
			while(m_Enemy.m_WallAttacked == true)
			{
				yield return 0;
			}
		}
		yield return 0;
	}
#endif
	//--------
	System.Collections.IEnumerator	ActionAttack1()
    {
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D(true);
		if(m_Enemy.CurrentHP == 0)
		{
			yield return StartCoroutine(ActionDead());
			yield break;
		}
		m_Enemy.SetFadeIn(true);
		yield return 0;

		//待機
		float yDeg = 0.0f;
		float time = ATK01_WAIT1;
		float x = m_X;
		float z = m_Z;
		float  curTime = 0.0f;
		GameObject seffObj = GameObject.Instantiate(m_InEffect00Org,gameObject.transform.position,gameObject.transform.rotation) as GameObject;
		seffObj.transform.parent = gameObject.transform;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;

			//targetの方向を見る
			Vector3 target = m_MakeMap.GetPlayer().transform.position;
			Vector3 localTarget = gameObject.transform.InverseTransformPoint(target);
			yDeg = Mathf.Atan2(-localTarget.z , localTarget.x) * 57.29578f - 90.0f;

			m_Enemy.GetControlObject().transform.localRotation = Quaternion.Euler(0.0f ,yDeg,0.0f);
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		float yDeg2 = (yDeg > 0.0f) ? (yDeg - 90.0f) : (yDeg + 90.0f);

		//targetの方向をむく
        cChaseInterpolate.Function EaseInOutQuad = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		time = ATK01_WAIT2;
		m_ControlTrans = m_Enemy.GetControlObject().transform;

		while(time > 0.0f)
		{
			time -= Time.deltaTime;

			float rate	= (ATK01_WAIT2 - time) / ATK01_WAIT2;
			float y     = EaseInOutQuad(yDeg,yDeg2 - yDeg,rate,1.0f);
			m_ControlTrans.localRotation = Quaternion.Euler(0.0f ,y ,0.0f);

			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		float wallAttackLimit = m_Enemy.m_WallAttackLimit;
		m_Enemy.m_WallAttackLimit = 0.0f;

		//探照灯
		Transform[] transes = m_ControlTrans.GetComponentsInChildren<Transform>();
		foreach(Transform t in transes)
		{
			if(t.name == "Hips")
			{
				m_HipTrans = t;
				break;	
			}	
		}
		if(m_HipTrans != null)
		{
			PlayAudio(SE_SEARCH_LOOP);
			m_SearchLightObj = GameObject.Instantiate(m_SearchLight_00_Org,m_ControlTrans.position,m_ControlTrans.rotation) as GameObject;
			m_SearchLightObj.transform.parent = m_ControlTrans;
			m_SearchLightObj.transform.localPosition = new Vector3(0.0f,m_HipTrans.position.y - m_ControlTrans.position.y,0.0f);
		}
		time = ATK01_SEARCH_TIME;
		bool lockOn = false;
		float rate2 = 0.0f;
		float y2old = yDeg2;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			rate2 += ATK01_SEARCH_SPD * Time.deltaTime;
			if(rate2 > 1.0f){rate2 = 1.0f;}
			float y     = EaseInOutQuad(yDeg2,(yDeg - yDeg2) * 2.0f,rate2,1.0f);
			m_Enemy.GetControlObject().transform.localRotation = Quaternion.Euler(0.0f ,y ,0.0f);

			//targetの方向を見る
			Vector3 target = m_MakeMap.GetPlayer().transform.position;
			Vector3 localTarget = gameObject.transform.InverseTransformPoint(target);
			float yDeg0 = Mathf.Atan2(-localTarget.z , localTarget.x) * 57.29578f - 90.0f;

			if((y2old < y && yDeg0 < y)  || 
				(y2old > y && yDeg0 > y))
			{
				//視線が会ったらlockonする
				PlayAudio(SE_FLASHEYE);
				m_EyeLightObj = GameObject.Instantiate(m_EyeLight_00_Org,m_ControlTrans.position,m_ControlTrans.rotation) as GameObject;
				m_EyeLightObj.transform.parent = m_ControlTrans;
				m_EyeLightObj.transform.localPosition = new Vector3(0.0f,m_HipTrans.position.y - m_ControlTrans.position.y,0.0f);
				lockOn = true;
				break;
			}
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
			y2old = y;
		}
		if(m_SearchLightObj != null)
		{
			StopAudio(SE_SEARCH_LOOP);
			Eff_EnemyEffFade[] fades = m_SearchLightObj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach(Eff_EnemyEffFade fade in fades)
			{
				fade.m_EffStop = true;
			}
		}

		//laser待機
		time = ATK01_WAIT2B;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		yDeg2 = (yDeg > 0.0f) ? (yDeg - ATK01_ROT_OFS) : (yDeg + ATK01_ROT_OFS);
		time = ATK01_WAIT2C;
		m_ControlTrans = m_Enemy.GetControlObject().transform;

		while(time > 0.0f)
		{
			time -= Time.deltaTime;

			float rate	= (ATK01_WAIT2C - time) / ATK01_WAIT2C;
			float y     = EaseInOutQuad(yDeg,yDeg2 - yDeg,rate,1.0f);
			m_ControlTrans.localRotation = Quaternion.Euler(0.0f ,y ,0.0f);

			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		//lazer発射モーションopen
		time = ATK01_WAIT4;
		m_Anim.SetBool(STATE_ATTACK1,true);
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		m_Anim.SetBool(STATE_ATTACK1,false);

		//laser発射開始
		if(m_HipTrans != null)
		{
			PlayAudio(SE_LASER_LOOP);
			m_LaserObj = GameObject.Instantiate(m_Laser_00_Org,m_ControlTrans.position,m_ControlTrans.rotation) as GameObject;
			m_LaserObj.transform.parent = m_ControlTrans;
			m_LaserObj.transform.localPosition = new Vector3(0.0f,m_HipTrans.position.y - m_ControlTrans.position.y,0.0f);
			cChaseAttackInfo cai = m_LaserObj.AddComponent<cChaseAttackInfo>();
			cai.m_Kind	= cChaseStageParam.eStageParamKind.ENEMY_012_ATTACK1;
			cai.m_SpeedDeceleration = ATK01_DECELERATION;
		}

		time = ATK01_LASER_TIME;
		float yAdd = ATK01_LASER_SPD * ((yDeg > 0.0f) ? ATK01_ROT_SPD : -ATK01_ROT_SPD);
		float yAng = yDeg2;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			yAng += yAdd * Time.deltaTime;
			m_ControlTrans.localRotation = Quaternion.Euler(0.0f ,yAng ,0.0f);
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		//laser終了
		m_Anim.SetTrigger(STATE_LOOP_OFF);

		if(m_SearchLightObj != null)
		{
			GameObject.Destroy(m_SearchLightObj);
			m_SearchLightObj = null;
		}
		if(m_EyeLightObj != null)
		{
			GameObject.Destroy(m_EyeLightObj);
			m_EyeLightObj = null;
		}

		if(m_LaserObj != null)
		{
			StopAudio(SE_LASER_LOOP);
			Eff_EnemyEffFade[] fades = m_LaserObj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach(Eff_EnemyEffFade fade in fades)
			{
				fade.m_EffStop = true;
			}
			Collider[] cols = m_LaserObj.GetComponentsInChildren<Collider>();
			foreach(Collider col in cols)
			{
				col.enabled = false;
			}
		}

		time = ATK01_WAIT5;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		m_Enemy.m_WallAttackLimit = wallAttackLimit;

		//laser向きを調整
		Vector3 rot = m_Enemy.GetControlObject().transform.localRotation.eulerAngles;
		time = ATK01_WAIT6;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			float ang = (yAng * time / ATK01_WAIT6);
			m_Enemy.GetControlObject().transform.localRotation = Quaternion.Euler(0.0f ,ang ,0.0f);

			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		//laser削除
		if(m_LaserObj != null)
		{
			GameObject.Destroy(m_LaserObj);
			m_LaserObj = null;
		}

		time = Mathf.Abs(m_Z - ATK01_POS_ZE) / ATK01_MOVE_SPD2;
		x = m_X;
		while(time > 0.0f && m_Enemy.CurrentHP > 0)
		{
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy(x ,ATK01_POS_ZE ,0.1f ,ATK01_MOVE_SPD2);

			yield return StartCoroutine(CheckFreeze());
		}
		if(m_Enemy.CurrentHP == 0)
		{
			yield return StartCoroutine(ActionDead());
		}

		//last
		m_Enemy.m_Eai = cChaseEnemy012.eEAI.EAI_KILL;
    }
		
	private Transform m_ControlTrans;
	private Transform m_HipTrans;
	private GameObject m_SearchLightObj;
	private GameObject m_EyeLightObj;
	private GameObject m_LaserObj;

	//--------
	private System.Collections.IEnumerator StartAction()
	{
		yield return 0;
		PlayAudio(SE_APPEAR);
		yield return new WaitForSeconds(0.2f);
		PlayAudio(SE_FLY_LOOP);
		if(m_Enemy != null)
		{
			m_Enemy.SetVisibleLockOn(true);
		}
	}

	void Start()
	{
		//初期化
		if(m_MakeMap != null)
		{
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

			switch(m_Enemy.m_Kind)
			{
				case cChaseItem.eItemKind.ENEMY_012_01:	StartCoroutine(ActionAttack1());		break;	//起動
			}
		}
		
		if(m_SeObjOrg != null)
		{
			GameObject seObj = GameObject.Instantiate(m_SeObjOrg,gameObject.transform.position,gameObject.transform.rotation) as GameObject;
			seObj.transform.parent = gameObject.transform;

			m_Anim = gameObject.GetComponentInChildren<Animator>();
			if(m_Anim != null)
			{
				cChaseAudioClip acli = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if(acli == null)
				{
					acli = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if(acli != null){acli.m_ReferAudioObj = seObj;}
				m_SeBody = m_Anim.gameObject;
			}
			StartCoroutine(StartAction());
		}
	}
	void Update()
	{
		//ステージの基準値
		if(m_MakeMap == null)
		{
			return;
		}

		//座標更新
		Vector3 OldPos = m_Enemy.Collision2D.transform.position;
		m_X = OldPos.x / m_ScaleX;
		m_Z = OldPos.y / m_ScaleZ;

		if(m_LaserObj != null)
		{
			m_LaserObj.transform.localPosition = new Vector3(0.0f,m_HipTrans.position.y - m_ControlTrans.position.y,0.0f);
		}
		if(m_SearchLightObj != null)
		{
			m_SearchLightObj.transform.localPosition = new Vector3(0.0f,m_HipTrans.position.y - m_ControlTrans.position.y,0.0f);
		}
		if(m_EyeLightObj != null)
		{
			m_EyeLightObj.transform.localPosition = new Vector3(0.0f,m_HipTrans.position.y - m_ControlTrans.position.y,0.0f);
		}
	}
	//--------
	public void PlayAudio(string str ,GameObject targetObj = null)
	{
		if(m_SeBody != null)
		{
			cChaseAudioClip acli = m_SeBody.GetComponent<cChaseAudioClip>();
			if(acli != null)
			{
				acli.PlayAudioTarget(str ,targetObj ,false);
			}
		}
	}
	public void StopAudio(string str)
	{
		if(m_SeBody != null)
		{
			cChaseAudioClip acli = m_SeBody.GetComponent<cChaseAudioClip>();
			acli.StopAudio(str);
		}
	}
	//--------
	private System.Collections.IEnumerator DamageAction()
	{
		yield return 0;
		StopAudio(SE_FLY_LOOP);

		m_Anim.SetBool(STATE_DAMAGE , true);
		yield return new WaitForSeconds(0.5f);
		PlayAudio(SE_FLY_LOOP);
	}
	//--------
	public void	Damage()
	{
		if(m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run") == true)
		{
			StartCoroutine(DamageAction());
		}
		else
		{
			PlayAudio(SE_CRY);
		}
	}
}
