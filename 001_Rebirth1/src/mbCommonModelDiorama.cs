/*
 * Shows a character on a bike with a weapon in front of a dedicated camera. The three setters only
 * mark the model dirty, and Update rebuilds it through createObj. If any of the three ids is None,
 * createObj clears the model and starts a countdown that shows a loading plate. Otherwise it
 * builds the model through mbDuelCharacterResource, adds STAND clips, poses the root and camera,
 * and fades out any plate. Bike lights are hidden on a build and turned on again two Updates
 * later. LateUpdate keeps the camera aimed at the body core.
 */
using UnityEngine;
using System.Collections.Generic;

using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;
using Rebirth1_Debug;

public class mbCommonModelDiorama : mbCommonModelBase
{
	public float m_cameraSize = 0.18f;
	public Vector3 m_cameraTargetOffset = new Vector3(0, 0.09f, -0.13f);

	private const string ANIM_NAME = "STAND";
	[SerializeField] private AnimationClip[] m_bikeAnim;
	[SerializeField] private AnimationClip[] m_charaAnim;
	[SerializeField] private Cubemap m_cubemap;
	private eWeapon		m_weapon;
	private eCharaId	m_chara;
	private eBike		m_bike;
	private GameObject	m_cameraTarget;

	private float		w_cameraSize;
	private Vector3		w_rootAngles;
	private Vector3		w_rootPos;

	private bool		m_update;

	private GameObject[] m_bikeLight;
	/// <summary>
	/// Updates left before the bike lights turn on; 0 means nothing is pending.
	/// </summary>
	private int			m_bikeLightDelay = 0;

	[SerializeField] private GameObject	m_homeLoadingPrefab = null;
	private mbHomeLoadingPlate			m_homeLoadingScript = null;
	/// <summary>
	/// Seconds left before the loading plate appears; a negative value means no countdown is
	/// running.
	/// </summary>
	private float						m_showLoadingWaitTime_sec = -1f;
	public float						m_showLoadingWaitTimeMax_sec = 3.0f;

	void Awake()
	{
		m_weapon = eWeapon.None;
		m_chara = eCharaId.None;
		m_bike = eBike.None;
		m_cameraTarget = null;
		m_bikeLightDelay = 0;
		
		// The root pose saved here is the base that every rebuild offsets from.
		w_rootAngles = m_root.transform.eulerAngles;
		w_rootPos = m_root.transform.position;
		cMisc.SetEnableRenderer(m_touch, false);
		
		m_obj = null;
		m_layer = eLayer.mdl_player;
		_setVisible(false);
	}

	void Update()
	{
		if (m_bikeLightDelay > 0)
		{
			// With a delay of 2, the lights turn on during the second Update after the build.
			m_bikeLightDelay--;
			if (m_bikeLightDelay == 0)
			{
				enableBikeLight(m_bikeLight, true);
			}
		}
		
		// Deferring the build to Update means several setter calls in one frame cause only one
		// rebuild.
		if (m_update)
		{
			createObj();
		}

		//ロードまわり.
		if (m_showLoadingWaitTime_sec > 0.0f)
		{
			// With the default 3.0 s, the plate appears about 3 s after the ids became incomplete;
			// the -1 below makes this happen once.
			m_showLoadingWaitTime_sec -= Time.deltaTime;
			if (m_showLoadingWaitTime_sec <= 0.0f)
			{
				createHomeLoadingObj();
				m_showLoadingWaitTime_sec = -1f;
			}
		}

		updateTouch();
	}

	void LateUpdate( )
	{
		if (m_cameraTarget != null)
		{
			Transform t = m_cameraTarget.transform;
			Transform c = m_camera.transform;
			
			// 見るところ.
			Vector3 camLook = t.position + m_cameraTargetOffset;

			// カメラ設置場所.
			Vector3 camPos = camLook - (Vector3.right * 1) ;
			
			// カメラ位置設定.
			c.position = camPos;
			// The camera sits one unit toward -X from the look point, so it views the model along
			// +X.
			c.LookAt(camLook, Vector3.up) ;

		}
	}

	void createHomeLoadingObj()
	{
		// Only one plate exists at a time.
		if(m_homeLoadingScript != null)
			return;	//生成済み.

		if(m_homeLoadingPrefab == null)
			return;	//未設定.

		//カメラ設定.
		setupCamera();

		//生成.
		GameObject obj = Instantiate(m_homeLoadingPrefab) as GameObject;
		// SetObjPosition sets a fixed local pose, so the parent set here fixes where the plate
		// appears.
		obj.transform.parent = this.transform;
		m_homeLoadingScript = obj.GetComponent<mbHomeLoadingPlate>();
		m_homeLoadingScript.SetObjPosition();
		return;
	}

