using UnityEngine;

/// <summary>
/// 敵を倒す処理を行うコンポーネント。
/// Modelにアタッチ
/// </summary>
public class cEnemyBehaviour : MonoBehaviour
{
	private Animator m_Anim = null;
	private bool m_Dead = false;

	/// <summary>
	/// 死亡フラグを仕込む
	/// </summary>
	/// <param name="val"></param>
	public void SetDead( bool val )
	{
		m_Dead = val;
	}

	/// <summary>
	/// 死亡フラグを受け取る
	/// </summary>
	public bool GetDead()
	{
		return( m_Dead );
	}

	// Use this for initialization
	void Start ()
	{
		// Needs an Animator on the same object; without one Update fails.
		m_Anim = gameObject.GetComponent<Animator>();
		m_Dead = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The Death_Normal flag is written every frame, so clearing the dead flag also clears the
		// death animation.
		if( m_Dead )
		{
			m_Anim.SetBool( "Death_Normal", true );
		    return;
		}
		m_Anim.SetBool( "Death_Normal", false );
	}
}
