using System;
using System.IO;
using System.Linq;
using Rebirth1_Debug;
using UnityEngine;
using Xunit;

// The debug and test scenes: debug settings (switches in PlayerPrefs, tapped through the screen's OnGUI controls), the duel entrance, each scene's start.
public class DebugTests
{
	// A new run; the CCS-menu switch has no initializer for Game.Reset to run again (an earlier test's title flow left it on), so it starts off here as in a new process (00Entry's start, whose menu leads to these scenes, also clears it).
	static void Reset(string serverUrl, string dataPath = null)
	{
		Game.Reset(serverUrl, dataPath);
		cDebugSetting.isCCSMenu = false;
	}

	// The debug settings scene reads its switches from PlayerPrefs; the server setting the player gave still holds.
	[Fact]
	public void DebugSettingReadsItsSwitchesAndKeepsTheServerSetting()
	{
		Reset("http://127.0.0.1:1");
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

	// A switch tapped on the screen ("Other" page, "FPS INDICATE") is kept: after a restart on the same data the screen shows it on, so a tap turns it off.
	[Fact]
	public void DebugSettingSwitchTappedIsKeptAcrossARestart()
	{
		string data = Path.Combine(Path.GetTempPath(), "rebirth1-tests-" + Guid.NewGuid().ToString("N"));
		for (int run = 0; run < 2; run++) {
			Reset("http://127.0.0.1:1", data);
			EngineHost.LoadScene("DebugSetting");
			Game.StepUntil(() => false, 10);
			EngineHost.Click("Other");
			Game.StepUntil(() => false, 2);
			EngineHost.Click("FPS INDICATE");
			Game.StepUntil(() => false, 2);
			Assert.Equal(run == 0, cDebugSetting.isFpsIndicate);
			Assert.Equal(run == 0 ? 1 : 0, PlayerPrefs.GetInt("key3"));
		}
	}

	// DebugSetting's "CCS_Title" goes on to the title as the boot does (with 00Entry's residents, the billing's listener among them): the home and the gem shop open and close with no exception.
	[Fact]
	public void DebugSettingTitleButtonLeadsToTheHomeAndTheGemShop()
	{
		using (var server = new GameServer()) {
			Reset(server.Url);
			string log = Game.Logged(() => {
				EngineHost.LoadScene("DebugSetting");
				Game.StepUntil(() => false, 10);
				EngineHost.Click("CCS_Title");
				Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_Title", 3000));
				Game.StepUntil(() => false, 60);
				Game.ToMainMenu();
				Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Shop");
				Seeded.Tap("Menu_Shop", "onClick_BuyJem");
				Seeded.Tap("CommonInformation", "onClickBack");
				Seeded.Tap("CommonInformation", "onClickBack");
			});
			Assert.Equal(MenuController.Menu_Home, MenuController.Instance.CurrentMenuName);
			Assert.False(log.Contains("Exception:"), log);
		}
	}

	// DuelEntrance: the player character (Cloud002) and the boss (a tank) picked on its lists, then "DuelTest開始", start the duel with them; its demo debugger plays the win.
	// Cloud002 has no demo parameters of its own: the engine answers null for them (absent from the folder that ships them), so the code falls back to Cloud001's.
	[Fact]
	public void DuelEntranceStartsADuelWithTheChosenCharacters()
	{
		using (var server = new GameServer()) {
			Reset(server.Url);
			var log = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(log);
			Rebirth1.Duel.cDuelSettingParam settings;
			Rebirth1.Duel.mbDuelDemoParameter playerParams;
			try {
				EngineHost.LoadScene("DuelEntrance");
				Game.StepUntil(() => false, 10);
				foreach (string text in new[] { "p001002:Cloud002", "ue003001000000000000:ジェネラルタンク", "DuelTest開始" }) {
					EngineHost.Click(text);
					Game.StepUntil(() => false, 2);
				}
				Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Duel", 3000), log.ToString());
				settings = Rebirth1.Duel.mbDuelMode.Settings;
				Game.StepUntil(() => false, 30);
				playerParams = GameObject.Find("PlayerDemoParam")?.GetComponent<Rebirth1.Duel.mbDuelDemoParameter>();
				EngineHost.Click("defeat"); // the demo debugger's button: the win result plays
				Game.StepUntil(() => false, 300);
			} finally { Console.SetOut(console); }
			Assert.Equal(Rebirth1.Duel.eDuelPlayer.p001002, settings.PlayerUnion.getPlayerID());
			Assert.Equal(Rebirth1.Duel.eDuelEnemyUnion.ue003001000000000000, settings.EnemyUnion.getEnemyUnion());
			Assert.NotNull(playerParams);
			Assert.Equal(2, PlayerPrefs.GetInt("DuelPlayerCharacter"));
			Assert.Equal(Rebirth1.Duel.eBattleResult.Win, Rebirth1.Duel.Common.Result);
			Assert.False(log.ToString().Contains("Exception:"), log.ToString());
		}
	}

	// Each debug, test and older scene, started as the player starts it, runs its frames without an exception in the log (and after a click on one of its OnGUI buttons, where given;
	// the older title's tap goes on to HomeTop, whose status panel shows the older scenes' user, cUserData: its gil, level, gems (999 at most), stamina and name).
	[Theory]
	[InlineData("DebugSetting", "StreamingAsset")]
	[InlineData("DuelEntrance")]
	[InlineData("LocalizeTest")]
	[InlineData("SysTest")]
	[InlineData("CommonTest")]
	[InlineData("ChaseTest")]
	[InlineData("DuelTest")]
	[InlineData("makoTest", "start")]
	[InlineData("Test_Home_Scene", "Scene_Home_in")]
	[InlineData("Test_TouchEffect_30FPS", "New Home SCene")]
	[InlineData("GachaTop")]
	[InlineData("Startup")]
	[InlineData("StartupTitle", "tap")]
	[InlineData("HomeTop", "00entry")]
	[InlineData("CrystalShop")]
	[InlineData("Custom")]
	[InlineData("CustomWeapon", "戻る")]
	[InlineData("FriendTop")]
	[InlineData("FriendList")]
	[InlineData("FriendSearch")]
	[InlineData("FriendAccept")]
	[InlineData("FriendRequest")]
	[InlineData("FriendInvite")]
	[InlineData("SimpleChat")]
	[InlineData("MissionSelect")]
	[InlineData("mbViewerMain")]
	[InlineData("mbGuiTextureText")]
	[InlineData("Rebirth1_Debug.mbWWWResourcesTest")]
	[InlineData("cChaseDebugGUI")]
	public void SceneRunsItsFrames(string scene, string click = null)
	{
		using (var server = new GameServer()) {
			Reset(server.Url);
			string log = Game.Logged(() => {
				if (Program.Scenes.ContainsKey(scene)) EngineHost.LoadScene(scene); else Game.Scene(typeof(GameConfig).Assembly.GetType(scene));
				Game.StepUntil(() => false, 60);
				if (click == "tap") EngineHost.Tap(); else if (click != null) EngineHost.Click(click);
				Game.StepUntil(() => false, 60);
			});
			Assert.False(log.Contains("Exception:"), log);
			if (click != "tap") return;
			Assert.Equal("HomeTop", Application.loadedLevelName);
			var user = Rebirth1.GM.cUserData.instance;
			mbUserStatus shown = UnityEngine.Object.FindObjectOfType<mbUserStatus>();
			Assert.Equal(new[] { user.gil + "", user.level + "", System.Math.Min(user.crystal, 999) + "", user.stamina + "", user.name },
				new[] { shown.m_gil, shown.m_level, shown.m_crystal, shown.m_stamina }.Select(o => Program.Drawn(o.GetComponent<MeshFilter>().sharedMesh)).Append(shown.m_name.GetComponent<MeshFilter>().sharedMesh.name));	// the name: a cTextObj mesh, named after its text
			EngineHost.Click("00entry");	// HomeTop's button back, which puts its common screen away (as the HomeTop case leaves it)
			Game.StepUntil(() => false, 60);
		}
	}

	// The touch test, started by its name: a tap is the device's Fire1 press, and makes the touch effect where it lands.
	[Fact]
	public void ATapInTheTouchTestMakesItsEffect()
	{
		Reset("http://127.0.0.1:1");
		string log = Game.Logged(() => {
			EngineHost.LoadScene("Test_TouchEffect_60FPS");
			Game.StepUntil(() => false, 10);
			EngineHost.Tap(568, 320);
			Game.StepUntil(() => false, 2);
		});
		Assert.False(log.Contains("Exception:"), log);
		Assert.NotNull(GameObject.Find("Eff_TouchEffect(Clone)"));
	}

	// The model viewer (its scene's name is nowhere in the code): with the resident manager and its 33 prefabs (blank art), it shows one and changes it on a rank button.
	[Fact]
	public void ViewerTargetManagerShowsAndChangesItsModel()
	{
		Reset("http://127.0.0.1:1");
		string log = Game.Logged(() => {
			string prefabs = "m_Prefabs=[" + string.Join(",", Enumerable.Range(0, 33).Select(i => "\"model" + i + "\"")) + "]";
			EngineHost.RegisterScene("Viewer", new[] { typeof(mbGameManager), typeof(Rebirth1.GM.mbViewerTargetManager) }, new[] { null, prefabs });
			EngineHost.LoadScene("Viewer");
			Game.StepUntil(() => false, 10);
			EngineHost.Click("Rare");
			Game.StepUntil(() => false, 10);
		});
		Assert.False(log.Contains("Exception:"), log);
		Assert.NotNull(GameObject.Find("model2(Clone)"));
	}
}