	protected override void createObj()
	{
		// The flag is cleared before the early returns, so an invisible model is not retried every
		// frame.
		m_update = false;
		if (m_weapon == eWeapon.None || m_chara == eCharaId.None || m_bike == eBike.None)
		{
			destroyObj();
			// A countdown already running is not restarted, so repeated calls do not delay the
			// plate.
			if(m_showLoadingWaitTime_sec < 0.0f )
			{
				m_showLoadingWaitTime_sec = m_showLoadingWaitTimeMax_sec;
			}
			return; 
		}
		if (!m_visible)
		{
			return;
		}

		destroyObj();
		initTouch();

		cDuelPrefabUnion	prefUnion = new cDuelPrefabUnion(m_chara, m_bike, m_weapon);

		mbDuelCharacterResource.ConstructData(m_root, eCommonObject.Player, prefUnion, null, null, false, true);

		mbDuelShadow shadow = m_root.GetComponentInChildren<mbDuelShadow>();
		shadow.isCommonModel = true;

		// リフレクションを設定.
		GameObject bike = cMisc.FindGameObjectIn(m_root, "bike");
		if (bike != null)
		{
			cMap.SetReflection(bike, m_cubemap, null);
		}

		// カメラターゲットを検索.
		m_cameraTarget = cMisc.FindGameObjectIn( m_root, "body_core") ;
		cDebug.Assert( m_cameraTarget!=null, "no cameraTarget" );

		// レイヤー設定.
		cMisc.SetLayerRecursively(m_root, m_layer);

		// アニメ名のキー登録
		int animIndex = 0;
		// Bike category 2 uses the second clip of both arrays and every other category uses the
		// first, so each array needs two entries.
		if (prefUnion.BikeCategory == 2)
		{
			animIndex = 1;
		}
			
			
		Animation[] anims = m_root.GetComponentsInChildren<Animation>();
		foreach (Animation anime in anims)
		{
			// Clips are matched by the Animation's object name; components with other names get no
			// STAND clip.
			switch (anime.name)
			{
			case "bike":
				anime.AddClip(m_bikeAnim[ animIndex ], ANIM_NAME);
				break;
			case "character":
				anime.AddClip(m_charaAnim[ animIndex ], ANIM_NAME);
				break;
			}
		}
		playAnim(ANIM_NAME);
			
		// カメラ設定.
		setupCamera();

		// 機体を回転.
		Vector3 angles = w_rootAngles;
		// Starts from the angles saved in Awake, so every rebuild gives the same 30 degree turn.
		m_root.transform.eulerAngles = angles + new Vector3(0, -30, 0);
			
		// 機体をY方向に5mm上げる.
		Vector3 pos = w_rootPos;
		// Also from the saved position, so every rebuild gives the same 5 mm rise.
		m_root.transform.position = pos + new Vector3(0, 0.005f, 0);
			
		// バイクのライトを消す.
		m_bikeLight = findBikeLight(m_root);
		enableBikeLight(m_bikeLight, false);
		// Two Updates pass before the lights turn on again.
		m_bikeLightDelay = 2;

		//ロードプレートを削除.
		if (m_homeLoadingScript != null)
		{
			// Fades the plate out and drops the reference; the plate's own Update destroys it when
			// the fade ends.
			m_homeLoadingScript.FadeOut();
			m_homeLoadingScript = null;
		}
		m_showLoadingWaitTime_sec = -1f;
	}

	private void setupCamera()
	{
		m_camera.orthographic = false;
		// The camera renders only the layer the model was set to.
		m_camera.cullingMask = 1 << m_layer;
		m_camera.fieldOfView = 22.2f;
	}

	protected override void destroyObj()
	{
		Transform tr = m_root.transform;

		for (int i = 0; i < tr.childCount; i++)
		{
			Transform child = tr.GetChild(i);
			UnityEngine.Object.Destroy(child.gameObject);
		}
		// Destroy only takes effect at the end of the frame, so detaching at once keeps the old
		// children out of searches on m_root in the same frame.
		tr.DetachChildren();
		m_cameraTarget = null;
		m_bikeLight = null;
	}

	private void playAnim(string name)
	{
		Animation[] anims = m_root.GetComponentsInChildren<Animation>();
		foreach (Animation anime in anims)
		{
			if (anime[name] != null)
			{
				anime.Play(name);
			}
		}
	}

	private GameObject[] findBikeLight(GameObject obj)
	{
		List<GameObject> list = new List<GameObject>();
		
		Transform[] trans = obj.GetComponentsInChildren<Transform>();
		foreach (Transform tr in trans)
		{
			// IndexOf == 0 is a prefix match, so any suffix after these names also counts.
			if (tr.name.IndexOf("eff_frontlight") == 0 || tr.name.IndexOf("eff_taillight") == 0)
			{
				list.Add(tr.gameObject);
			}
		}
		return list.ToArray();
	}

	private void enableBikeLight(GameObject[] lights, bool f)
	{
		if (lights == null){
			return;
		}

		foreach(GameObject obj in lights){
			enableBikeLight(obj, f);
		}
	}

	private void enableBikeLight(GameObject obj, bool f)
	{
		// The Unity object check also treats a destroyed object as missing.
		if (!obj){
			return;
		}
		
		Transform[] trans = obj.GetComponentsInChildren<Transform>();
		foreach(Transform tr in trans)
		{
			// Both renderers and particle emission are toggled on every transform under each
			// light.
			if (tr.renderer != null)
			{
				tr.renderer.enabled = f;
			}
			if (tr.particleSystem != null)
			{
				tr.particleSystem.enableEmission = f;
			}
		}
	}

//==============================================================
// IF
//--------------------------------------------------------------
	public void resetCameraTargetOffset()
	{
		// Same value as the field initialiser.
		m_cameraTargetOffset = new Vector3(0, 0.09f, -0.13f);
	}

	public void setChara(eCharaId id)
	{
		// Setting the same id does not mark the model dirty and causes no rebuild.
		if (m_chara != id)
		{
			m_chara = id;
			m_update = true;
		}
	}

	public void setWeapon(eWeapon id)
	{
		if (m_weapon != id)
		{
			m_weapon = id;
			m_update = true;
		}
	}

	public void setBike(eBike id)
	{
		if (m_bike != id)
		{
			m_bike = id;
			m_update = true;
		}
	}
}
