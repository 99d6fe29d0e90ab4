/*
 * Watches the player-experience part and the materia parts, and sets m_DoneAll once every non-null
 * part reports End. A touch instead tells every part to Skip and ends the panel at once.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

/// <summary>
/// リザルト画面の強化項目のコンポーネントの変更
/// </summary>
public class mbResultGrowth : MonoBehaviour
{
	public mbPanel3Parts[] m_Materias;
	public mbRankBarParts m_MateriaExp;
	public mbPanel2Parts  m_PlayerExp;
	public bool           m_DoneAll;
	public bool           m_Skipped;

	// Use this for initialization
	void Start()
	{
		m_DoneAll = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_DoneAll) {
			return;
		}
		
		// Only the first touch counts, and it marks the panel done at once without waiting for the
		// parts to report End.
		if (!m_Skipped && cInput.GetTouchUp()) {
			m_Skipped  = true;
			m_DoneAll  = true;
			if(m_PlayerExp!=null){
				m_PlayerExp.Skip = true;
			}
			if(m_Materias!=null){
				for(int i=0;i<m_Materias.Length;i++){
					if(m_Materias[i]!=null){
						m_Materias[i].Skip = true;
					}
				}
			}
			return;
		}
		
		bool done = true;
		if(m_PlayerExp!=null){
			done &= m_PlayerExp.End;
		}
		if(m_Materias!=null){
			for(int i=0;i<m_Materias.Length;i++){
				if(m_Materias[i]!=null){
					done &= m_Materias[i].End;
				}
			}
		}
		
		m_DoneAll = done;
		return;
	}
}
