/*
 * Animates a loading plate. Awake moves the shadow object next to the plate and enables the child
 * colour scripts. Start plays the show animation and begins a coroutine that runs the shadow
 * script for one frame before removing it. Update replays the show animation whenever it stops,
 * until FadeOut stops it, keeps the current colours, plays the fade and attaches cChaseAutoKill.
 * When the fade animation ends, Update destroys the plate and the shadow.
 */
using UnityEngine;
using System.Collections;

public class mbHomeLoadingPlate : MonoBehaviour
{
	public mbAnimMaterialColor	m_ColorScript;
	public GameObject			m_shadowObj;

	/// <summary>
	/// Set in the inspector; Update then calls FadeOut once and clears it.
	/// </summary>
	[SerializeField]
	private bool				m_StartFadeOut = false;
	private bool				m_startedFadeOut = false;
	[SerializeField]
	private	float				m_FadeOutKillTime_sec = 10.0f;

	private Transform		m_cameraTransform = null;
	
	void Awake()
	{

		//バイクの影の反映.
		m_shadowObj.transform.parent = this.transform.parent;

		//子も含めて取得して色指定を有効に.
		mbAnimMaterialColor[] childAnimComponent = this.gameObject.GetComponentsInChildren<mbAnimMaterialColor>(true);
		foreach(mbAnimMaterialColor script in childAnimComponent)
		{
			// m_ColorScript keeps its own enabled state.
			if(script != m_ColorScript)
			{
				script.enabled = true;
			}
		}
		mbAnimMaterialColor.ChangeToAnimMeshColor(this.gameObject);
	}

	void Start()
	{
		// Once fading has started, a restart does not bring back the show animation.
		if(m_startedFadeOut == false)
		{
			this.animation.Play("ShowHomeLoading");
		}

		StartCoroutine( disableShadowScriptDelay() );
	}

	//Loadingなのに再生中止しているものを、再生し直す用.
	public void ReStart()
	{
		// Each restart also starts another shadow coroutine through Start.
		Start();
	}
	
	void Update()
	{
		if(this.animation == null)
		{
			DestroyObject();
			return;
		}
		else if(!this.animation.isPlaying)
		{
			// A stopped animation after a fade means the fade finished; before a fade, the show
			// animation is looped.
			if(m_startedFadeOut == true)
			{
				DestroyObject();
				return;
			}
			else
			{
				ReStart();
			}
		}
		
		if(m_StartFadeOut)
		{
			FadeOut();
			m_StartFadeOut = false;
		}
	}

	public void FadeOut()
	{
		if(m_startedFadeOut == true)
		{
			return;
		}
		m_startedFadeOut = true;
		
		// Stopping first keeps the colours where the show animation left them before the colour
		// scripts are turned off.
		this.animation.Stop();

		
		//アニメーション終了状態保存.
		mbAnimMaterialColor[] childAnimComponent = this.gameObject.GetComponentsInChildren<mbAnimMaterialColor>();
		if(childAnimComponent == null)
		{
			return;
		}
		foreach(mbAnimMaterialColor script in childAnimComponent)
		{
			script.enabled = false;
		}

		m_ColorScript.ChangeToAnimMeshColor();
		
		this.animation.Play("FadeHomeLoading");
		this.gameObject.AddComponent<cChaseAutoKill>().m_KillTime = m_FadeOutKillTime_sec;

		if(m_shadowObj)
		{
			//フェードアウトを開始したら影の処理をやめる。
			GameObject.Destroy( m_shadowObj );
			m_shadowObj = null;
		}
	}
	
	public void DestroyObject()
	{
		if(m_shadowObj)
		{
			//影削除.
			GameObject.Destroy( m_shadowObj );
			m_shadowObj = null;
		}
		GameObject.Destroy( this.gameObject );
	}

	public	void		SetObjPosition()
	{
		// Fixed pose relative to the parent that mbCommonModelDiorama assigns.
		this.transform.localEulerAngles = new Vector3( 0.0f,120.0f,0 );
		this.transform.localScale       = new Vector3( 0.0005f,0.0005f,1.0f );
		this.transform.localPosition    = new Vector3( -1.15500f,0.15900f,0.59700f );
	}

	private IEnumerator disableShadowScriptDelay()
	{
		if(!m_shadowObj)
		{
			yield break;
		}
		
		mbDuelShadow script = m_shadowObj.GetComponent<mbDuelShadow>();
		if(script == null)
		{
			yield break;
		}
		
		script.enabled = true;
		
		// Waits exactly one frame so the shadow script gets a single update.
		int frame = 1;
		while( frame > 0)
		{
			frame--;
			yield return null;
		}
		
		if(script)
		{
			script.enabled = false;
			GameObject.Destroy( script );
			script = null;
		}
		
		if( ! m_shadowObj )
		{
			yield break;
		}
		
		foreach (Transform child in m_shadowObj.transform)
		{
			if (child.name == "shadow_00")
			{
				// Reading renderer.material makes a per-object material instance, so it is
				// destroyed along with the object.
				Destroy(child.gameObject.renderer.material);
				Destroy(child.gameObject);
				break;
			}
		}
		
		// Sets the parent again after the one-frame wait.
		m_shadowObj.transform.parent = this.transform.parent;
	}
	
}
