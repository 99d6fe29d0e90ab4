using Rebirth1_Debug;
using UnityEngine;
using Xunit;

// The debug settings scene reads its switches from PlayerPrefs; the server setting the player gave still holds.
public class DebugTests
{
	[Fact]
	public void DebugSettingReadsItsSwitchesAndKeepsTheServerSetting()
	{
		Game.Reset("http://127.0.0.1:1");
		PlayerPrefs.SetInt("key3", 1);
		PlayerPrefs.SetInt("key16", (int)eServerIs.SDEV2);
		PlayerPrefs.SetInt("key9", (int)eAssetBundleFrom.INCLUSION);
		string scene = null;
		EngineHost.SceneChanged = name => scene = name;
		EngineHost.LoadScene("DebugSetting");
		Game.StepUntil(() => false, 60);
		Assert.Equal("DebugSetting", scene);
		Assert.True(cDebugSetting.isFpsIndicate);
		Assert.Equal(eServerIs.SDEV2, cDebugSetting.serverIs);
		Assert.Equal(eAssetBundleFrom.INCLUSION, cDebugSetting.assetBundleFrom);
		Assert.Equal("http://127.0.0.1:1", GameConfig.Game_Server_Url);
	}
}
