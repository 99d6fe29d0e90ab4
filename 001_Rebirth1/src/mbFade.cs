/*
 * Keeps one persistent instance that sets up cFadeScreen and forwards Unity's Update and OnGUI to
 * it; any later copy destroys its own GameObject in Awake.
 */
using UnityEngine;

using Rebirth1;
using Rebirth1.Sys;
using Rebirth1_Debug;

/// <summary>
/// なんらかのポップアップに拡張できる。
/// </summary>
public class mbFade : MonoBehaviour {
	//==================================
	// 
	//==================================
	
	cFadeScreen m_fade;
	
	static mbFade s_inst = null;
	
	void Awake() {
		if( s_inst != null ){
			// 2つできてしまったのを避ける（シングルトン）
			DestroyObject( this.gameObject );
			return;
		}
		s_inst = this;
		
		DontDestroyOnLoad( this.gameObject );

		cFadeScreen.Setup();
		m_fade = cFadeScreen.instance;
	}
	
	void Update() {
		m_fade.Update();
	}
	
	void OnGUI() {
		m_fade.OnGUI();
	}
}
