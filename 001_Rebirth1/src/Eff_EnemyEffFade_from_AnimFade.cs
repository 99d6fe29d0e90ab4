/*
 * Sets the "FadeOut" bool on m_AnimObj's Animator every frame once the sibling Eff_EnemyEffFade
 * has m_EffStop set; does nothing when that component or m_AnimObj is missing.
 */
using UnityEngine;
public class Eff_EnemyEffFade_from_AnimFade : MonoBehaviour
{
	public GameObject m_AnimObj;
	private Animator m_anim;
	private Eff_EnemyEffFade m_EffFade;
	private void Start()
	{
		if (!(base.gameObject.GetComponent<Eff_EnemyEffFade>() == null))
		{
			if (!(this.m_AnimObj == null))
			{
				this.m_anim = this.m_AnimObj.GetComponent<Animator>();
				this.m_EffFade = base.gameObject.GetComponent<Eff_EnemyEffFade>();
			}
		}
	}
	private void Update()
	{
		if (!(base.gameObject.GetComponent<Eff_EnemyEffFade>() == null))
		{
			if (!(this.m_AnimObj == null))
			{
				if (this.m_EffFade.m_EffStop)
				{
					this.m_anim.SetBool("FadeOut", true);
				}
			}
		}
	}
}
