/*
 * Holds the duel scene's shared state in static fields, plus screen-size math, click and touch
 * polling and a depth-first child search. initializeScene finds the camera, audio, UI and road
 * objects by name, instantiates the map prefab chosen by mbDuelMode.Settings and prepares the
 * player, support and enemy characters; the other members then read these fields. Update must run
 * each frame so that anywhereClickDown(out) can return a latched press. releaseAll only drops
 * references and finalizes the adapter, while destroyAll also destroys the objects the scene owns,
 * except the camera.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.Map;
using Rebirth1.GM;
using Rebirth1.Network;
using Rebirth1.Common;

namespace Rebirth1.Duel
{
    //共通定義
    public abstract class Common
    {
        //定数
        //いわゆる「解像度」
        public const int ScreenWidth    = 853;                          //領域の横幅
        public const int ScreenHeight   = 640;                          //領域の高さ
        /// <summary>
        /// Integer division truncates: 853 / 2 gives 426, and 640 / 2 gives 320.
        /// </summary>
        public const int ScreenCenterX  = ScreenWidth  / 2;             //画面横の中央
        public const int ScreenCenterY  = ScreenHeight / 2;             //画面縦の中央

        public const float DebugWait    = 5.0f;                         //開発用演出を発動しないで待機する秒数

        //共通処理
        public static int centeringX(int width)
        {
            // Left offset that centers an item of the given width, using integer division; for a
            // width of 200, (853 - 200) / 2 = 326. Widths above 853 give a negative offset, and
            // centeringY works the same way with 640.
            return ((ScreenWidth  - width ) / 2);
        }

        public static int centeringY(int height)
        {
            return ((ScreenHeight - height) / 2);
        }

      
        /// <summary>
        /// Latch set by Update when a press begins and cleared when anywhereClickDown(out) reads it
        /// or clearClickDown is called, so a press stays available until it is read once.
        /// </summary>
        private static bool s_clickDown = false;

        //画面のどこかがクリックされたかを調べる
        public static bool anywhereClick()
        {
            // Reports a release, not a press: on iPhone a single finger whose touch just ended,
            // elsewhere the left mouse button going up this frame.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // With two or more fingers on the screen no release is reported, even if one of
                // them lifts.
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Ended)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(0))
                {
                    return true;
                }
            }

            return false;
        }


        //画面のどこかがクリックされたかを調べる
        public static bool anywhereClickDown()
        {
            Vector2 pos;
            // Reads the live input through _anywhereClickDown and leaves the latch kept by Update
            // untouched.
            return _anywhereClickDown(out pos);
        }


        //画面のどこかがクリックされたかを調べる
        public static void Update()
        {
            Vector2 pos;
            // Only a new press overwrites the latch; a frame without a press keeps an earlier
            // unread press and its position.
            if (_anywhereClickDown(out pos))
            {
                s_clickDown = true;
                s_clickDownPos = pos;
            }
        }


        //ＱＴＥ演出中は画面のクリック状態をリセットしてしまう問題に対応するためのＡＰＩ
        public static void clearClickDown()
        {
            s_clickDown = false;
        }


        private static Vector2 s_clickDownPos;

        //画面のどこかがクリックされたかを調べる
        public static bool anywhereClickDown(out Vector2 pos)
        {
            // Returns the latched state and position and clears the flag, so a second call before
            // the next press returns false while pos still holds the last position.
            bool ret = s_clickDown;
            pos = s_clickDownPos;
            s_clickDown = false;
            return ret;
        }

        //画面のどこかがクリックされたかを調べる
        public static bool _anywhereClickDown(out Vector2 pos)
        {
            pos = Vector2.zero;
            // pos stays Vector2.zero whenever false is returned.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount >= 1)
                {
                    bool is_down = false;
                    // Every touch is scanned, so when several fingers begin in the same frame pos
                    // ends as the one with the highest index.
                    for (int i = 0; i < Input.touchCount; ++i)
                    {
                        Touch touch = Input.GetTouch(i);
                        if (touch.phase == TouchPhase.Began)
                        {
                            pos = touch.position;
                            is_down = true;
                        }
                    }

                    return is_down;
                }
            }
            else
            {
                // Only the left mouse button counts; Input.mousePosition is in screen pixels.
                if (Input.GetMouseButtonDown(0))
                {
                    pos = Input.mousePosition;
                    return true;
                }
            }

            return false;
        }


        //子孫の中から名前の一致するオブジェクトを探す
        public static GameObject FindOffspring(GameObject parent, string name)
        {
            // A null parent yields null; the parent itself is never compared, only its
            // descendants.
            if (parent == null)
            {
                return null;
            }

            // Depth-first pre-order: each child is compared, then its whole subtree is searched
            // before the next sibling, so the first match in that order wins when names repeat.
            for (int i = 0; i < parent.transform.childCount; ++i)
            {
                Transform child = parent.transform.GetChild(i);
                if (child.gameObject.name == name)
                {
                    return child.gameObject;
                }

                GameObject found = FindOffspring(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }


        //シーン周りの管理

        private static bool s_Initialized = false;

        //Demo共通
        public static cBattler Player;
        public static cBattler Enemy;
        public static cBattler Support;

        public static mbDuelDemoDebugger         Debugger;
        public static mbDuelEffectManager        EffectManager;
        public static cChaseDuelCalcAdapter      Adapter;
        public static mbDuelCamera               DuelCamera;
        public static mbDuelDemoParameter        DemoParamPlayer = null;
        public static mbDuelDemoParameter        DemoParamEnemy = null;
        public static mbDuelDemoParameter        DemoParamSupport = null;
        public static mbQuickTimeEvent           QuickTimeEvent;
        public static mbTerminateEffect          TerminateEffect;
        public static mbNguiObjects              NguiObjects;
        public static mbAudioStore               AudioStore;

        public static eBattleResult              Result;
        public static cCalcData                  CalcData;

        public static mbDuelRoadCreator RoadCreator;
        public static GameObject MainRoad;
        public static GameObject FinishRoad;



        //初期化（ホントは共通部分は別の場所に保管する方が良いのかもだけれど…）
        public static void initialize()
        {
            // Only sets the guard flag; a later call does nothing until releaseAll or destroyAll
            // resets it.
            if (s_Initialized)
            {
                return;
            }

            s_Initialized = true;
        }


        public static mbDuelCelestialSphere     CelestialSphere;



        //デュエルシーンの初期化
        public static void initializeScene()
        {
            // Each call builds new battlers and a new adapter, replacing whatever the static
            // fields held before.
            cQteBarrier.IsBarrierOn = false;
            Player = new cBattler();
            Enemy = new cBattler();
            Support = new cBattler();

            Adapter = new cChaseDuelCalcAdapter();

            GameObject ui_gameobject = GameObject.Find("UI Root");
            if (ui_gameobject != null)
            {
                // UI Root is optional and NguiObjects keeps its previous value when it is absent;
                // DuelAudio and DuelCamera below are used without a null check, so the scene must
                // contain them.
                NguiObjects = ui_gameobject.GetComponent<mbNguiObjects>();
            }

            GameObject store_gameobject = GameObject.Find("DuelAudio");
            AudioStore = store_gameobject.GetComponent<mbAudioStore>();

            GameObject camera_gameobject= GameObject.Find("DuelCamera");
            DuelCamera = camera_gameobject.GetComponent<mbDuelCamera>();
            // The camera object also carries the quick-time-event and terminate-effect components,
            // so all three come from that one object.
            QuickTimeEvent = camera_gameobject.GetComponent<mbQuickTimeEvent>();
            TerminateEffect = camera_gameobject.GetComponent<mbTerminateEffect>();

            eMap map = mbDuelMode.Settings.MapID;
            int location = cMapDB.getLocation(map);
            int condition = cMapDB.getCondition(map);
            // Location and condition are zero-padded to three digits, so location 5 and condition
            // 12 give .../BG/m005/012/DuelMap.prefab.
            GameObject map_object = cResources.Load("Assets/ABResources/Chase/MapParts/BG/m" + location.ToString("d3") + "/" + condition.ToString("d3") + "/DuelMap.prefab") as GameObject;
            if (map_object != null)
            {
                GameObject object_game = GameObject.Instantiate(map_object) as GameObject;
                // The skybox is searched among the new instance's descendants and receives the
                // celestial-sphere component; the skybox's parent later serves as DuelMap and is
                // what destroyAll removes.
                GameObject skybox = FindOffspring(object_game, "skybox");
                CelestialSphere = skybox.AddComponent<mbDuelCelestialSphere>();
            }
            else
            {
                Logger.error("Map." + map + " is not found.");
                // Without a prefab an empty object named map_dummy carries the component instead,
                // so CelestialSphere is set either way and DuelMap returns null because that
                // object has no parent.
                GameObject dummy = new GameObject("map_dummy");
                CelestialSphere = dummy.AddComponent<mbDuelCelestialSphere>();
            }

            //Road
            GameObject road_gameobject = GameObject.Find("Road");
            if (road_gameobject != null)
            {
                RoadCreator = road_gameobject.GetComponent<mbDuelRoadCreator>();
            }
            else
            {
                RoadCreator = null;
            }

            // If the Road object or its component is missing, a road creator is added to the
            // celestial-sphere object, so create below always has a target.
            if (RoadCreator == null)
            {
                Logger.error("Road is not found.");
                RoadCreator = CelestialSphere.gameObject.AddComponent<mbDuelRoadCreator>();
            }
            // create runs before the two getters so that the main and finish road objects exist to
            // be read.
            RoadCreator.create();
            MainRoad = RoadCreator.getMainRoadObject();
            FinishRoad = RoadCreator.getFinishRoadObject();
            
            //-------------------
            //デュエルキャラクター

            //キャラクターの種類でキャラクターの見た目を変更する準備
            cDuelPrefabUnion player_union = new cDuelPrefabUnion(mbDuelMode.Settings.PlayerUnion);
            cDuelPrefabUnion enemy_union = new cDuelPrefabUnion(mbDuelMode.Settings.EnemyUnion);
            cDuelPrefabUnion support_union = new cDuelPrefabUnion(mbDuelMode.Settings.SupportUnion);

            GameObject player_gameobject;
            GameObject support_gameobject;
            GameObject enemy_gameobject;

            {
                // Only Player and Enemy receive battle parameters and a slot count; Support keeps
                // the defaults of a new cBattler, a null BattleParam and a slot count of 1.
                Player.BattleParam = cBattleParam.instance.player;
                Player.setSlotRealNumber(cBattleParam.instance.player.slot);

                player_gameobject = GameObject.Find("duel_character_player");
                mbDuelCharacterResource player_resource = player_gameobject.GetComponent<mbDuelCharacterResource>();

                // Each character resource is told its own category and given all three unions,
                // skipping any that isValid rejects, before initialize runs on it.
                player_resource.Category = eCommonObject.Player;
                if (player_union != null && player_union.isValid())
                {
                    player_resource.PlayerUnion = player_union;
                }
                if (enemy_union != null && enemy_union.isValid())
                {
                    player_resource.EnemyUnion = enemy_union;
                }
                if (support_union != null && support_union.isValid())
                {
                    player_resource.SupportUnion = support_union;
                }
                // setGameObject follows initialize, and it caches whatever mbDuelOptionData the
                // object's children hold at that moment.
                player_resource.initialize();
                Player.setGameObject(player_gameobject);

                support_gameobject = GameObject.Find("duel_character_support");
                mbDuelCharacterResource support_resource = support_gameobject.GetComponent<mbDuelCharacterResource>();
                support_resource.Category = eCommonObject.Support;
                if (support_union != null && support_union.isValid())
                {
                    support_resource.SupportUnion = support_union;
                }
                if (enemy_union != null && enemy_union.isValid())
                {
                    support_resource.EnemyUnion = enemy_union;
                }
                if (player_union != null && player_union.isValid())
                {
                    support_resource.PlayerUnion = player_union;
                }
                support_resource.initialize();
                Support.setGameObject(support_gameobject);

                Enemy.BattleParam = cBattleParam.instance.enemy;
                Enemy.setSlotRealNumber(cBattleParam.instance.enemy.slot);

                enemy_gameobject = GameObject.Find("duel_character_enemy");
                mbDuelCharacterResource enemy_resource = enemy_gameobject.GetComponent<mbDuelCharacterResource>();

                enemy_resource.Category = eCommonObject.Enemy;
                if (enemy_union != null && enemy_union.isValid())
                {
                    enemy_resource.EnemyUnion = enemy_union;
                }
                if (player_union != null && player_union.isValid())
                {
                    enemy_resource.PlayerUnion = player_union;
                }
                if (support_union != null && support_union.isValid())
                {
                    enemy_resource.SupportUnion = support_union;
                }
                enemy_resource.initialize();
                Enemy.setGameObject(enemy_gameobject);

                // The effect manager and the battlers' unions are read back from the initialized
                // resources rather than from the local unions, so these lines must stay after all
                // three initialize calls.
                EffectManager = cDuelResourceModule.createEffectManager(player_resource.PlayerUnion, enemy_resource.EnemyUnion);
                Player.setUnion(player_resource.PlayerUnion);
                Enemy.setUnion(enemy_resource.EnemyUnion);
                Support.setUnion(support_resource.SupportUnion);

                //
                //ライティングオブジェクトをアタッチ
                //

                //キャラに対する太陽ライト
                if (player_gameobject != null)
                {
                    // Each character gets its own light component, set to the current map and to
                    // that character's layer.
                    mbDuelCharacterLight light = player_gameobject.AddComponent<mbDuelCharacterLight>();
                    light.changeMap(mbDuelMode.Settings.MapID);
                    light.setLayer(eLayer.mdl_player);
                }

                if (enemy_gameobject != null)
                {
                    mbDuelCharacterLight light = enemy_gameobject.AddComponent<mbDuelCharacterLight>();
                    light.changeMap(mbDuelMode.Settings.MapID);
                    light.setLayer(eLayer.mdl_enemy);
                }



                if (support_gameobject != null)
                {
                    mbDuelCharacterLight light = support_gameobject.AddComponent<mbDuelCharacterLight>();
                    light.changeMap(mbDuelMode.Settings.MapID);
                    light.setLayer(eLayer.mdl_support);
                }
            }

            // Result and CalcData are reset for the new duel; QuickTimeEvent.initialize runs last,
            // once battlers, camera and effect manager are in place.
            Result = eBattleResult.None;
            CalcData = new cCalcData();

            QuickTimeEvent.initialize();
        }


        public static void reloadEnemy()
        {
            // Unity performs Destroy at the end of the frame, so the old object still exists
            // beside the new one of the same name until then.
            GameObject old_gameobject = Enemy.getGameObject();
            GameObject.Destroy(old_gameobject);
            GameObject game_object = new GameObject("duel_character_enemy");
            mbDuelCharacterResource resource = game_object.AddComponent<mbDuelCharacterResource>();
            eDuelEnemyUnion enemy_type = Common.eDuelBoss2eDuelEnemyUnion(cBattleParam.GetDuelBoss());

            cDuelPrefabUnion enemy_union = new cDuelPrefabUnion(enemy_type);
            resource.EnemyUnion = enemy_union;
            // Only the enemy union and a fixed player union are set; the new enemy gets no light
            // component and keeps its previous BattleParam and slot count.
            resource.PlayerUnion = new cDuelPrefabUnion(eDuelUnionType.Player, 1, 1, 1, 1, 1, 1);
            resource.initialize();
            // setGameObject also refreshes the cached option data for the new object.
            Enemy.setGameObject(game_object);
            Enemy.setUnion(resource.EnemyUnion);
        }


        public static eDuelEnemyUnion eDuelBoss2eDuelEnemyUnion(eDuelBoss boss)
        {
            eDuelEnemyUnion enemy_union = cDuelBossDB.getEnemyUnion(boss);

            return enemy_union;
        }


        public static GameObject getCommonObject(eCommonObject id)
        {
            switch (id)
            {
                // Camera, Player and Enemy are the only ids handled; any other id, Support
                // included, returns null.
                case eCommonObject.Camera: return DuelCamera.gameObject;
                case eCommonObject.Player: return Player.getGameObject();
                case eCommonObject.Enemy: return Enemy.getGameObject();
            }

            return null;
        }

        //デモGUI制御チェック
        public static bool isGuiDeterrence()
        {
            // With the game manager's GUI switched off the demo GUI is always suppressed;
            // otherwise the debugger's flag decides, and without a debugger nothing is suppressed.
            if(!mbGameManager.instance.isGuiOn())
            {
                return true;
            }

            //デバッグ無し
            if (Debugger == null)
            {
                return false;
            }

            return Debugger.GUI_Deterrence;
        }



        //シーンの破棄
        public static void releaseAll()
        {
            // Drops every reference without destroying any object; only the adapter is shut down,
            // through Finalize.
            Debugger = null;
            CalcData = null;
            CelestialSphere = null;
            DemoParamEnemy = null;
            DemoParamPlayer = null;
            DemoParamSupport = null;
            DuelCamera = null;
            NguiObjects = null;
            EffectManager = null;
            Enemy = null;
            FinishRoad = null;
            MainRoad = null;
            Player = null;
            QuickTimeEvent = null;
            TerminateEffect = null;
            RoadCreator = null;
            Support = null;
            AudioStore = null;

            if (Adapter != null)
            {
                Adapter.Finalize();
                Adapter = null;
            }
            // Resetting the guard lets initialize run again.
            s_Initialized = false;
        }

        //シーンの破棄
        public static void destroyAll()
        {
            // Unlike releaseAll, this destroys the objects it references; Adapter, TerminateEffect
            // and Result are left as they are.
            Debugger = null;
            CalcData = null;
            DemoParamEnemy = null;
            DemoParamPlayer = null;
            DemoParamSupport = null;

            if (CelestialSphere != null)
            {
                // When the sphere sits under a map instance the whole map is destroyed; the
                // parentless map_dummy object is destroyed directly.
                if (CelestialSphere.transform.parent != null)
                {
                    GameObject.Destroy(CelestialSphere.transform.parent.gameObject);
                }
                else
                {
                    GameObject.Destroy(CelestialSphere.gameObject);
                }
            }
            CelestialSphere = null;
            if (NguiObjects != null)
            {
                GameObject.Destroy(NguiObjects.gameObject);
                NguiObjects = null;
            }

            if (EffectManager != null)
            {
                EffectManager.destroy();
                EffectManager = null;
            }

            if (Player != null)
            {
                Player.destroy();
                Player = null;
            }

            if (Enemy != null)
            {
                Enemy.destroy();
                Enemy = null;
            }

            if (Support != null)
            {
                Support.destroy();
                Support = null;
            }


            // The road creator's object is destroyed, then both road objects; when the creator was
            // added to the celestial-sphere object, that object is already scheduled for
            // destruction above.
            if (RoadCreator != null)
            {
                GameObject.Destroy(RoadCreator.gameObject);
                RoadCreator = null;
            }

            if (FinishRoad != null)
            {
                GameObject.Destroy(FinishRoad);
                FinishRoad = null;
            }
            if (MainRoad != null)
            {
                GameObject.Destroy(MainRoad);
                MainRoad = null;
            }

            if (QuickTimeEvent != null)
            {
                QuickTimeEvent.destroy();
                QuickTimeEvent = null;
            }

            if (DuelCamera != null)
            {
                //DuelCameraは破棄しない
                DuelCamera = null;
            }

            if (AudioStore != null)
            {
                GameObject.Destroy(AudioStore.gameObject);
                AudioStore = null;
            }

            s_Initialized = false;
        }


        public static void playDemo(eDemoLabel label, bool player_show = true, bool enemy_show = true)
        {
            // One label drives the camera, both battlers and the effects together; Support is
            // always hidden, whatever the flags.
            DuelCamera.playAnimation(label);
            Player.playAnimation(label);
            Enemy.playAnimation(label);
            EffectManager.playEffectAnimation(label);
            Player.getGameObject().SetActive(player_show);
            Enemy.getGameObject().SetActive(enemy_show);
            Support.getGameObject().SetActive(false);

        }


        public static GameObject DuelMap
        {
            get
            {
                // Returns the object directly above the celestial sphere, or null when there is no
                // sphere or it has no parent, as with map_dummy.
                if (CelestialSphere == null)
                {
                    return null;
                }
                if (CelestialSphere.transform.parent == null)
                {
                    return null;
                }
                return CelestialSphere.transform.parent.gameObject;
            }
        }
    }
}
