/*
 * Plays ChainKillOpen once, then destroys its own GameObject as soon as nothing is playing or no
 * Animation is assigned. A cAnimMaterialColor, started and stopped with the component, receives
 * m_materialColor every LateUpdate.
 */
using UnityEngine;
using Rebirth1.Common;

[ExecuteInEditMode]
public class mbChainKillPanel : MonoBehaviour
{
	public Animation			m_anim;
	public Color				m_materialColor = Color.white;
	private cAnimMaterialColor	m_animMaterialColor;
	private GameObject			m_target;	// 対象

	public GameObject target
	{
		set{ m_target = value; }
	}

	void Awake()
	{
		m_animMaterialColor = new cAnimMaterialColor();
		m_target = null;

		return ;
	}

	void Start()
	{
		m_animMaterialColor.Start( this );
		if( m_anim != null ) m_anim.Play("ChainKillOpen");
	}

	void Update()
	{
		if( m_anim == null || m_anim.isPlaying == false )
		{
			GameObject.Destroy( this.gameObject );
		}
		return ;
	}

	void LateUpdate()
	{
		m_animMaterialColor.Update( ref m_materialColor );
	}

	void OnDestroy()
	{
		m_animMaterialColor.OnDestroy( this );
		m_animMaterialColor = null;
	}
}
