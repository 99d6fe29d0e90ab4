/*
 * Main menu lifecycle. Awake caps the frame rate at 60, allows in-game polling and clears the
 * mission reward flag. OnDestroy turns polling off again.
 */
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_MainMenu : MyMonoBehaviour {
	private void Awake()
	{
		UnityEngine.Application.targetFrameRate = 60;
		
		// ゲーム内ポーリングを許可
		UniqueComponent<RegularHttpRequest>.Instance.setResumeRequest( true );
		
		GameSetting.IsMissionRewardReception = false;
	}

	private void OnDestroy()
	{
		// ゲーム内ポーリングを禁止
		UniqueComponent<RegularHttpRequest>.Instance.setResumeRequest( false );
	}

	private void OnGUI() {
		if ( UnityEngine.GUI.Button( new UnityEngine.Rect( -100.0f, 0.0f, 1.0f, 1.0f ), string.Empty ) ) {
		}
	}
}
