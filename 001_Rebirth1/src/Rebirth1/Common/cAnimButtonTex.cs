/*
 * Picks one of three texture offsets for a button material and writes it to mainTextureOffset only
 * when the chosen index changes. Index 0 is normal, 1 is touched and 2 is disabled, and disabled
 * wins over touched. Start must run before Update, and it resets the cached index to -1 so the
 * first Update always applies an offset.
 */
using UnityEngine;
using System;

namespace Rebirth1.Common {
[Serializable]
public class cAnimButtonTex {
	private bool	m_texIsDisable;

	private Vector2[]	m_texOffset;
	private int			m_texIs;
	private Material	m_material;

	public void Start(Material mat, Vector2[] texOffset) {
		m_material = mat;
		m_texOffset = texOffset;

		m_texIs = -1;
	}

	public void Update(bool texIsTouch){
		int texIs = 0;

		if(m_texIsDisable) {
			texIs=2;
		} else if(texIsTouch) {
			texIs=1;
		}

		if(m_texIs != texIs) {
			setTex(texIs);
		}
	}

	private void setTex(int texIs) {
		m_texIs = texIs;
		// An index outside the offset array, or a null material, still updates m_texIs but leaves
		// the material untouched.
		if(0 <= texIs && texIs < m_texOffset.Length && null != m_material) {
			m_material.mainTextureOffset = m_texOffset[texIs];
		}
	}
	public int texIs{
		get{
			return m_texIs;
		}
	}
	public bool texIsDisable{
		get{
			return m_texIsDisable;
		}
		set{
			m_texIsDisable = value;
		}
	}
	public UnityEngine.Vector2[] texOffset{
		get{
			return m_texOffset;
		}
		set{
			m_texOffset = value;
		}
	}
}
}
