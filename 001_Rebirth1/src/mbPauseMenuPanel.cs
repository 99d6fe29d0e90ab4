/*
 * Replaces the pause menu's retire and config labels at startup with localized text objects.
 */
using UnityEngine;

using Rebirth1.Sys;

public class mbPauseMenuPanel : MonoBehaviour {

	public enum eSe
	{
		Pause = 0,
		General = 1,
		Back = 2,
		Yes = 3,
		No = 4,
	}

	public GameObject m_retireButton;
	public GameObject m_configButton;

	public GameObject m_main_retire_text;
	public GameObject m_main_config_text;

	public AudioClip[] m_Se;

	void Awake()
	{
		// A single generator at font size 24 builds both labels, so they share the same text
		// settings.
		cTextObj textGen = new cTextObj(new cTextObjParam(){fontSize=24});
		
		var retireText = textGen.GenerateObj( Localization.Get("TextPause_Main_RetireButton"), eOriginIs.CENTER );
		cMisc.ReplaceOld( ref m_main_retire_text, retireText );

		var configText = textGen.GenerateObj( Localization.Get("TextPause_Main_ConfigButton"), eOriginIs.CENTER );
		cMisc.ReplaceOld( ref m_main_config_text, configText );
	}
}
