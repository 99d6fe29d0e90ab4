// The host's part of the engine: the scene table, the first scene, the server setting and the frame loop.
// Usage: Player [scene] [--server URL] [--data DIR] [--frames N]
// Standard input, run between frames: send <object>[#n] <method> [arg] | tap | key <KeyCode> | click <control text> | type <object> <child> <text> | dump <object> | wait <frames> | wait scene <name> | quit
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	// scene name -> the classes the host starts in it (00Entry also holds the resident objects the game's singletons live on);
	// "Class: field=value" also sets a value the scene held (keep-alive waits for login: no session before it);
	// "Object/Class" puts the class on the scene object of that name that the code finds by name
	public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]> {
		{ "00Entry", new[] { "gv", "DatabaseConnection", "Database", "UnityLibs.QueryStack", "PushNotification", "Rebirth1.Network.RegularHttpRequest: IgnoreScenes=[\"00Entry\",\"CCS_Title\"]", "mbGameManager", "mbEntryMain", "UI_Common", "NowLoading", "MessageBox", "SocialPlatforms", "Purchase" } }, // + the resident UI the scene held (nothing creates it; reached from 00Entry and the title on); the billing's listener, one for the run (the plug-in answers the object of that name, so a copy each menu visit would take its answers)
		{ "CCS_Title", new[] { "UI_Title: prefab=Prefabs/Scene/UI_Title", "UI_Title/GlobalFilter/GlobalFilter" } }, // the title also held the global filter (the mission loading screen hides it on the prologue), under its root: it goes with the title
		{ "CCS_Tutorial", new string[0] }, // resident list only; driver unknown
		{ "CCS_MainMenu", new[] { "UI_MainMenu", "UI_Tutorial", "UI_MainMenu/GlobalFilter/GlobalFilter",
			"UI_MainMenu/GlobalMenuController/GlobalMenuController: {\"button\":[\"Button_Home\",\"Button_Roulette\",\"Button_Custom\",\"Button_Mission\",\"Button_Talk\",\"Button_Shop\",\"Button_Friend\",\"Button_Others\"],\"buttonSprite\":[\"Sprite_Home\",\"Sprite_Roulette\",\"Sprite_Custom\",\"Sprite_Mission\",\"Sprite_Talk\",\"Sprite_Shop\",\"Sprite_Friend\",\"Sprite_Others\"],\"defaultSpriteName\":[\"menu_Home\",\"menu_Roulette\",\"menu_Custom\",\"menu_Mission\",\"menu_Talk\",\"menu_Shop\",\"menu_Friend\",\"menu_Others\"],\"currentSpriteName\":[\"menu_Home_on\",\"menu_Roulette_on\",\"menu_Custom_on\",\"menu_Mission_on\",\"menu_Talk_on\",\"menu_Shop_on\",\"menu_Friend_on\",\"menu_Others_on\"],\"specialSpriteName\":[\"menu_Home_special\",\"menu_Roulette_special\",\"menu_Custom_special\",\"menu_Mission_special\",\"menu_Talk_special\",\"menu_Shop_special\",\"menu_Friend_special\",\"menu_Others_special\"]}",
			"UI_MainMenu/CommonInformation/CommonInformation", "UI_MainMenu/UI_CommonMenu/UI_CommonMenu", "UI_MainMenu/UI_TopPlayerStatus/UI_TopPlayerStatus", "UI_MainMenu/LoginBonus/LoginBonus: prefab=Prefabs/Scene/LoginBonus", "UI_MainMenu/CampaignLoginBonus/CampaignLoginBonus", "UI_MainMenu/IconMessageBox/IconMessageBox: prefab=Prefabs/Scene/IconMessageBox", "UI_MainMenu/ShopMessageBox/ShopMessageBox: prefab=Prefabs/Scene/ShopMessageBox", "UI_MainMenu/FriendMessageBox/FriendMessageBox: prefab=Prefabs/Scene/FriendMessageBox", "UI_MainMenu/GasolineRecoveryItemSelect/GasolineRecoveryItemSelect: prefab=Prefabs/Scene/GasolineRecoveryItemSelect", "UI_MainMenu/MissionReward/MissionReward", "UI_MainMenu/RaidEventMessageBox/RaidEventMessageBox", "UI_MainMenu/UI_RaidClear/UI_RaidClear", "UI_MainMenu/RankingResult/RankingResult: prefab=Prefabs/Scene/RankingResult", "UI_MainMenu/EventAchieveReward/EventAchieveReward: prefab=Prefabs/Scene/EventAchieveReward", "UI_MainMenu/ChapterClear/ChapterClear", "UI_MainMenu/SpecialMissionNotification/SpecialMissionNotification", "UI_MainMenu/CustomEquipment/CustomEquipment: prefab=Prefabs/Scene/CustomEquipment", "UI_MainMenu/BgmController/BgmController", "UI_MainMenu/TutorialMenuController/TutorialMenuController: prefab=Prefabs/Scene/TutorialMenuController", "UI_MainMenu/TutorialMessageBox/TutorialMessageBox: prefab=Prefabs/Scene/TutorialMessageBox", "UI_MainMenu/mbCommonModel2/mbCommonModel2: prefab=Prefabs/Scene/mbCommonModel2", "UI_MainMenu/UI_SortFilterWindow/UI_SortFilterWindow: prefab=Prefabs/Scene/UI_SortFilterWindow", "UI_MainMenu/WebViewMenu/WebViewMenu", "UI_MainMenu/MenuController/MenuController: tag=MenuParent" } }, // the scene's objects sit under its root UI_MainMenu (the object the mission start hides behind its fade), so they go with the scene, but UI_Tutorial, a root of its own (found as /UI_Tutorial); MenuController's object is the menus' parent, started last: the windows it opens from its Start have started (and hidden themselves) before; the global menu's 8 buttons and their sprite names
		{ "Chase", new[] { "MapRoot/cChaseCamera", "MapRoot/cMakeMap", "MapRoot/cChaseDamage", "MapRoot/SE/cChaseAudioClip: m_AudioClip=[\"se_get_energy\",\"se_bike_boost\",\"se_fever_gear_get\",\"se_sword_swish01\",\"se_sword_swish02\",\"se_wall_atk_loop\",\"se_tunnel_loop\",\"se_barricade_break\",\"se_super_wallatk_loop\",\"se_dodge_sign\",\"se_nice_dodge\",\"se_into_limit_break\",\"se_sys_info\",\"se_sys_rare_pop\",\"se_sys_rare_drop\",\"se_sys_rare_store\",\"se_sys_debuff_icon\",\"se_sys_debuff_damage\",\"se_sys_debuff_damage_e\"]", "Dummy/UnityEngine.Animation", "Dummy/Camera/UnityEngine.Transform", "Dummy/Camera_00/UnityEngine.Transform", "Dummy/Camera_01/UnityEngine.Transform", "Collision2D/UnityEngine.Transform" } }, // cMakeMap finds its SE clips (one per eACID) under its object and the chase camera on its own object; the Dummy rail (clips, camera marks) and the 2D collision root by name; the damage overlay the bike and the chase timer find on the map root
		{ "Duel", new[] { "Rebirth1.Duel.mbDuelMode", "DuelAudio/Rebirth1.mbAudioStore", "DuelCamera/Rebirth1.Duel.mbDuelCamera", "DuelCamera/Rebirth1.Duel.mbQuickTimeEvent", "DuelCamera/Rebirth1.Duel.mbTerminateEffect", "MainCamera/UnityEngine.Camera", "MainCamera/UnityEngine.AudioListener", "MainCamera/UnityEngine.Animation",
			"SubCamera/UnityEngine.Camera", "SubCamera/UnityEngine.AudioListener", "SubCamera/UnityEngine.Animation",
			"duel_character_player/Rebirth1.Duel.mbDuelCharacterResource", "duel_character_enemy/Rebirth1.Duel.mbDuelCharacterResource", "duel_character_support/Rebirth1.Duel.mbDuelCharacterResource", "ResultReward/Rebirth1.Duel.mbMissionResult: prefab=Prefabs/Scene/ResultReward",
			"UI Root/UIRoot", "UI Root/NGUIUtilScalableUIRoot", "UI Root/Rebirth1.Duel.mbNguiObjects: m_Objects=[\"Menu_Shop_Jem\",\"UI_RaidRankingWindow\"]", "UI Root/Menu_Shop_Jem/UI_ShopJem", "UI Root/UI_RaidRankingWindow/UI_RaidRankingWindow" } }, // the NGUI root with the lose view's gem shop and the raid result's ranking window in its registry; + the objects the scene held, by name ("object/class"); the result view finds the reward window by name
		{ "Roulette", new[] { "RouletteAudio/Rebirth1.mbAudioStore", "Rebirth1.Duel.mbRouletteManager: prefab=Prefabs/Scene/Roulette" } }, // the manager's object holds the wheel's stage and the NGUI root; its sounds sit on their own object
		{ "ChargeRoulette", new[] { "RouletteAudio/Rebirth1.mbAudioStore: m_Clips=[\"se_sys_roulette_roll_loop\"]", "Rebirth1.Duel.mbRouletteManager: prefab=Prefabs/Scene/ChargeRoulette" } }, // the scene's copy had m_ChargeMode set (its prefab holds it); the Roulette scene's objects with the charge stage; the spin's loop sound (blank)
		{ "SimpleChat", new[] { "mbGameManager", "SimpleChat/Rebirth1.Skit.mbSkit", "SimpleChat/SkitAtlas/mbAtlas: m_info=[{\"name\":\"ic_skip\",\"width\":32,\"height\":32,\"texWid\":32,\"texHei\":32}]", "SimpleChat/SkitAudio/Rebirth1.mbAudioStore" } }, // the skit driver finds its atlas (the skip button's sprite, sized as the other atlases' blank sprites: a tap finds the button by its size) and sounds under its object; + the resident manager, as MissionSelect
		{ "MissionSelect", new[] { "mbGameManager", "cMissionSelect" } }, // + the resident manager (from the boot, or the scene's own copy when started here)
		{ "DebugSetting", new[] { "gv", "DatabaseConnection", "Database", "UnityLibs.QueryStack", "PushNotification", "Rebirth1.Network.RegularHttpRequest: IgnoreScenes=[\"00Entry\",\"CCS_Title\",\"DebugSetting\"]", "mbGameManager", "UI_Common", "NowLoading", "MessageBox", "SocialPlatforms", "Purchase", "mbDebugSettingMain" } }, // the scene held the resident manager (a second copy destroys itself; its CCS_Title button calls mbGameManager.Startup); + the residents of 00Entry, whose menu led here (the title it goes on to uses them; no keep-alive before the login)
		{ "Startup", new[] { "gv", "DatabaseConnection", "Database", "UnityLibs.QueryStack", "PushNotification", "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbStartupMain", "mbStartupMain/UnityEngine.GUIText" } }, // the older boot scene: it logs in and makes the character itself (its progress in its own GUIText), with the residents of 00Entry that a login needs; the older scenes hold the resident manager on the object "GameManager", its GUI3D camera found by name (GameManager/CameraGUI3D: the scroll lists' cameras copy it)
		{ "StartupTitle", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbStartupTitleMain" } },
		{ "HomeTop", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbHomeTopMain" } },
		{ "GachaTop", new[] { "mbGameManager", "mbGachaTopMain" } }, // nothing loads it now (GACHA goes to CrystalShop); + the resident manager, as MissionSelect
		{ "CrystalShop", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbDuelDebugAwake", "Rebirth1.Shop.mbCrystalShopTester" } }, // + the scene's setup when started by itself (mbDuelDebugAwake: the common texts and buttons, as the boot sets them up)
		{ "Custom", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "Rebirth1.Custom.mbCustomTop" } },
		{ "CustomWeapon", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbCustomRevolverTop" } },
		{ "EtcTop", new string[0] }, // no driver in the code
		{ "FriendTop", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbDuelDebugAwake", "mbFriendTopMain" } }, // + the scene's setup when started by itself, as CrystalShop
		{ "FriendList", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbFriendListMain" } },
		{ "FriendSearch", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbFriendSearchMain" } },
		{ "FriendAccept", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbFriendAcceptMain" } },
		{ "FriendRequest", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbFriendRequestMain" } },
		{ "FriendInvite", new[] { "GameManager/mbGameManager: m_cameraObj=\"CameraGUI3D\"", "mbFriendInviteMain" } },
		{ "LocalizeTest", new[] { "mbGameManager", "mbLocalizeCheck" } }, // it loads the localization itself, through the resident manager's download (cWWW)
		{ "SysTest", new[] { "mbSysTestMain" } },
		{ "CommonTest", new[] { "mbCommonTestMain" } },
		{ "ChaseTest", new[] { "mbChaseTestMain" } },
		{ "DuelTest", new[] { "mbDuelTestMain" } },
		{ "DuelEntrance", new[] { "mbGameManager", "UI_Common", "DuelDemoDebugger/Rebirth1.Duel.mbDuelDemoDebugger", "Rebirth1_Debug.mbDuelEntrance" } }, // + the debugger object it finds by name; the resident UI of 00Entry, whose menu led here (the duel's camera turns its listener off)
		{ "makoTest", new[] { "makoTest: texts=[\"Type\",\"Element\",\"Id\",\"ComposeRank\",\"ResultRank\",\"Support\"]", "makoTest/creater/MakoComposeDirectionCreater: {\"m_bikeDirections\":[\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\",\"Prefabs/Scene/MakoBikeDirection\"],\"m_weaponDirections\":[\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\",\"Prefabs/Scene/MakoWeaponDirection\"]}" } }, // the scene's six labels (setTexts writes 0..5); its creater object, the effect builder holding the bike and weapon effect prefabs (one an element)
		{ "Test_TouchEffect_30FPS", new[] { "FPS_Mode30", "Test_GuiButton", "Main Camera/UnityEngine.Camera", "Main Camera/Touch_Test: Eff_TouchEffect=\"Common/TouchEffect/Eff_TouchEffect\"" } }, // Touch_Test on the camera it places its effect with, the effect the common touch effect's (cTouchEffect's path; no art: blank)
		{ "Test_TouchEffect_60FPS", new[] { "FPS_Mode60", "Test_GuiButton", "Main Camera/UnityEngine.Camera", "Main Camera/Touch_Test: Eff_TouchEffect=\"Common/TouchEffect/Eff_TouchEffect\"" } },
		{ "Test_Home_Scene", new[] { "Test_GuiButton2", "Test_GuiButton2/button_menu_set_transform/UnityEngine.Animator", "Test_GuiButton2/button_bunner_set_transform/UnityEngine.Animator", "Test_GuiButton2/chara_icon_transform/UnityEngine.Animator", "Test_GuiButton2/header_line_transform/UnityEngine.Animator", "Test_GuiButton2/statas_transform/UnityEngine.Animator" } }, // by its Scene_Home_in/out buttons; + the five animated parts it finds by name
	};

	static int Main(string[] args)
	{
		string scene = "00Entry", server = "http://127.0.0.1:18080", data = null;
		int maxFrames = int.MaxValue;
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
			case "--server": server = args[++i]; break;
			case "--data": data = args[++i]; break;
			case "--frames": maxFrames = int.Parse(args[++i]); break;
			default: scene = args[i]; break;
			}
		}
		if (data != null) EngineHost.DataPath = data;
		GameConfig.Game_Server_Url = server;
		EngineHost.HostOverride = server;
		RegisterScenes();
		EngineHost.SceneChanged = name => Console.WriteLine("[scene] " + name);

		var input = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) input.Add(line);
			input.CompleteAdding();
		}) { IsBackground = true }.Start();

		EngineHost.LoadScene(scene);
		int frame = 0, waitFrames = 0;
		string waitScene = null, current = scene;
		EngineHost.SceneChanged += name => current = name;
		while (frame++ < maxFrames && !EngineHost.QuitRequested) {
			EngineHost.Step();
			Thread.Sleep(1);
			if (waitScene != null && current != waitScene) continue;
			waitScene = null;
			if (waitFrames > 0) { waitFrames--; continue; }
			if (input.IsCompleted && maxFrames == int.MaxValue) break;
			if (!input.TryTake(out string cmd)) continue;
			string[] w = cmd.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			// an object name with spaces goes in double quotes: send "EventBannerItem - 1" onClick_EventBannerItem, dump "BossGaugePanel(Clone)"
			if ((cmd.StartsWith("send \"") || cmd.StartsWith("dump \"")) && cmd.IndexOf('"', 6) > 0) w = new[] { cmd.Substring(0, 4), cmd.Substring(6, cmd.IndexOf('"', 6) - 6) }.Concat(cmd.Substring(cmd.IndexOf('"', 6) + 1).Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries)).ToArray();
			if (w.Length == 0) continue;
			switch (w[0]) {
			case "quit": return 0;
			case "wait":
				if (w.Length > 2 && w[1] == "scene") waitScene = w[2];
				else waitFrames = w.Length > 1 ? int.Parse(w[1]) : 1;
				break;
			case "send":
				var target = w.Length > 1 ? Nth(w[1], w.Length > 2 ? w[2] : null) : null;
				if (target == null) { Console.WriteLine("[player] no object " + (w.Length > 1 ? w[1] : "")); break; }
				if (w.Length > 3) target.SendMessage(w[2], w[3]); else target.SendMessage(w[2]);
				break;
			case "tap": if (w.Length > 2) EngineHost.Tap(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture)); else EngineHost.Tap(); break; // a tap on the screen, where no button takes it; tap X Y: at that screen point (the chase's buttons are found by position)
			case "click": EngineHost.Click(cmd.Trim().Substring(5).Trim()); break; // a click on the OnGUI button, toggle or grid cell showing this text
			case "key": if (w.Length > 1) EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break; // a key pressed for a frame
			case "type": // type <object> <child> <text>: what the keyboard leaves in an input field (or its label), or the item chosen in a pull-down, the rest of the line as typed
				var typed = System.Text.RegularExpressions.Regex.Match(cmd, @"^\s*type +(\S+) +(\S+) (.*)$");
				var field = typed.Success ? GameObject.Find(typed.Groups[1].Value)?.transform.Find(typed.Groups[2].Value) : null;
				if (field == null) { Console.WriteLine("[player] no field " + (w.Length > 2 ? w[1] + "/" + w[2] : "")); break; }
				if (field.GetComponent<UIInput>() != null) field.GetComponent<UIInput>().value = typed.Groups[3].Value; else if (field.GetComponent<UIPopupList>() != null) field.GetComponent<UIPopupList>().value = typed.Groups[3].Value; else field.GetComponent<UILabel>().text = typed.Groups[3].Value;
				break;
			case "dump":
				var root = w.Length > 1 ? EngineHost.Roots().OrderBy(r => !r.activeSelf).FirstOrDefault(r => r.name == w[1]) ?? GameObject.Find(w[1]) : null; // an active root first (a root the game hid stays, as UI_Tutorial of an earlier menu visit)
				if (root == null) Console.WriteLine("[player] no object " + (w.Length > 1 ? w[1] : ""));
				else Dump(root.transform, "");
				break;
			default: Console.WriteLine("[player] unknown command " + w[0]); break;
			}
		}
		return 0;
	}

	public static void RegisterScenes()
	{
		Assembly game = typeof(GameConfig).Assembly;
		foreach (var entry in Scenes) {
			Func<string, Type> cls = n => { string c = n.Split(':')[0].Substring(n.Split(':')[0].LastIndexOf('/') + 1); return game.GetType(c) ?? typeof(GameObject).Assembly.GetType(c) ?? typeof(UILabel).Assembly.GetType(c); }; // the game's, the engine's or NGUI's
			var found = entry.Value.Where(n => cls(n) != null).ToArray();
			EngineHost.RegisterScene(entry.Key, found.Select(cls).ToArray(), found.Select(n => n.Contains(':') ? n.Substring(n.IndexOf(':') + 1) : null).ToArray(),
				found.Select(n => n.Split(':')[0].Contains('/') ? n.Substring(0, n.Split(':')[0].LastIndexOf('/')) : null).ToArray());
		}
	}

	// The named object, or with #N the N-th (from 1) of the active objects of that name in the order dump prints them (a list's rows);
	// without #N, the first of them whose scripts take the handler (a tutorial's cover is named after the menu it covers).
	static GameObject Nth(string name, string handler)
	{
		int hash = name.LastIndexOf('#');
		bool nth = hash >= 0 && int.TryParse(name.Substring(hash + 1), out _);
		string bare = nth ? name.Substring(0, hash) : name;
		if (!nth && bare.Contains("/")) return GameObject.Find(name);
		var all = new List<GameObject>();
		Action<Transform> walk = null;
		walk = t => { if (!t.gameObject.activeSelf) return; if (t.name == bare) all.Add(t.gameObject); foreach (Transform c in t) walk(c); };
		foreach (var r in EngineHost.Roots()) walk(r.transform);
		if (nth) { int n = int.Parse(name.Substring(hash + 1)); return n >= 1 && n <= all.Count ? all[n - 1] : null; }
		return all.FirstOrDefault(g => handler != null && g.GetComponents<MonoBehaviour>().Any(m => m != null && m.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)) ?? GameObject.Find(name);
	}

	// The object's tree, with the text its labels show.
	static void Dump(Transform t, string indent)
	{
		var parts = new List<string>();
		foreach (var c in t.GetComponents<Component>()) {
			if (c == null || c is Transform) continue;
			var text = c.GetType().GetProperty("text", typeof(string));
			var mesh = c is MeshFilter f && f.sharedMesh != null ? Drawn(f.sharedMesh) ?? f.sharedMesh.name : null; // a 3D text's mesh is named after the characters it shows, or drawn by cCommonString
			parts.Add(text != null ? c.GetType().Name + " \"" + text.GetValue(c) + "\"" : mesh != null ? c.GetType().Name + " \"" + mesh + "\"" : c.GetType().Name);
		}
		string at = Seen(t.gameObject);
		Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + (at != null ? " @ " + at : "") + (t.GetComponent<UIButton>() is UIButton b && !b.isEnabled ? " (disabled)" : "") + ": " + string.Join(", ", parts));
		foreach (Transform child in t) Dump(child, indent + "  ");
	}

	// The text cCommonString drew into the mesh (changeObj keeps the mesh's name), read back through its glyph sheet: a glyph is two quads,
	// its shadow (192 texels lower on the sheet) then itself, in 32-texel cells of 16 a row from the space; null for a mesh not drawn so.
	public static string Drawn(Mesh mesh)
	{
		Vector2[] uv = mesh.uv;
		if (uv == null || uv.Length == 0 || uv.Length % 8 != 0) return null;
		var text = new System.Text.StringBuilder();
		for (int q = 0; q < uv.Length; q += 8) {
			int u = Mathf.RoundToInt(uv[q + 4].x * Rebirth1.Common.cCommonString.TEX_WID), v = Mathf.RoundToInt((1f - uv[q + 4].y) * Rebirth1.Common.cCommonString.TEX_HEI);
			if (uv[q].x != uv[q + 4].x || Mathf.RoundToInt((1f - uv[q].y) * Rebirth1.Common.cCommonString.TEX_HEI) != v + 192 || v % 32 != 0) return null;
			if (q > 0 && mesh.vertices[q + 6].x < mesh.vertices[q - 2].x) text.Append('\n'); // x back to the line's start
			text.Append((char)(' ' + v / 32 * 16 + u / 32));
		}
		return text.ToString();
	}

	// Where the topmost camera that sees the active object shows it (its collider's, else its renderer's centre): the point `tap X Y` takes.
	static string Seen(GameObject g)
	{
		Collider c = g.GetComponent<Collider>();
		Renderer r = g.GetComponent<Renderer>();
		if (c == null && r == null || !g.activeInHierarchy) return null;
		Vector3 p = c != null ? c.bounds.center : r.bounds.center;
		foreach (Camera cam in Camera.allCameras.Where(x => (x.cullingMask & 1 << g.layer) != 0).OrderByDescending(x => x.depth)) {
			Vector3 v = cam.WorldToViewportPoint(p);
			if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z >= cam.nearClipPlane && v.z <= cam.farClipPlane) { Vector3 s = cam.WorldToScreenPoint(p); return Mathf.RoundToInt(s.x) + " " + Mathf.RoundToInt(s.y); }
		}
		return null;
	}
}
