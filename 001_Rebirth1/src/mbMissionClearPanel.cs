/*
 * Plays the assigned clip once through cSe when the panel starts, if one is set.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbMissionClearPanel : MonoBehaviour
{
    public AudioClip m_clip;

	void Start()
	{
        if (m_clip != null)
        {
            cSe.PlayOneShot(m_clip);
        }
	}
}
