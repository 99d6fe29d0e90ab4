/*
 * Only holds inspector references to a progress display and two audio clips.
 */
using UnityEngine;
using Rebirth1.Common;

public class mbSpeedProgressPanel : MonoBehaviour
{
	public mbProgressParts	m_progress;
	public AudioClip	m_PopupSe;
	public AudioClip	m_CountDownSe;
}
