/*
 * Runs the reward roulette screen in one of two modes chosen at construction. In the result
 * roulette, a spun table fixes one saucer and the player may pay gems to add neighbouring saucers.
 * In the charge roulette, each paid spin awards the items on one saucer. The constructor builds
 * the stage, thumbnails and markers and stores one top-level coroutine. The owner calls update()
 * once per frame to step it, watches IsEnd, and then calls Finalize to destroy what was built. In
 * result mode the selection helpers share m_Statuses, m_PriceNums and m_NecessaryGem, and update()
 * feeds them through m_SelectedIndex from ray hits.
 */
namespace Rebirth1.Duel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using Rebirth1.Common;
	using Rebirth1.Custom;
	using Rebirth1.GM;
	using Rebirth1.Network;
	using Rebirth1.Sys;
	using Rebirth1.Model;

	/// <summary>
	/// ルーレット結果画面ルート
	/// </summary>
	public class cResultRoulette
	{
		private enum ePhase
		{
			None,
			RankRewardView,
			RankRewardSpread,
			TreasureView,
			ShowNumber,
			AddDropItem,
			CaitSith,
			Dice,
			Select,
			ConfirmDecide,
			CrystalShop,
		}

		// サムネイル処理
		private delegate void dProcessThumb(cRewardThumbnail thumb);

		// 中心Y
		public const float CENTER_Y = 284.0f;

		// 要素数
		public const int ITEM_NUM = 10;
		/// <summary>
		/// Upper bound on thumbnails on one saucer in the charge roulette: the normal item plus at
		/// most one treasure and one rare drop. It sizes the second dimension of
		/// m_ChargeItemThumbnails and the ChargeItems rows built in debugDataCreate.
		/// </summary>
		public const int SAUCER_ITEM_NUM = 3;

		// サムネイル座標
		public const float THUMBNAIL_Y = -7.0f;
		/// <summary>
		/// Local offset of a thumbnail inside its ItemUnion; the sideways moves used by the reveals
		/// keep this y and z and change only x.
		/// </summary>
		public const float THUMBNAIL_Z = -400.0f;

		// ローカライズキー
		private const string TAG1 = "Message_ChargeRoulette_ConfirmNoCharge";
		/// <summary>
		/// TAG1 and TAG2 are localization keys read by the charge roulette's gem-shortage dialog:
		/// the first is formatted with the price and roulette name, the second labels its single
		/// button.
		/// </summary>
		private const string TAG2 = "Label_ChargeRoulette_LackGemOK";

		/// <summary>
		/// Root of everything this screen creates in 2D; hiding it hides the roulette while a shop
		/// or detail menu is shown, and Finalize destroys it.
		/// </summary>
		private GameObject m_Parent = null;
		/// <summary>
		/// Stage component added to the scene's roulette effect object in the constructor; it holds
		/// the turn table, saucers, camera and lights that the coroutines drive, and Finalize
		/// destroys its game object.
		/// </summary>
		private mbRouletteStage m_Stage = null;

		// ストップマーカー
		private mbRouletteStopMarker m_StopMarker;

		// ボーナス情報ウインドウ
		private mbBonusInformationWindow m_BonusWindow = null;

		// チュートリアル
		private mbRouletteTutorialFingers	m_TutorialFingers = null;

		// フェーズ
		private ePhase m_Phase;

		////////////////////////////////
		// プロパティ
		////////////////////////////////
		// 終了出来る状態になったらこの変数を真にしてください
		public bool IsEnd
		{
			get;
			set;
		}


		////////////////////////////////
		// メソッド
		////////////////////////////////
		// コンストラクタ
		public cResultRoulette(cRouletteData data, bool isChargeMode)
		{
			// 変数初期化
			m_ChargeMode = isChargeMode;
			// Normal mode starts the table at a random one of ten rotations, charge mode at zero.
			// The start angle is -36 * (offset - 5), normalized: offset 2 gives 108 degrees,
			// offset 0 gives 180, which sliceAngle turns into -180. The same offset later converts
			// saucer indexes into places in the bonus and rare-drop timing tables.
			m_FirstTurnOffset = m_ChargeMode ? (0) : (UnityEngine.Random.Range(0, ITEM_NUM));
			IsEnd = false;

			// 各種入手
			GameObject ui_root_obj = GameObject.Find("UI Root");
			// The mbNguiObjects on UI Root supplies the shop, reward-detail and tutorial objects
			// fetched by name later; Finalize destroys its whole game object, not just the
			// component.
			m_NguiObjects = ui_root_obj.GetComponent<mbNguiObjects>();

			// BonusGaugeをチャージロレットの場合は退避しておく
			GameObject mbRouletteBonusGaugeObj = GameObject.Find("mbRouletteBonusGauge");
			// The charge roulette does not use the bonus gauge, so a gauge found in the scene is
			// hidden and m_BonusGauge stays null; in normal mode the scene's gauge is reused, or a
			// new one is created when none is found.
			if (m_ChargeMode)
			{
				if (mbRouletteBonusGaugeObj != null)
				{
					mbRouletteBonusGaugeObj.SetActive(false);
				}

				m_BonusGauge = null;
			}
			else if (mbRouletteBonusGaugeObj != null)
			{
				m_BonusGauge = mbRouletteBonusGaugeObj.GetComponent<mbRouletteBonusGauge>();
			}
			else
			{
				m_BonusGauge = mbRouletteBonusGauge.createObj();
			}

			// ルーレットデータをセット
			m_RouletteData = data;
			// A null argument is replaced by generated sample data, and arrangeRouletteData then
			// repairs the data in place. It must run before the thumbnail loop below, which reads
			// NormalItems[0] through [9] and relies on each being present and valid.
			if (m_RouletteData == null) m_RouletteData = debugDataCreate();
			arrangeRouletteData(m_RouletteData);

			// 親生成
			m_Parent = new GameObject("cResultRoulette");
			cLayout.SetScale(m_Parent.transform);

			// ステージ構築
			GameObject stage_obj = GameObject.Find(m_ChargeMode ? ("Eff_Roulette_ALL_itudemo") : ("Eff_Roulette_ALL"));
			// The effect object is looked up by a name chosen by mode; its mbRouletteStage is
			// added here and scan is called before any stage member such as m_GaugeBreak or
			// m_OnSaucers is read below.
			cMisc.enableFastBloom(stage_obj);
			m_Stage = stage_obj.AddComponent<mbRouletteStage>();

			m_Stage.m_ChargeMode = m_ChargeMode;
			m_Stage.scan();

			// 壁抜け判定
			// 壁の抜け判定を行う
			mbResultThrough throughScript = null;

			// ForRouletteObject may be absent, in which case the gauge is set up with a null
			// mbResultThrough.
			var throughObj = GameObject.Find("ForRouletteObject");
			if (throughObj != null)
				throughScript = throughObj.GetComponent<mbResultThrough>();

			// ボーナスゲージとステージの初期化
			if (m_BonusGauge != null)
			{
				m_BonusGauge.setup(throughScript, m_Stage.m_GaugeBreak, m_Stage.m_WispEffect, m_Stage.m_GaugeFlash);

				// With no bonus points to add, the gauge is put in skip mode, and the result
				// coroutine then calls skip instead of starting the gauge animation.
				if (m_RouletteData.AdditionBonusPoint <= 0)
					m_BonusGauge.IsSkipMode = true;
			}

			// ストップマーカー構築
			m_StopMarker = mbRouletteStopMarker.createObj();
			// The stop marker sits at a fixed layout point above the table under m_Parent;
			// coroutineCaitSith opens it when the spin starts and closes it when the table stops.
			Custom.Utility.set2D(m_StopMarker.gameObject, eLayout.CENTER, new Vector3(cLayout.LAYOUT_CENTER.x, 560.0f, -990.0f), Vector3.one, m_Parent);

			// アイテム生成
			if (!m_ChargeMode)
			{
				// For each of the ten saucers: an ItemUnion is parented to the saucer with a small
				// local scale, the thumbnail is opened immediately and moved into the union, and a
				// numbered label sprite is added below it. A thumbnail whose item matches
				// RarestItem is marked as rarest.
				for (int i = 0; i < ITEM_NUM; i++)
				{
					m_Items[i] = new cRewardThumbnail();
					m_Items[i].setData(m_RouletteData.NormalItems[i]);
					m_Items[i].setEffect(m_Stage.m_BonusFlash);
					if (m_RouletteData.NormalItems[i].checkSame(m_RouletteData.RarestItem))
						m_Items[i].intoRarest();

					m_ItemUnions[i] = new GameObject("ItemUnion" + i);
					m_ItemUnions[i].transform.parent = m_Stage.m_OnSaucers[i].transform;
					// Union scale (0.00175, 0.00175, 0.0001) shrinks layout-sized thumbnails to
					// saucer size; the charge roulette uses the same values when it rebuilds the
					// unions on the off-saucers.
					m_ItemUnions[i].transform.localScale = new Vector3(0.00175f, 0.00175f, 0.0001f);
					m_ItemUnions[i].transform.localPosition = new Vector3(0.0f, 0.025f, 0.1f);

					m_Items[i].justOpen();

					GameObject go = m_Items[i].getGameObject();
					var scale_temp = go.transform.localScale;
					// Assigning transform.parent keeps the world transform, which would change the
					// local scale under the tiny union scale, so the scale read before the
					// reparent is written back afterwards. setTreasurePosition,
					// setRareDropPosition and the charge demonstration repeat this
					// save-and-restore.
					go.transform.parent = m_ItemUnions[i].transform;
					go.transform.localPosition = new Vector3(0.0f, THUMBNAIL_Y, THUMBNAIL_Z);
					go.transform.localScale = scale_temp;
					cMisc.SetLayerRecursively(m_ItemUnions[i], eLayer.Default);

					// Label sprite names use two-digit numbering from one, so saucer 0 uses no01
					// and saucer 9 uses no10.
					m_IndexLabels[i] = cAssist.createChaseDuelSprite("no"+(i+1).ToString("d2"), eOriginIs.CENTER);
					m_IndexLabels[i].transform.parent = m_ItemUnions[i].transform;
					m_IndexLabels[i].transform.localScale = Vector3.one;
					m_IndexLabels[i].transform.localPosition = new Vector3(0.0f, -40.0f, -740.0f);
					m_IndexLabels[i].SetActive(true);
					m_IndexLabels[i].layer = eLayer.Default;
				}

				// Treasure thumbnails are stored by their position in Treasures, not by saucer;
				// TreasureIndexes[i] gives the saucer and getAdditionItem does the reverse lookup.
				// They start closed under m_Parent and are attached to their saucers later by
				// setTreasurePosition, during the bonus reveal or the skip path.
				if (m_RouletteData.Treasures != null)
				{
					for (int i = 0; i < m_RouletteData.Treasures.Length; i++)
					{
						cRewardItem item = m_RouletteData.Treasures[i];
						if (item == null) continue;

						m_AdditionalItems[i] = new cRewardThumbnail();
						m_AdditionalItems[i].setEffect(m_Stage.m_BonusFlash);
						m_AdditionalItems[i].IsBonus = true;
						m_AdditionalItems[i].setData(item);
						if (item.checkSame(m_RouletteData.RarestItem))
							m_AdditionalItems[i].intoRarest();

						int od_pos = m_RouletteData.TreasureIndexes[i];

						// 非表示状態にしておく
						m_AdditionalItems[i].justClose();

						// 最後に親変更
						Custom.Utility.changeParent(m_AdditionalItems[i].getGameObject(), m_Parent);
					}
				}

				// Rare drops follow the same scheme as treasures: RareDropIndexes maps each entry
				// to its saucer, getRareDrop does the reverse lookup, and setRareDropPosition
				// attaches them to the saucers later.
				if (m_RouletteData.RareDrops != null)
				{
					for (int i = 0; i < m_RouletteData.RareDrops.Length; i++)
					{
						cRewardItem item = m_RouletteData.RareDrops[i];
						if (item == null) continue;

						m_RareDrops[i] = new cRewardThumbnail();
						m_RareDrops[i].setEffect(m_Stage.m_BonusFlash);
						m_RareDrops[i].IsRareDrop = true;
						m_RareDrops[i].setData(item);
						if (item.checkSame(m_RouletteData.RarestItem))
							m_RareDrops[i].intoRarest();

						int od_pos = m_RouletteData.RareDropIndexes[i];

						// 非表示状態にしておく
						m_RareDrops[i].justClose();

						// 最後に親変更
						Custom.Utility.changeParent(m_RareDrops[i].getGameObject(), m_Parent);
					}
				}

				// レアドロップの演出準備
				if (m_RouletteData.RareDrops != null && m_RouletteData.RareDropIndexes != null)
				{
					// The drop box is created only when both the drops and their indexes exist and
					// is sized by the drop count; coroutineDropItem lowers and destroys it, or
					// coroutineSkipTurn destroys it outright.
					m_RareDropBox = mbRouletteRareDrop.createObject(m_RouletteData.RareDrops.Length, m_Parent);
					m_RareDropBox.start();
				}
			}

			// RegularRenderer is applied to both the 2D root and the stage before the table is set
			// to its starting angle from m_FirstTurnOffset.
			cMisc.RegularRenderer(m_Parent);
			cMisc.RegularRenderer(m_Stage.gameObject);

			// ルーレット位置を指定して停止させる
			m_Stage.setTableTurn(sliceAngle(-36 * (m_FirstTurnOffset - 5)));

			// コルーチン初期化
			if (m_ChargeMode)
			{
				// The coroutine is only created here. Iterators run lazily, so nothing in it,
				// including the charge-mode initialization, runs until the first update() call.
				m_Enumerator = coroutineChargeMode();
			}
			else
			{
				m_Enumerator = coroutine();
			}

			// ルーレットリスタート時はAudioListenerを止める
			if (cRouletteRestart.isRestart)
			{
				// On a restart the shared UI_Common audio listener is switched off here; Finalize
				// switches it back on when it tears down the stage.
				UI_Common ui_common = UniqueComponent<UI_Common>.Instance;
				ui_common.enableAudioListener(false);
			}
		}


		// 更新
		public static float[] Angles = new float[10]
		{
			-90.0f, -59.0f, -26.0f, 16.0f, 57.0f, 90.0f, 123.0f, 164.0f, -154.0f, -121.0f
		};

		/// <summary>
		/// Steps the active coroutine by one MoveNext per call and drops it once it finishes. Then,
		/// only while m_SelectPermission is set, it turns a released mouse button (in the editor)
		/// or an ended first touch into a ray from the stage camera.
		/// </summary>
		public void update()
		{
			// 更新
			if (m_Enumerator != null)
			{
				bool is_continue = m_Enumerator.MoveNext();
				if (!is_continue)
				{
					Logger.info("Coroutine has finished.");
					m_Enumerator = null;
				}
			}

			Camera cam = m_Stage.m_Camera;
			Touch touch = new Touch();
			if (Input.touchCount > 0) touch = Input.GetTouch(0);

			Ray ray = new Ray();
			bool raycast_flag = false;
			if (m_SelectPermission)
			{
				if (Application.isEditor && cam != null && Input.GetMouseButtonUp(0))
				{
					ray = cam.ScreenPointToRay(Input.mousePosition);
					raycast_flag = true;
				}
				// When a mouse release and an ended touch occur in the same frame, the touch ray
				// is used because it is assigned second.
				if (cam != null && touch.phase == TouchPhase.Ended)
				{
					ray = cam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));
					raycast_flag = true;
				}
			}

			// Charge mode only animates its thumbnail grid; ray hits are tested against the
			// result-mode thumbnails alone.
			if (m_ChargeMode)
			{
				// チャージロレット更新
				if (m_ChargeItemThumbnails != null)
				{
					foreach (cRewardThumbnail item in m_ChargeItemThumbnails)
					{
						if (item == null) continue;
						item.update();
					}
				}
			}
			else
			{
				// アイテム更新
				for (int i = 0; i < m_Items.Length; i++)
				{
					// Each thumbnail hit by the ray overwrites m_SelectedIndex, so when several
					// overlap the last one tested wins: rare drops over treasures over main items.
					// coroutineSelectItem reads the index and resets it to -1.
					cRewardThumbnail item = m_Items[i];
					if (item == null)  continue;

					item.update();

					// レイキャスト
					if (raycast_flag)
					{
						RaycastHit info = new RaycastHit();
						if (item.getCollider().Raycast(ray, out info, float.MaxValue))
						{
							m_SelectedIndex = i;
						}
					}
				}

				// 付加賞与
				for (int i = 0; i < m_AdditionalItems.Length; i++)
				{
					cRewardThumbnail item = m_AdditionalItems[i];
					if (item == null)  continue;

					item.update();

					// レイキャスト
					if (raycast_flag)
					{
						RaycastHit info = new RaycastHit();
						if (item.getCollider().Raycast(ray, out info, float.MaxValue))
						{
							// A treasure hit is translated to the saucer it sits on through
							// TreasureIndexes, so tapping it acts like tapping that saucer's main
							// item; rare drops are mapped the same way below.
							m_SelectedIndex = m_RouletteData.TreasureIndexes[i];
						}
					}
				}

				// 賞与
				for (int i = 0; i < m_RareDrops.Length; i++)
				{
					cRewardThumbnail item = m_RareDrops[i];
					if (item == null)  continue;

					item.update();

					// レイキャスト
					if (raycast_flag)
					{
						RaycastHit info = new RaycastHit();
						if (item.getCollider().Raycast(ray, out info, float.MaxValue))
						{
							m_SelectedIndex = m_RouletteData.RareDropIndexes[i];
						}
					}
				}
			}
		}

		// GUI描画
		public void onGUI()
		{
		}


		// デバッグ用
		// ルーレット1アイテム生成
		private static cRewardItem debugItemCreate()
		{
			// Builds one sample reward. Random.Range(0,5) returns 0 to 4: cases 1 to 4 pick fixed
			// items and 0 falls to the default weapon. The rarity set by setParam is then
			// overwritten with Sr in every case.
			cRewardItem item = new cRewardItem();

			switch (UnityEngine.Random.Range(0,5))
			{
				case 1:	item.setParam(GameEnum.Item.Gil, 1, GameEnum.Rarity.Ssr, 100000);	break;
				case 2:	item.setParam(GameEnum.Item.Material, 1, GameEnum.Rarity.Ssr, 50);		break;
				case 3: item.setIngredient(eIngredient.MagicStone, 4);		break;
				case 4: item.setWeapon(eWeapon.w001020);	item.Level = 3;	item.CompositionCount = 2;	break;
				default:item.setWeapon(eWeapon.w001003);	item.Level = ITEM_NUM;	item.CompositionCount = 1;	break;
			}
			item.ItemRarity = GameEnum.Rarity.Sr;
			return item;
		}

		// ルーレットデータ生成
		public static cRouletteData debugDataCreate()
		{
			// Builds a complete sample cRouletteData for the constructor when none is passed. It
			// holds bonus points of 100 current plus 150 added out of 200, and stop candidates 0,
			// 3 and 6. It adds ten normal items with a fixed first entry, five treasures and five
			// rare drops on distinct random saucers, and a charge-roulette row per saucer.
			cRouletteData data = new cRouletteData();

			data.AdditionBonusPoint = 150;
			data.CurrentBonusPoint = 100;
			data.MaxBonusPoint = 200;

			// さいころ
			int temp = 0;
			data.LotteryIndex = temp;
			// Candidates are three saucers apart; with temp 0 they are 0, 3 and 6, and the modulo
			// keeps them within 0 to 9 for other starting values.
			data.StoppableIndexes = new long[3]{ temp, (temp+3)%ITEM_NUM, (temp+6)%ITEM_NUM	};

			// 通常アイテム
			data.NormalItems = new cRewardItem[ITEM_NUM];
			data.NormalItems[0] = new cRewardItem();
			data.NormalItems[0].setIngredient(eIngredient.Ingredient70, 1);
			for (int i = 1; i < ITEM_NUM; i++)
				data.NormalItems[i] = debugItemCreate();

			// 付加報酬
			int treasure_num = 5;

			if (treasure_num != 0)
			{
				data.Treasures = new cRewardItem[treasure_num];
				for (int i = 0; i < treasure_num; i++)
					data.Treasures[i] = debugItemCreate();

				data.TreasureIndexes = new int[treasure_num];
				int[] temp_indexes = new int[ITEM_NUM];
				for (int i = 0; i < ITEM_NUM; i++) temp_indexes[i] = i;
				for (int i = 0; i < treasure_num; i++)
				{
					// Partial Fisher–Yates draw: pick one of the first ITEM_NUM - i unused slots,
					// record its value, then overwrite that slot with the last unused one. For i =
					// 0, picking slot 4 records saucer 4 and copies saucer 9 into slot 4, so the
					// saucers drawn are distinct.
					int index = UnityEngine.Random.Range(0, ITEM_NUM - i);
					data.TreasureIndexes[i] = temp_indexes[index];
					temp_indexes[index] = temp_indexes[ITEM_NUM-i-1];
				}
			}

			// レアドロップ報酬
			int raredrop_num = 5;

			if (raredrop_num != 0)
			{
				data.RareDrops = new cRewardItem[raredrop_num];
				for (int i = 0; i < raredrop_num; i++)
					data.RareDrops[i] = debugItemCreate();

				data.RareDropIndexes = new int[raredrop_num];
				int[] temp_indexes = new int[ITEM_NUM];
				for (int i = 0; i < ITEM_NUM; i++) temp_indexes[i] = i;
				for (int i = 0; i < raredrop_num; i++)
				{
					int index = UnityEngine.Random.Range(0, ITEM_NUM - i);
					data.RareDropIndexes[i] = temp_indexes[index];
					temp_indexes[index] = temp_indexes[ITEM_NUM-i-1];
				}
			}

			data.RarestItem = data.NormalItems[0];

			// チャージロレット
			data.ChargeItems = new cRewardItem[ITEM_NUM][];
			// Each charge row starts with the saucer's normal item, then appends the treasure and
			// the rare drop on that saucer if there are any. It is then trimmed to its real
			// length, so rows hold one to three items.
			for (int i = 0; i < ITEM_NUM; i++)
			{
				data.ChargeItems[i] = new cRewardItem[SAUCER_ITEM_NUM];
				data.ChargeItems[i][0] = data.NormalItems[i];

				int num = 1;
				if (data.Treasures != null)
				{
					for (int j = 0; j < data.TreasureIndexes.Length; j++)
					{
						if (data.TreasureIndexes[j] == i)
						{
							data.ChargeItems[i][num] = data.Treasures[j];
							++num;
							break;
						}
					}
				}
				if (data.RareDrops != null)
				{
					for (int j = 0; j < data.RareDropIndexes.Length; j++)
					{
						if (data.RareDropIndexes[j] == i)
						{
							data.ChargeItems[i][num] = data.RareDrops[j];
							++num;
							break;
						}
					}
				}

				Array.Resize(ref data.ChargeItems[i], num);
			}

			return data;
		}


		// ルーレットデータを補正する機能
		public static void arrangeRouletteData(cRouletteData data)
		{
			// Repairs the data in place so later code can index it without checks. Stop candidates
			// outside 0 to 9 become -1, which decideStopIndex skips, and a null or empty list
			// becomes a single candidate. An invalid LotteryIndex becomes a random saucer. Missing
			// or invalid normal items become two bronze ingredients.
			if (data == null) return;

			if (data.StoppableIndexes == null || data.StoppableIndexes.Length <= 0)
			{
				Logger.error("StoppableIndexes is null!");
				// new long[1] holds one element of value 0, so saucer 0 becomes the only stop
				// candidate.
				data.StoppableIndexes = new long[1];
			}
			else
			{
				for (int i = 0; i < data.StoppableIndexes.Length; i++)
				{
					if (data.StoppableIndexes[i] < 0 || data.StoppableIndexes[i] >= 10)
					{
						Logger.error("StoppableIndexes has an invalid value(" + data.StoppableIndexes[i] + ")");
						data.StoppableIndexes[i] = -1;
					}
				}
			}

			if (data.LotteryIndex < 0 || data.LotteryIndex >= ITEM_NUM)
			{
				Logger.error("DiceNumber is invalid( " + data.LotteryIndex + " ) (0 <= valid < 10)");
				data.LotteryIndex = UnityEngine.Random.Range(0, ITEM_NUM);
			}

			if (data.NormalItems == null || data.NormalItems.Length < ITEM_NUM)
			{
				Logger.error("Lack of NormalItems");
				data.NormalItems = new cRewardItem[ITEM_NUM];

				for (int i = 0; i < ITEM_NUM; i++)
				{
					data.NormalItems[i] = new cRewardItem();
					data.NormalItems[i].setIngredient(eIngredient.Bronze, 2);
				}
			}

			// This pass also replaces entries that exist but fail checkValid, so afterwards all
			// ten normal items pass checkValid.
			for (int i = 0; i < ITEM_NUM; i++)
			{
				if (!data.NormalItems[i].checkValid())
				{
					data.NormalItems[i] = new cRewardItem();
					data.NormalItems[i].setIngredient(eIngredient.Bronze, 2);
				}
			}

			if (data.Treasures != null)
			{
				// インデックス検査
				if (data.TreasureIndexes == null)
				{
					// Without indexes, treasures are placed on saucers 0 to 9 in order.
					Logger.error("TreasureIndexes is null");
					data.TreasureIndexes = new int[ITEM_NUM];
					for (int i = 0; i < ITEM_NUM; i++)
						data.TreasureIndexes[i] = i;
				}

				// Array.Resize pads with zeros, so extra treasures would share saucer 0 until the
				// duplicate check below resets the indexes.
				if (data.Treasures.Length > data.TreasureIndexes.Length)
				{
					Logger.error("TreasureIndexes is shorter than Treasures");
					Array.Resize(ref data.TreasureIndexes, data.Treasures.Length);
				}

				bool is_validate = false;
				bool is_overlap = false;
				// An index outside 0 to 9, or a value appearing twice, replaces the whole list
				// with 0, 1, 2 and so on, so treasure i goes on saucer i.
				for (int i = 0; i < data.TreasureIndexes.Length; i++)
				{
					if (data.TreasureIndexes[i] < 0 || data.TreasureIndexes[i] >= ITEM_NUM)
						is_validate = true;

					for (int j = i + 1; j < data.TreasureIndexes.Length; j++)
					{
						if (data.TreasureIndexes[i] == data.TreasureIndexes[j])
							is_overlap = true;
					}
				}
				if (is_validate || is_overlap)
				{
					Logger.error( data.TreasureIndexes.ToString());
					for (int i = 0; i < data.TreasureIndexes.Length; i++)
						data.TreasureIndexes[i] = i;

				}

				// 不正値が含まれていたらそれをのぞいた結果を生成
				cRewardItem[] temp_items = new cRewardItem[ITEM_NUM];
				// Compaction: null or invalid treasures are dropped together with their indexes,
				// so Treasures and TreasureIndexes stay the same length and aligned. If none
				// survive, both become null, which the rest of the class treats as having no
				// treasures.
				int[] temp_indexes = new int[ITEM_NUM];
				int numv = 0;
				for (int i = 0; i < data.Treasures.Length; i++)
				{
					if (data.Treasures[i] == null || !data.Treasures[i].checkValid())
					{
						continue;
					}
					temp_items[numv] = data.Treasures[i];
					temp_indexes[numv] = data.TreasureIndexes[i];
					++numv;
				}

				if (numv == 0)
				{
					data.Treasures = null;
					data.TreasureIndexes = null;
				}
				else
				{
					Array.Resize(ref temp_items, numv);
					Array.Resize(ref temp_indexes, numv);
					data.Treasures = temp_items;
					data.TreasureIndexes = temp_indexes;
				}
			}

			// Without a rarest item, a copy of the first normal item with Number 1 is used, so the
			// rarest check and the bonus window still have an item to show.
			if (data.RarestItem == null)
			{
				data.RarestItem = new cRewardItem(data.NormalItems[0]);
				data.RarestItem.Number = 1;
				if (data.ProductItem != null)
					Logger.error("Rarest is null but Product is not null.");
			}
		}

		// アイテム取得
		private cRewardThumbnail getAdditionItem(int index)
		{
			// Returns the treasure thumbnail placed on saucer index, or null when there are no
			// treasures or none sits there; the first matching entry wins.
			if (m_RouletteData.Treasures == null)
				return null;

			for (int i = 0; i < m_RouletteData.TreasureIndexes.Length; i++)
			{
				if (m_RouletteData.TreasureIndexes[i] == index)
					return m_AdditionalItems[i];
			}

			return null;
		}

		// レアドロップ取得
		private cRewardThumbnail getRareDrop(int index)
		{
			// Same lookup for rare drops: RareDropIndexes is searched for the saucer and the
			// thumbnail at the matching position is returned.
			if (m_RouletteData.RareDrops == null)
				return null;

			for (int i = 0; i < m_RouletteData.RareDropIndexes.Length; i++)
			{
				if (m_RouletteData.RareDropIndexes[i] == index)
					return m_RareDrops[i];
			}

			return null;
		}

		// サムネイル状態更新
		private void updateThumbnailStatus()
		{
			// Redraws the saucers from m_Statuses. The handler array is indexed by the status's
			// integer value, so its entries are written in the order Fix, Selectable,
			// Unselectable, Reserved. Fix and Reserved switch a thumbnail to selected and accent
			// it once; the other two clear it.
			dProcessThumb[] f = new dProcessThumb[4]
			{
				// Fix
				delegate(cRewardThumbnail thumb)
				{
					if (thumb == null) return;
					if (thumb.IsSelected) return;
					thumb.intoSelected();
					thumb.accent();
				}
				,
				// Selectable
				delegate(cRewardThumbnail thumb)
				{
					if (thumb == null) return;
					thumb.intoNotSelected();
				}
				,
				// UnSelectable
				delegate(cRewardThumbnail thumb)
				{
					if (thumb == null) return;
					thumb.intoNotSelected();
				}
				,
				// Reserved
				delegate(cRewardThumbnail thumb)
				{
					if (thumb == null) return;
					if (thumb.IsSelected) return;
					thumb.intoSelected();
					thumb.accent();
				}
			};

			// Stage saucer highlights are cleared first and set again below for Fix and Reserved
			// saucers only.
			m_Stage.unselectAll();

			for (int i = 0; i < ITEM_NUM; i++)
			{
				cRewardThumbnail mainItem = m_Items[i];
				cRewardThumbnail additionItem = getAdditionItem(i);
				cRewardThumbnail rareDrop = getRareDrop(i);

				// The handler for a saucer's status is applied to its main item and to any
				// treasure or rare drop on it, so the items on one saucer show the same state.
				f[(int)m_Statuses[i]](mainItem);
				f[(int)m_Statuses[i]](additionItem);
				f[(int)m_Statuses[i]](rareDrop);

				// setSaucer gets true as its second argument for the main item and false for the
				// treasure and rare drop.
				if (mainItem != null) mainItem.setSaucer(m_Statuses[i], true);
				if (additionItem != null) additionItem.setSaucer(m_Statuses[i], false);
				if (rareDrop != null) rareDrop.setSaucer(m_Statuses[i], false);

				// 以下存在したら作り直してしまう
				Custom.Utility.destroy(ref m_SelectMarkers[i]);
				cMisc.DestroyObj(ref m_PriceMarkers[i]);
				switch (m_Statuses[i])
				{
					case eThumbnailStatus.Fix:
						m_SelectMarkers[i] = cAssist.createChaseDuelSprite("roulette_hit", eOriginIs.CENTER);
						m_SelectMarkers[i].transform.parent = m_ItemUnions[i].transform;
						m_SelectMarkers[i].transform.localPosition = new Vector3( 0.0f, -70.0f, -740.0f);
						m_SelectMarkers[i].transform.localScale = new Vector3(0.4375f, 0.4375f, 1.0f);
						m_SelectMarkers[i].layer = eLayer.Default;
						m_Stage.selectSaucer(i);
						break;
					case eThumbnailStatus.Reserved:
						// 右上にマーカー生成(getPriceは金額を返すので決め打ちの座標で順番調整が必要)
						m_PriceMarkers[i] = createPriceMaker(m_ItemUnions[i].transform.position, getPrice(m_PriceNums[i]), ((i-m_RouletteData.LotteryIndex+ITEM_NUM+5)%ITEM_NUM));
						m_Stage.selectSaucer(i);
						break;
				}
			}
		}

		// 選べる範囲を最終形に更新
		private void updateThumbnailLink()
		{
			// 確定しているインデックスを検索
			int fix = getFixIndex();
			// Reduces the statuses to a legal selection: reservations must form one unbroken run
			// touching the fixed saucer, and only the saucers at the two ends of that run can be
			// selected next. Without a Fix saucer nothing changes.
			if (fix < 0)
			{
				Logger.error("fix is not exist");
				return;
			}

			// 一旦すべてのステータスを停止状態に
			for (int i = 0; i < ITEM_NUM; i++)
			{
				// Every saucer except the fixed and reserved ones is first made Unselectable; the
				// two ends found below are promoted back to Selectable at the end.
				if (i == fix) continue;			// ただし、確定状態のものは除く
				if (m_Statuses[i] == eThumbnailStatus.Reserved) continue;		// 予約されたものも除く
				m_Statuses[i] = eThumbnailStatus.Unselectable;
			}

			// 左右下端を算出
			int left = -1;
			int right = -1;
			// left is the first non-reserved saucer walking forward from the fixed one, right the
			// first walking backward. With fix 0 and saucers 1 and 2 reserved, left is 3 and right
			// is 9.
			for (int i = 1; i < ITEM_NUM; i++)
			{
				int temp = (fix + i) % ITEM_NUM;
				if (m_Statuses[temp] == eThumbnailStatus.Unselectable)
				{
					left = temp;
					break;
				}
			}
			for (int i = ITEM_NUM - 1; i > 0; i--)
			{
				int temp = (fix + i) % ITEM_NUM;
				if (m_Statuses[temp] == eThumbnailStatus.Unselectable)
				{
					right = temp;
					break;
				}
			}

			// 選べる区間を足で伸ばすと格納していた使用ジェムが消えるので消す
			if (left != right)
			{
				// Walking forward from left to right covers the far side of the ring. A
				// reservation there does not touch the fixed run, so it is dropped, losing its
				// price number, and later numbers shift down. Example: fix 0, saucers 1, 2, 5
				// reserved as 1, 2, 3: left 3, right 9, so saucer 5 loses 3. When left equals
				// right nothing lies between.
				for (int i = 1; ; i++)
				{
					int temp = (left + i) % ITEM_NUM;
					if (temp == right) break;

					m_Statuses[temp] = eThumbnailStatus.Unselectable;

					if (m_PriceNums[temp] == 0) continue;
					for (int j = 0; j < ITEM_NUM; j++)
					{
						if (m_PriceNums[temp] < m_PriceNums[j])
						{
							m_PriceNums[j] = m_PriceNums[j]-1;
						}
					}
					m_PriceNums[temp] = 0;
				}
			}

			// 左右を選択可能に
			if (left >= 0 && m_Statuses[left] != eThumbnailStatus.Reserved)
				m_Statuses[left] = eThumbnailStatus.Selectable;

			// Both ends become Selectable unless reserved; when every other saucer is reserved,
			// left and right stay -1 and no saucer is selectable.
			if (right >= 0 && m_Statuses[right] != eThumbnailStatus.Reserved)
				m_Statuses[right] = eThumbnailStatus.Selectable;
		}

		// クリスタ数更新
		private void updateCrystalNumber()
		{
			// m_NecessaryGem becomes the count of Reserved saucers, the extra saucers the player
			// pays for; the fixed saucer is not counted. calcGem turns this count into the total
			// price.
			int num = 0;
			for (int i = 0; i < ITEM_NUM; i++)
			{
				if (m_Statuses[i] == eThumbnailStatus.Reserved)
					++num;
			}
			m_NecessaryGem = num;
		}

		// index番目を選択する(ロックされている場合は何もしない)
		private void select(int index, bool sw)
		{
			// Reserves (sw true) or releases (sw false) one saucer, then calls updateThumbnailLink
			// to restore the single-run rule. Out-of-range indexes are logged and ignored.
			if (index < 0 || index >= ITEM_NUM)
			{
				Logger.error("index is invalid:"+index);
				return;
			}

			if (sw == true)
			{
				m_Statuses[index] = eThumbnailStatus.Reserved;
				// m_PriceNums holds each saucer's 1-based place in the order of reservation, 0
				// when not reserved; a new reservation gets count + 1, and getPrice turns that
				// place into what this saucer costs.
				m_PriceNums[index] = m_NecessaryGem+1;
			}
			else
			{
				m_Statuses[index] = eThumbnailStatus.Selectable;

				// Releasing renumbers later reservations down by one. Example: fix 1, saucers 2,
				// 3, 4 numbered 1, 2, 3; releasing 3 gives saucer 4 number 2. updateThumbnailLink
				// then drops saucer 4 as well, because it no longer touches the fixed run.
				if (m_PriceNums[index] > 0)
				{
					for (int i = 0; i < ITEM_NUM; i++)
					{
						if (m_PriceNums[index] < m_PriceNums[i])
							--m_PriceNums[i];
					}
				}
				m_PriceNums[index] = 0;
			}

			updateThumbnailLink();
		}

		// ジェム節約して最短選択範囲を選ぶ
		private void selectFill(int index)
		{
			// Handles a tap on an Unselectable saucer by reserving every non-reserved saucer
			// between the fixed one and the target along the shorter way round. On a tie the
			// forward route is kept, since the backward route replaces it only when strictly
			// shorter.
			if (index < 0 || index >= ITEM_NUM)
			{
				Logger.error("index is invalid:"+index);
				return;
			}

			// 右回りのインデックス
			int[] right = listupRoute(index, 1);
			// 左回りのインデックス
			int[] left = listupRoute(index, -1);

			if (right.Length > left.Length)
				right = left;

			// Price numbers continue from the current count in route order. Example: fix 0,
			// nothing reserved, tap saucer 7: the forward route 1 to 7 has seven saucers, the
			// backward route 9, 8, 7 has three, so 9, 8 and 7 get numbers 1, 2 and 3.
			for (int i = 0; i < right.Length; i++)
			{
				m_Statuses[right[i]] = eThumbnailStatus.Reserved;
				m_PriceNums[right[i]] = m_NecessaryGem+1+i;
			}

			updateThumbnailLink();
		}

		// targetまでの道順を作る
		private int[] listupRoute(int target, int direction)
		{
			// Lists, in walking order from the fixed saucer in the given direction (1 forward, -1
			// backward), the saucers whose status is Selectable or Unselectable, stopping once
			// target is reached. Adding ITEM_NUM before the modulo keeps backward steps
			// non-negative: fix 0 and step -1 give 9. An invalid target or direction returns null.
			if (target < 0 || target >= ITEM_NUM)
			{
				Logger.error("index is invalid."+target);
				return null;
			}

			if (direction != 1 && direction != -1)
			{
				Logger.error("direction error:"+direction);
				return null;
			}

			int fix = getFixIndex();

			int[] route = new int[ITEM_NUM];
			int num = 0;

			for (int i = 1; i < ITEM_NUM; i++)
			{
				int part = (fix + i * direction + ITEM_NUM) % ITEM_NUM;
				if (m_Statuses[part] == eThumbnailStatus.Selectable || m_Statuses[part] == eThumbnailStatus.Unselectable)
					route[num++] = part;

				if (part == target) break;
			}

			Array.Resize(ref route, num);

			return route;
		}

		// 確定しているindexを取得
		private int getFixIndex()
		{
			// Returns the saucer whose status is Fix, or -1 when there is none; if several are
			// Fix, an error is logged and the highest index is returned.
			int fix = -1;

			for (int i = 0; i < ITEM_NUM; i++)
			{
				if (m_Statuses[i] == eThumbnailStatus.Fix)
				{
					if (fix != -1)
					{
						Logger.error("fix overlap");
					}
					fix = i;
				}
			}
			if (fix < 0)
			{
				Logger.error("fix is not exist");
			}
			return fix;
		}

		// 確定
		private void selectFix(int index)
		{
			// Marks the saucer chosen by the spin; its callers set all ten statuses to Selectable
			// first, so it becomes the only Fix.
			m_Statuses[index] = eThumbnailStatus.Fix;
		}

		// 入れる前の下準備
		private void prepareSelect()
		{
			for (int i = 0; i < ITEM_NUM; i++)
			{
			}
		}


		// ジェム必要量演算関数
		// 個数からジェム総量へ
		private int calcGem(int saucer_num)
		{
			// Total gem price for saucer_num extra saucers, 0 for fewer than one. Values come from
			// the RouletteUseGem1 to RouletteUseGem9 fields, with counts above 9 using the ninth.
			// getPrice treats them as running totals by taking differences. A non-positive result
			// falls back to the table below.
			if (saucer_num < 1) return 0;

			int ans = 0;

			// AssetBundleからロードした値を反映
			if (UniqueComponent<gv>.Instance != null)
			{
				switch (saucer_num)
				{
				case 1:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem1;	break;
				case 2:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem2;	break;
				case 3:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem3;	break;
				case 4:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem4;	break;
				case 5:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem5;	break;
				case 6:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem6;	break;
				case 7:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem7;	break;
				case 8:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem8;	break;
				case 9:	ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem9;	break;
				default:ans = (int)UniqueComponent<gv>.Instance.RouletteUseGem9;	break;
				}
			}

			// AssetBundleからロードした値がおかしかったら最終手段のハードコードにフォールバックする
			if (ans > 0) return ans;


			// ハードコードしていた固定値を使用
			ans = 0;
			// Fallback running totals indexed by count: with it calcGem(3) is 100. Index 0 is not
			// reached here, because counts below one return earlier.
			int[] gems = new int[]
			{
				0,  16,  50, 100, 200, 400,  700, 1000, 5000, 9999
			};
			ans = gems[saucer_num];

			return ans;
		}

		// n番目のジェム量
		private int getPrice(int n)
		{
			// Price of the n-th extra saucer alone, the difference of consecutive totals. With the
			// fallback table, getPrice(1) = 16 - 0 = 16 and getPrice(3) = 100 - 50 = 50.
			// getPrice(0) is 0, because calcGem returns 0 for both 0 and -1. n of 10 or more
			// returns -1.
			if (n >= ITEM_NUM) return -1;
			int ans = calcGem(n) - calcGem(n-1);
			return ans;
		}

		// お触りカット演算(中止)
		private bool tapped(cButtonInfo info)
		{
			if (info.m_stat != eButtonStat.TAP) return false;
			if (!m_SelectPermission) return false;

			if (info.m_obj != null)
			{
				for (int i = 0; i < ITEM_NUM; i++)
				{
					if (info.m_obj == m_Items[i].getThumbObject())
					{
						m_SelectedIndex = i;
						break;
					}
					cRewardThumbnail additionItem = getAdditionItem(i);
					if (additionItem != null && info.m_obj == additionItem.getThumbObject())
					{
						m_SelectedIndex = i;
						break;
					}
					cRewardThumbnail rareDrop = getRareDrop(i);
					if (rareDrop != null && info.m_obj == rareDrop.getThumbObject())
					{
						m_SelectedIndex = i;
						break;
					}
				}
			}

			return true;
		}

		// 全て選択を解除
		private void unselectAll()
		{
			// Resets the selection to the fixed saucer alone: every other saucer is set
			// Selectable, updateThumbnailLink narrows them to the two neighbours of the fixed one,
			// the visuals are redrawn and the reserved count is recomputed. The order matters
			// because the redraw and the count read the statuses the link step leaves behind.
			for (int i = 0; i < ITEM_NUM; i++)
			{
				if (m_Statuses[i] == eThumbnailStatus.Fix) continue;
				m_Statuses[i] = eThumbnailStatus.Selectable;
			}

			updateThumbnailLink();
			updateThumbnailStatus();
			updateCrystalNumber();
		}

		// 目印プレハブ生成
		private GameObject createPriceMaker(Vector3 target_pos, int num, int roulette_index)
		{
			// Builds a gem-price tag at 0.3 scale next to a saucer: a horizontal bar sized to the
			// number's text width plus 160, a gem icon, a multiplication sign and the number. Its
			// position comes from the saucer's world position, lowered by 0.1 and projected
			// through the main camera; without a main camera the tag keeps its default position.
			const float scale = 0.3f;

			float sprite_width = cAssist.getTextLength(num.ToString())+128+32;
			GameObject marker = cHorizontalBar.createHorizontalBar(Rebirth1.Common.cChaseDuelAtlas.instance, "roulette_price_left", "roulette_price_center", "roulette_price_right", sprite_width, 80.0f, eOriginIs.LEFT_MIDDLE, 1);
			marker.transform.parent = m_Parent.transform;
			marker.transform.localScale = Vector3.one;

			GameObject jem = Rebirth1.Common.cChaseDuelAtlas.instance.GenerateObj("roulette_jem", eOriginIs.LEFT_MIDDLE, 0.0f, 0.0f, false);
			jem.transform.parent = marker.transform;
			jem.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			jem.transform.localPosition = new Vector3(28.0f, 0.0f, -2.0f);

			GameObject slash_obj = cAssist.createTextSprites("×", eOriginIs.LEFT_MIDDLE);
			GameObject num_obj = cAssist.createTextSprites(num.ToString(), eOriginIs.LEFT_MIDDLE);
			num_obj.transform.parent = marker.transform;
			num_obj.transform.localPosition = new Vector3(128.0f+8.0f, 0.0f, -3.0f);
			num_obj.transform.localScale = Vector3.one;
			slash_obj.transform.parent = marker.transform;
			slash_obj.transform.localPosition = new Vector3(128.0f-34.0f, -14.0f, -1.0f);
			slash_obj.transform.localScale = new Vector3(0.65f, 0.65f, 1.0f);

			Camera mainCamera = Camera.main;
			if (mainCamera != null)
			{
				Vector3 offsetPos = new Vector3(0.0f, -0.1f, 0.0f);
				Vector3 objPos = target_pos + offsetPos;
				objPos = mainCamera.WorldToScreenPoint(objPos);
				// The screen point is converted into layout coordinates and pulled to z -100 so
				// the tag draws in front of the roulette objects.
				objPos = cCoordinate.ScreenToObject(objPos);
				objPos.z = -100.0f;
				// The tag's left-middle origin is moved left by half its width plus 8, scaled by
				// the tag scale and the layout's guiScale so the offset matches its on-screen
				// size. Place 7 gets a further 32 units.
				objPos.x -=	( (sprite_width * 0.5f) + 8.0f) * scale * cLayout.instance.guiScale;
				switch (roulette_index)
				{
					case 7:
						objPos.x += (-32.0f) * scale * cLayout.instance.guiScale;
					break;
					default:
					break;
				}

				marker.transform.position = objPos;
			}

			marker.transform.localScale = new Vector3( scale, scale, 1.0f);

			return marker;
		}


		// 破棄
		public void Finalize()
		{
			// Tears down what the constructor and coroutines created: thumbnails through
			// destroyView, label, marker and union objects, the NGUI root, the gauge, the stage
			// and the 2D root, nulling each reference. Null entries and missing arrays are
			// skipped.
			m_Statuses = null;
			m_PriceNums = null;

			if (m_Items != null)
			{
				for (int i = 0; i < m_Items.Length; i++)
				{
					if (m_Items[i] == null) continue;
					m_Items[i].destroyView();
				}
				m_Items = null;
			}

			if (m_AdditionalItems != null)
			{
				for (int i = 0; i < m_AdditionalItems.Length; i++)
				{
					if (m_AdditionalItems[i] == null) continue;
					m_AdditionalItems[i].destroyView();
				}
				m_AdditionalItems = null;
			}

			if (m_RareDrops != null)
			{
				for (int i = 0; i < m_RareDrops.Length; i++)
				{
					if (m_RareDrops[i] == null) continue;
					m_RareDrops[i].destroyView();
				}
				m_RareDrops = null;
			}

			if (m_IndexLabels != null)
			{
				for (int i = 0; i < m_IndexLabels.Length; i++)
				{
					if (m_IndexLabels[i] == null) continue;
					UnityEngine.Object.Destroy(m_IndexLabels[i]);
				}
				m_IndexLabels = null;
			}

			if (m_SelectMarkers != null)
			{
				for (int i = 0; i < m_SelectMarkers.Length; i++)
				{
					if (m_SelectMarkers[i] == null) continue;
					UnityEngine.Object.Destroy(m_SelectMarkers[i]);
				}
				m_SelectMarkers = null;
			}

			if (m_PriceMarkers != null)
			{
				for (int i = 0; i < m_PriceMarkers.Length; i++)
				{
					if (m_PriceMarkers[i] == null) continue;
					UnityEngine.Object.Destroy(m_PriceMarkers[i]);
				}
				m_PriceMarkers = null;
			}

			if (m_ItemUnions != null)
			{
				for (int i = 0; i < m_ItemUnions.Length; i++)
				{
					if (m_ItemUnions[i] == null) continue;
					UnityEngine.Object.Destroy(m_ItemUnions[i]);
				}
				m_ItemUnions = null;
			}

			// NGUI系オブジェクト破棄
			if (m_NguiObjects != null)
			{
				// The whole UI Root object that carries mbNguiObjects is destroyed here.
				UnityEngine.Object.Destroy(m_NguiObjects.gameObject);
				m_NguiObjects = null;
			}

			if (m_BonusGauge != null)
			{
				m_BonusGauge.destroy();
				m_BonusGauge = null;
			}

			if (m_Stage != null)
			{
				UnityEngine.Object.Destroy(m_Stage.gameObject);
				m_Stage = null;

				// ルーレット終了時はAudioListenerを復帰する
				UI_Common ui_common = UniqueComponent<UI_Common>.Instance;
				// The audio listener is switched back on inside the stage branch, so it happens on
				// the first Finalize that still finds the stage.
				ui_common.enableAudioListener(true);
			}
			cMisc.DestroyObj(ref m_Parent);

			m_RouletteData = null;
		}


		////////////////////////////////
		// inner method
		////////////////////////////////
		// チャージロレットで支払う金額
		private int ChargePrice
		{
			// Gem price of one charge spin. When isCCSMenu is set it is the Gem value of the
			// roulette entry the header currently selects; otherwise it is a fixed 100. It is read
			// again at each use, so it follows the header's selection.
			get
			{
				if (Rebirth1_Debug.cDebugSetting.isCCSMenu)
				{
					return (int)UniqueComponent<gv>.Instance.ChargeRouletteInfoList[m_ChargeRouletteHeader.SelectIndex].Gem;		// 0=Standard,1=Sweet
				}
				return 100;
			}
		}

		// チャージロレット用初期化
		private void initializeChargeRoulette()
		{
			// テーブル初期化
			m_ChargeItemThumbnails = new cRewardThumbnail[ITEM_NUM, SAUCER_ITEM_NUM];

			// フェイズ初期化
			m_ChargePhase = eChargePhase.SelectRoulette;

			// BGMロード
			cBgm.Preload(eBgmId.BGM_ROULETTE_FANFARE);

			// 匿名ガチャ生成
			m_ChargeRouletteAnonymouses = new mbChargeRouletteAnonymous[ITEM_NUM];
			// Creates one covering object per off-saucer; ejectAnonymouses removes them when a
			// spin begins and enterAnonymouses brings them back after the prize is shown.
			for (int i = 0; i < ITEM_NUM; i++)
			{
				m_ChargeRouletteAnonymouses[i] = mbChargeRouletteAnonymous.createObject(m_Stage.m_OffSaucers[i]);
			}

			// The shared fade object is pulled to z -2 and hidden; the charge phases toggle it as
			// a dim layer behind their dialogs.
			Vector3 temp = mbRouletteManager.Fade.obj.transform.position;
			mbRouletteManager.Fade.obj.transform.position = new Vector3(temp.x, temp.y, -2.0f);
			mbRouletteManager.Fade.obj.SetActive(false);

			// ルーレットヘッダ表示
			int StartIndex = 0;
			// The header starts at the stored selected index when isCCSMenu is set, otherwise at
			// 0.
			if (Rebirth1_Debug.cDebugSetting.isCCSMenu)
			{
				StartIndex = UniqueComponent<gv>.Instance.SelectedChargeRouletteIndex;
			}
			m_ChargeRouletteHeader = mbChargeRouletteHeader.createObject(m_Parent, StartIndex);
		}

		// チャージロレットコルーチン
		private IEnumerator coroutineChargeMode()
		{
			// チャージロレットの初期化
			initializeChargeRoulette();

			// チケット取得
			{
				// The ticket is fetched before the first fade-in, because coroutineChargeSelect
				// chooses between normal and ticket cost from m_TicketItem.
				IEnumerator enumerator = coroutineGetTicket();
				while (enumerator.MoveNext()) yield return null;
			}

			// フェードインして抜ける
			if (cScreen.IsFade())
			{
				cScreen.FadeIn(0.5f);
				
				while(cScreen.IsFade()) yield return null;
			}

			// ループ
			while (m_ChargePhase != eChargePhase.End)
			{
				// Phase loop: each phase coroutine runs to completion and leaves the next phase in
				// m_ChargePhase. Control moves between selection, payment, shop, demonstration and
				// gift-box dialogs until one of them sets End.
				IEnumerator sub_enumerator = null;

				switch (m_ChargePhase)
				{
				case eChargePhase.SelectRoulette:
					sub_enumerator = coroutineChargeSelect();
					break;
				case eChargePhase.ConfirmPay:
					sub_enumerator = coroutineChargeConfirmPay();
					break;
				case eChargePhase.GemShop:
					sub_enumerator = coroutineChargeGemShop();
					break;
				case eChargePhase.Demonstration:
					sub_enumerator = coroutineChargeDemonstration();
					break;
				case eChargePhase.GiftBoxFull:
					sub_enumerator = coroutineChargeGiftBoxFull();
					break;
				case eChargePhase.CautionGiftBox:
					sub_enumerator = coroutineCautionGiftBox();
					break;
				// GoTitle requests the title scene and then yields forever, so this coroutine does
				// not reach IsEnd; the scene change ends the screen instead.
				case eChargePhase.GoTitle:
					sub_enumerator = null;
					Logger.error("ChargeRoulette Go Title");
					MenuHelper.changeSceneTitle();
					while (true)
					{
						yield return null;
					}
				}

				if (sub_enumerator != null)
				{
					while (sub_enumerator.MoveNext()) yield return null;
				}
			}

			// フェードアウト
			cScreen.FadeOut();

			// 完了待ち
			while (cScreen.IsFadeExec()) yield return null;

			// 終了OKのフラグを立てて次回のUpdateの準備
			IsEnd = true;
		}

		// チャージロレット選択フェース
		private IEnumerator coroutineChargeSelect()
		{
			// 課金パターンを指定
			m_CostMode = eCostMode.Normal;
			// Chooses this round's cost mode: Campaign when the selected roulette entry is a
			// campaign, and Ticket whenever a ticket item is held. Ticket overrides Campaign
			// because it is checked second. Without isCCSMenu the mode stays Normal.
			if ( Rebirth1_Debug.cDebugSetting.isCCSMenu)
			{
				RouletteInfo info = UniqueComponent<gv>.Instance.ChargeRouletteInfoList[UniqueComponent<gv>.Instance.SelectedChargeRouletteIndex];
				if (info.IsCampaign) m_CostMode = eCostMode.Campaign;
				if (m_TicketItem != null) m_CostMode = eCostMode.Ticket;
			}

			// BGM再生
			cBgm.Play(eBgmId.BGM_ROULETTE);

			// フェードイン
			mbRouletteManager.Fade.obj.SetActive(false);

			// 戻るボタン
			bool cancel = false;
			mbDuelBackButton back_button = mbDuelBackButton.createObj();
			Custom.Utility.set2D(back_button.gameObject, eLayout.LEFT, new Vector3(80.0f, 592.0f, -200.0f), Vector3.one, m_Parent); 

			// The tap callback is added to the back button's own object, so destroying
			// cancel_button.gameObject at the end removes the back button too.
			mbDuelButton cancel_button = back_button.gameObject.AddComponent<mbDuelButton>();
			cancel_button.setTapCB(
				delegate(GameObject obj)
				{
					if (!cancel)
					{
						mbRouletteManager.playSe("se_ui_back");
						cancel = true;
					}
				}
			);

			// 決定ボタン
			bool decided = false;
			string decide_string = string.Format(Localization.Get("Label_ChargeRoulette_Start"), ChargePrice);
			// Each callback sets its local flag once and ignores repeats. The coroutine polls the
			// flags below, so a double tap plays one sound and counts once.
			GameObject decide_button = mbDuelButton.createSpecialButton(decide_string,
				delegate(GameObject obj)
				{
					if (!decided)
					{
						mbRouletteManager.playSe("se_ui_execution");
						decided = true;
					}
				}
				, 256, 64);
			Custom.Utility.set2D(decide_button.gameObject, eLayout.RIGHT, new Vector3(697.0f, 586.0f, -700.0f), Vector3.one, m_Parent); 

			// チケットチェック
			mbChargeRouletteStartButton start_button = null;
			// For Campaign and Ticket, the generic decide button is hidden and a named start
			// button found in the scene is shown with mode-specific text; its callback sets the
			// same decided flag.
			if (m_CostMode != eCostMode.Normal)
			{
				decide_button.SetActive(false);

				string button_name = null;
				string button_text = null;
				if (m_CostMode == eCostMode.Ticket)
				{
					button_text = string.Format(Localization.Get("Label_ChargeRoulette_StartTicket"), Localization.Get(m_TicketItem.Name), m_TicketItem.Count);
					button_name = "ChargeRouletteCenter";
				}
				if (m_CostMode == eCostMode.Campaign)
				{
					button_name = "ChargeRouletteRight";
					if (Rebirth1_Debug.cDebugSetting.isCCSMenu)
					{
						button_text = string.Format(Localization.Get(UniqueComponent<gv>.Instance.ChargeRouletteInfoList[UniqueComponent<gv>.Instance.SelectedChargeRouletteIndex].ExecuteMessage), ChargePrice);
					}
				}

				start_button = mbChargeRouletteStartButton.FindAndGet(button_name);
				start_button.gameObject.SetActive(true);
				start_button.m_Label.text = button_text;
				start_button.setCallBack(
					delegate(GameObject obj)
					{
						if (!decided)
						{
							mbRouletteManager.playSe("se_ui_execution");
							decided = true;
						}
					}
				);
			}

			// ヘッダ表示
			m_ChargeRouletteHeader.gameObject.SetActive(true);
			// The header may switch roulettes only while this phase waits. It is locked as soon as
			// the player decides or cancels, so ChargePrice stays fixed through payment.
			m_ChargeRouletteHeader.SelectLock = false;

			// 戦う・やめる受付
			while (!cancel && !decided) {yield return null;};
			m_ChargeRouletteHeader.SelectLock = true;

			// 次のフェーズへ
			if (cancel)
			{
				m_ChargePhase = eChargePhase.End;
			}
			else if (Rebirth1.GM.cUserData.instance.crystal < ChargePrice && m_TicketItem == null)
			{
				// Branch order: cancel ends the screen; too few gems without a ticket goes to the
				// gem-shortage dialog; a gift box within five of its limit, for example 45 of 50,
				// shows the caution first; otherwise payment is confirmed.
				m_ChargePhase = eChargePhase.GemShop;
			}
			else if (Rebirth1_Debug.cDebugSetting.isCCSMenu && UniqueComponent<gv>.Instance.My.GiftCount >= (UniqueComponent<gv>.Instance.My.LimitedGiftCount-5))
			{
				m_ChargePhase = eChargePhase.CautionGiftBox;
			}
			else
			{
				m_ChargePhase = eChargePhase.ConfirmPay;
			}

			// スタートボタン非表示にする
			if (start_button != null)
			{
				// The scene's start button is reused between rounds, so its callback is cleared
				// and it is hidden rather than destroyed.
				start_button.setCallBack(null);
				start_button.gameObject.SetActive( false);
			}

			// 消しておく
			UnityEngine.Object.Destroy(cancel_button.gameObject);
			UnityEngine.Object.Destroy(decide_button.gameObject);
		}

		// チャージロレット支払い確認
		private IEnumerator coroutineChargeConfirmPay()
		{
			// 文字生成
			string caption_string = Localization.Get("Label_ChargeRoulette_ConfirmPay");
			// Asks the player to confirm paying for the selected roulette. The message names the
			// price and roulette, or the ticket when the mode is Ticket. The window shows either
			// the ticket count or the current gem balance. Cancel returns to SelectRoulette and OK
			// moves on to Demonstration.
			string main_string = string.Format(Localization.Get("Message_ChargeRoulette_ConfirmPay"), ChargePrice, m_ChargeRouletteHeader.getCurrentRouletteName());
			string caution_string = Localization.Get("Message_ChargeRoulette_Caution");

			// ウインドウ生成
			float Height = 460.0f;
			float Top = 128;
			GameObject window   = genResultWindows("tutorial_window", new Rect(-600.0f, -Height / 2.0f, 1200.0f, Height));
			GameObject caption_bar = createResultBoard(caption_string);
			caption_bar.transform.parent = window.transform;
			caption_bar.transform.localPosition = new Vector3(0.0f, Height / 2.0f - 3.0f, -1.0f);
			Custom.Utility.set2D(window.gameObject, eLayout.CENTER, new Vector3(426.5f, Top + Height / 2.0f, -700.0f), Vector3.one, m_Parent);

			if (m_CostMode == eCostMode.Ticket)
			{
				main_string = string.Format(Localization.Get("Message_ChargeRoulette_ConfirmPayTicket"), Localization.Get(m_TicketItem.Name), m_ChargeRouletteHeader.getCurrentRouletteName());
				string ticket_text_string = string.Format(Localization.Get("Label_ChargeRoulette_TicketNumber"), Localization.Get(m_TicketItem.Name), m_TicketItem.Count);
				GameObject ticket_text = cTextObj.Generate(ticket_text_string, eOriginIs.CENTER);
				Custom.Utility.set2D(ticket_text, eLayout.CENTER, new Vector3(426.5f, Top + 212.0f, -750.0f), Vector3.one, window);
			}
			else
			{
				GameObject current_gem = cChaseDuelAtlas.instance.GenerateObj("roulette_jem", eOriginIs.CENTER, 0.0f, 0.0f, false);
				GameObject gem_left_text = cTextObj.Generate(Localization.Get("roulette_label_my_gems"), eOriginIs.RIGHT_MIDDLE);
				GameObject gem_right_text = cTextObj.Generate(Rebirth1.GM.cUserData.instance.crystal.ToString(), eOriginIs.LEFT_MIDDLE);
				Custom.Utility.set2D(current_gem, eLayout.CENTER, new Vector3(426.5f, Top + 212.0f, -750.0f), new Vector3(0.375f, 0.375f, 1.0f), window);
				Custom.Utility.set2D(gem_left_text, eLayout.CENTER, new Vector3(394.5f, Top + 212.0f, -750.0f), Vector3.one, window);
				Custom.Utility.set2D(gem_right_text, eLayout.CENTER, new Vector3(458.5f, Top + 212.0f, -750.0f), Vector3.one, window);
			}

			cTextObj text_gen = new cTextObj(new cTextObjParam(){fontSize = 32});
			GameObject text_obj = text_gen.GenerateObj(main_string, eOriginIs.LEFT_TOP);
			Custom.Utility.set2D(text_obj, eLayout.CENTER, new Vector3(100.0f, Top + 84.0f, -750.0f), Vector3.one, window);

			// 注意書き
			cTextObj caution_text_gen = new cTextObj(new cTextObjParam(){fontSize = 24});
			GameObject caution_text = caution_text_gen.GenerateObj(caution_string, eOriginIs.LEFT_TOP);
			Custom.Utility.set2D(caution_text, eLayout.CENTER, new Vector3(100.0f, Top + 344.0f, -750.0f), Vector3.one, window);

			// ウインドウ表示
			mbRouletteManager.playSe("se_ui_window_open");
			mbRouletteManager.Fade.obj.SetActive(true);
			{
				// Opening animation: the window's y scale grows linearly from 0 to 1 over 0.25
				// seconds and is clamped on the last frame so it ends exactly at 1; the closing
				// animation below runs the same curve in reverse.
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					yield return null;
				}
			}

			// 戻るボタン生成
			bool cancel = false;
			string cancel_string = Localization.Get("Label_ChargeRoulette_PayCancel");
			GameObject cancel_button = mbDuelButton.createButton(eHorizontalBar.GreenButton,  cancel_string, 
				delegate(GameObject obj)
				{
					if (!cancel)
					{
						mbRouletteManager.playSe("se_ui_select_no");
						cancel = true;
					}
				}
				, 256, 64);
			Custom.Utility.set2D(cancel_button.gameObject, eLayout.CENTER, new Vector3(246.5f, 414.0f, -900.0f), Vector3.one, m_Parent);

			// 決定ボタン生成
			bool decided = false;
			string decide_string = Localization.Get("Label_ChargeRoulette_PayOk");
			GameObject decide_button = mbDuelButton.createButton(eHorizontalBar.RedButton, decide_string, 
				delegate(GameObject obj)
				{
					if (!decided)
					{
						// 即決SE
						mbRouletteManager.playSe("se_ui_select_yes");
						decided = true;
					}
				}
				, 256, 64);
			Custom.Utility.set2D(decide_button.gameObject, eLayout.CENTER, new Vector3(606.5f, 414.0f, -900.0f), Vector3.one, m_Parent);

			while (!cancel && !decided) yield return null;

			// ロック
			decide_button.SetActive(false);
			// Buttons are hidden before the window closes, so no further taps are taken during the
			// animation.
			cancel_button.SetActive(false);
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, 1.0f - time / wait, 1.0f);
					yield return null;
				}
			}

			// 解放
			UnityEngine.Object.Destroy(window);
			UnityEngine.Object.Destroy(decide_button.gameObject);
			UnityEngine.Object.Destroy(cancel_button.gameObject);

			// キャンセルならセレクトへ
			if (cancel)
			{
				m_ChargePhase = eChargePhase.SelectRoulette;
			}
			else
			{
				// OKならば↓
				m_ChargePhase = eChargePhase.Demonstration;
			}
		}


		// チャージロレットジェム足りない
		private IEnumerator coroutineChargeGemShop()
		{
			// ループ準備
			m_ChargePhase = eChargePhase.SelectRoulette;

			// 文字生成
			string caption_string = Localization.Get("Label_ChargeRoulette_ConfirmLackGem");
			// The message is formatted with the price and roulette name, and the window shows the
			// player's current gem balance; the next phase was set to SelectRoulette before this,
			// so leaving the dialog returns to selection.
			string main_string = string.Format(Localization.Get(TAG1), ChargePrice, m_ChargeRouletteHeader.getCurrentRouletteName());
			
			// ウインドウ生成
			float Height = 256;
			GameObject window   = genResultWindows("tutorial_window", new Rect(-600.0f, -Height / 2.0f, 1200.0f, Height));
			GameObject caption_bar = createResultBoard(caption_string);
			caption_bar.transform.parent = window.transform;
			caption_bar.transform.localPosition = new Vector3(0.0f, Height / 2.0f - 3.0f, -1.0f);
			Custom.Utility.set2D(window.gameObject, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.one, m_Parent);

			cTextObj text_gen = new cTextObj(new cTextObjParam(){fontSize = 32});
			GameObject text_obj = text_gen.GenerateObj(main_string, eOriginIs.LEFT_TOP);
			Custom.Utility.set2D(text_obj, eLayout.CENTER, new Vector3(100.0f, 272.0f, -950.0f), Vector3.one, window);

			GameObject current_gem = cChaseDuelAtlas.instance.GenerateObj("roulette_jem", eOriginIs.CENTER, 0.0f, 0.0f, false);
			GameObject gem_left_text = cTextObj.Generate(Localization.Get("roulette_label_my_gems"), eOriginIs.RIGHT_MIDDLE);
			GameObject gem_right_text = cTextObj.Generate(Rebirth1.GM.cUserData.instance.crystal.ToString(), eOriginIs.LEFT_MIDDLE);
			Custom.Utility.set2D(current_gem, eLayout.CENTER, new Vector3(426.5f, 410.0f, -950.0f), new Vector3(0.375f, 0.375f, 1.0f), window);
			Custom.Utility.set2D(gem_left_text, eLayout.CENTER, new Vector3(394.5f, 410.0f, -950.0f), Vector3.one, window);
			Custom.Utility.set2D(gem_right_text, eLayout.CENTER, new Vector3(458.5f, 410.0f, -950.0f), Vector3.one, window);

			// ウインドウ表示
			mbRouletteManager.playSe("se_ui_window_open");
			mbRouletteManager.Fade.obj.SetActive(true);
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					yield return null;
				}
			}

			// 戻るボタン生成
			bool cancel = false;
			bool decided = false;
			GameObject cancel_button = null;
			GameObject decide_button = null;
			string cancel_string = Localization.Get(TAG2);
			// A single button, labelled by TAG2, is created here; its callback sets cancel, which
			// ends the wait below.
			cancel_button = mbDuelButton.createButton(eHorizontalBar.GreenButton,  cancel_string, 
				delegate(GameObject obj)
				{
					if (!cancel)
					{
						mbRouletteManager.playSe("se_ui_select_no");
						cancel = true;
					}
				}
				, 256, 64);
			Custom.Utility.set2D(cancel_button.gameObject, eLayout.CENTER, new Vector3(426.5f, 520.0f, -700.0f), Vector3.one, m_Parent);

			while (!cancel && !decided) yield return null;

			// ロック
			if (decide_button != null)
			{
				decide_button.SetActive(false);
			}
			if (cancel_button != null)
			{
				cancel_button.SetActive(false);
			}
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, 1.0f - time / wait, 1.0f);
					yield return null;
				}
			}

			// 解放
			GameObject.Destroy(window);
			if (decide_button != null)
			{
				GameObject.Destroy(decide_button.gameObject);
			}
			if (cancel_button != null)
			{
				GameObject.Destroy(cancel_button.gameObject);
			}

			// 最後にShop表示即終了
			if (decided)
			{
				// シーン切り替え
				cScreen.FadeOut();
				while (cScreen.IsFadeExec()) yield return null;

				// ルーレット隠す
				m_Parent.SetActive(false);

				// UIフィルター対策
				Camera ui_common_camera = null;
				float camera_depth = 85.0f;
				if (UniqueComponent<UI_Common>.Instance != null)
				{
					ui_common_camera = UniqueComponent<UI_Common>.Instance.getCamera();
					if (ui_common_camera != null)
					{
						camera_depth = ui_common_camera.depth;
						ui_common_camera.depth = 120.0f;
					}
				}

				// ショップ表示
				GameObject shop_obj = m_NguiObjects.getObject("Menu_Shop_Jem");
				UI_ShopJem shop = shop_obj.GetComponent<UI_ShopJem>();
				shop_obj.SetActive(true);

				// 戻るボタン生成
				mbDuelBackButton back_button = mbDuelBackButton.createObj();
				Custom.Utility.set2D(back_button.gameObject, eLayout.RIGHT, new Vector3(773.0f, 592.0f, -200.0f), Vector3.one, null);
				cLayout.SetScale(back_button.transform);

				// 初期化
				shop.setDuelBackButton(back_button);
				shop.onEnter(delegate
				{
				});

				UIPanel cache_panel = shop.GetComponent<UIPanel>();
				cache_panel.alpha = 1.0f;

				// フェードイン
				cScreen.FadeIn();
				mbRouletteManager.Fade.obj.SetActive(false);

				// 受付
				while (!back_button.IsEnd)
				{
					yield return null;
				}

				// 戻るボタンの効果音鳴らす
				mbRouletteManager.playSe("se_ui_back");

				// フェードアウト
				cScreen.FadeOut();
				while (cScreen.IsFadeExec()) yield return null;

				// 後片づけ
				shop.onLeave(delegate
				{
				});
				shop.gameObject.SetActive(false);
				UniqueComponent<GlobalFilter>.Instance.hide();
				UnityEngine.Object.Destroy(back_button.gameObject);

				// ここまで来たらフェードイン
				cScreen.FadeIn();

				// ルーレット再表示
				m_Parent.SetActive(true);

				if (m_BonusWindow != null)
				{
					m_BonusWindow.isTapped();
				}

				// UIフィルター対策
				if (ui_common_camera != null)
				{
					ui_common_camera.depth = camera_depth;
				}
			}

			yield return null;
		}


		// チャージロレットデモンストレーション
		private IEnumerator coroutineChargeDemonstration()
		{
			// ストップボタン再表示
			m_Stage.setStopButtonReStart();

			// ライト初期化
			m_Stage.setSpotLightAngle(0.0f);

			// The price is captured before the request, so the amount deducted after a successful
			// spin is the header's price at the start of the demonstration.
			int price = ChargePrice;

			// デバッグフラグで通信
			if (Rebirth1_Debug.cDebugSetting.isCCSMenu)
			{
				// BGM再生開始待ち
				do
				{
					// With isCCSMenu set, the request waits until the BGM is playing and hides the
					// fade by moving it to z -950. It then runs coroutineNetworkAccess, which
					// replaces m_RouletteData with the result of the request.
					yield return 0;
				} while (!cBgm.isPlaying);

				// 見た目を隠す
				Vector3 temp = mbRouletteManager.Fade.obj.transform.position;
				mbRouletteManager.Fade.obj.transform.position = new Vector3(temp.x, temp.y, -950.0f);

				// データ通信してルーレットリスト取得
				System.Collections.IEnumerator com = coroutineNetworkAccess();

				while (com.MoveNext()) yield return null;

				// On success, a ticket refresh coroutine is created but stepped only after every
				// charge item's icon has been requested and cIconManager reports that loading is
				// finished.
				if (m_ChargeRouletteListener.IsSuccess)
				{
					// チケットが使われていたら、所持数を更新する
					IEnumerator ticket_coroutine = coroutineGetTicket();

					// アイコンデータの読み込み
					for (int i = 0; i < ITEM_NUM; i++)
					{
						for (int j = 0; j < m_RouletteData.ChargeItems[i].Length; j++)
						{
							cRewardItem item = m_RouletteData.ChargeItems[i][j];
							if (item == null) continue;
							item.loadIcon();
						}
					}
					while (cIconManager.IsLoading())
					{
						yield return null;
					}

					while (ticket_coroutine.MoveNext()) yield return null;
				}

				UniqueComponent<NowLoading>.Instance.hide();

				// 表示を復帰
				mbRouletteManager.Fade.obj.transform.position = temp;
			}
			else
			{
				// Without isCCSMenu, a local listener is filled by debugSet and a single random
				// stop candidate is made, so the spin lands on that saucer.
				m_ChargeRouletteListener = new cChargeRouletteListener();

				// アイテム設定
				m_ChargeRouletteListener.debugSet(true);
				// 回転の位置設定
				m_RouletteData.StoppableIndexes = new long[]{UnityEngine.Random.Range(0, ITEM_NUM)};
			}

			// 失敗の場合は何かのエラー表示をして終了
			if (!m_ChargeRouletteListener.IsSuccess)
			{
				Logger.error("RequestHelper.roulette error: " + m_ChargeRouletteListener.ErrorCode);

				// A failed request ends the screen when the listener asks to return to the menu
				// and otherwise sends the player to the title; the gem deduction below is not
				// reached.
				if (m_ChargeRouletteListener.ReturnToMenu)
				{
					m_ChargePhase = eChargePhase.End;
				}
				else
				{
					m_ChargePhase = eChargePhase.GoTitle;
				}
				yield break;
			}

			// 成功ならジェムを支払う
			Rebirth1.GM.cUserData.instance.crystal -= price;


			// ヘッダをデモ終りまでは消しておく
			m_ChargeRouletteHeader.gameObject.SetActive(false);

			// アニメーション開始
			// ユニオンを一旦破棄してアイテムを生成
			{
				// For each saucer the old union is replaced by a new one on the off-saucer,
				// holding up to three thumbnails built from that saucer's ChargeItems row.
				// Thumbnails from the previous round are destroyed first, and the union is tilted
				// a further 30 degrees on x.
				for (int i = 0; i < ITEM_NUM; i++)
				{
					cMisc.DestroyObj(ref m_ItemUnions[i]);

					m_ItemUnions[i] = new GameObject("ItemUnion" + i);
					m_ItemUnions[i].transform.parent = m_Stage.m_OffSaucers[i].transform;
					m_ItemUnions[i].transform.localScale = new Vector3(0.00175f, 0.00175f, 0.0001f);
					m_ItemUnions[i].transform.localPosition = new Vector3(0.0f, 0.025f, 0.1f);

					for (int j = 0; j < SAUCER_ITEM_NUM; j++)
					{
						if (m_ChargeItemThumbnails[i,j] != null)
						{
							m_ChargeItemThumbnails[i,j].destroyView();
							m_ChargeItemThumbnails[i,j] = null;
						}

						if (j < m_RouletteData.ChargeItems[i].Length)
						{
							cRewardThumbnail thumb = new cRewardThumbnail();
							m_ChargeItemThumbnails[i,j] = thumb;
							thumb.setChargeRouletteMode();			// チャージロレット用モード
							thumb.setData(m_RouletteData.ChargeItems[i][j]);
							thumb.setEffect(m_Stage.m_BonusFlash);
							thumb.justOpen();

							GameObject go = thumb.getGameObject();
							var scale_temp = go.transform.localScale;
							go.transform.parent = m_ItemUnions[i].transform;
							go.transform.localPosition = new Vector3(0.0f, THUMBNAIL_Y, THUMBNAIL_Z);
							go.transform.localScale = scale_temp;
						}
					}

					cMisc.SetLayerRecursively(m_ItemUnions[i], eLayer.Default);

					m_ItemUnions[i].transform.localEulerAngles = m_ItemUnions[i].transform.localEulerAngles + new Vector3(30.0f, 0.0f, 0.0f);
				}
			}

			// デモ演出
			// タップポーズ(1F)
			yield return null;

			{
				// Spreads the thumbnails by row length. With two, the first moves to +33 and the
				// second to -33. With three, the first stays centred and the others move to -66
				// and +66. A single item stays where it is.
				for (int i = 0; i < ITEM_NUM; i++)
				{
					for (int j = 0; j < SAUCER_ITEM_NUM; j++)
					{
						if (j < m_RouletteData.ChargeItems[i].Length)
						{
							cRewardThumbnail thumb = m_ChargeItemThumbnails[i,j];
							switch (m_RouletteData.ChargeItems[i].Length)
							{
							case 2:
								if (j == 0) thumb.move(new Vector3(+33.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.25f, 0.0f);
								else		thumb.move(new Vector3(-33.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.25f, 0.0f);
							break;
							case 3:
								if (j == 1) thumb.move(new Vector3(-66.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.25f, 0.0f);
								if (j == 2) thumb.move(new Vector3(+66.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.25f, 0.0f);
							break;
							}
						}
					}
				}
			}

			// 匿名アイテム消去
			ejectAnonymouses();

			// ライトオン
			mbRouletteManager.Fade.obj.SetActive(false);
			m_Stage.m_BG_Color.m_color = new Color(0.35f, 0.35f, 0.35f, 1.0f);
			m_Stage.switchNeon(false);
			m_Stage.m_DirectionalLight.SetActive(false);
			m_Stage.switchSpotLight(1);
			mbRouletteManager.playSe("se_sys_roulette_remove_mask");

			// タップって書いてあるスプライト生成
			GameObject caption_belt = null;
			caption_belt = new GameObject();
			GameObject caption = cChaseDuelAtlas.instance.GenerateObj ("tap_to_roulette_start", eOriginIs.CENTER, 0.0f, 0.0f, false);

			Custom.Utility.set2D(caption_belt, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.zero, m_Parent);

			Custom.Utility.set2D(caption, eLayout.CENTER, new Vector3(426.5f, 320.0f, -910.0f), Vector3.one, caption_belt);

			mb2dBand band_script = caption_belt.AddComponent<mb2dBand>();
			band_script.open(0.25f);

			// タップ待ち
			while (!Common.anywhereClickDown())
			{
				yield return null;
			}

			mbRouletteManager.playSe("se_ui_tap_general");


			// タップ表示破棄
			band_script.close(0.25f);
			yield return null;

			// 回転開始
			m_Stage.switchSpotLight(2);

			// The charge spin turns the spotlight, not the table: 36 degrees per saucer, 540
			// degrees per second at full speed, and a 180-degree offset added to the start angle.
			float ItemTheta = 36.0f;
			float MaxSpeed = 540.0f;
			float ChargeOffsetTheta = 180.0f;

			// THETAからスポットライトが出発する角度に変換(5=右下)
			float start_angle = sliceAngle(-(m_FirstTurnOffset - 5) * ItemTheta + ChargeOffsetTheta);

			// 徐々に加速
			iAudioPlayer loop_se = mbRouletteManager.AudioStore.playSlot("se_sys_roulette_roll_loop", true);
			{
				float time = 0.0f;
				const float end = 0.75f;
				// Constant acceleration from rest: a = 540 / 0.75 = 720 degrees per second
				// squared, so the light covers a * t * t / 2 = 202.5 degrees during the
				// 0.75-second ramp.
				float a = MaxSpeed / end;
				float se_prev = 0.0f;
				while (time < end)
				{
					time +=  Time.deltaTime;
					if (time >= end) time = end;
					float w = 0.0f * time + a * (time * time) / 2.0f;
					m_Stage.setSpotLightAngle( sliceAngle(w + start_angle));

					if (w >= se_prev + ItemTheta)
					{
						se_prev += ItemTheta;
					}

					yield return null;
				}
			}

			// タップして止めれるようになるまで回転
			float next_time = 0.125f;
			{
				float time = 0.0f;
				const float time_limit = 10.0f;
				float blink_time = 0.0f;
				bool blink_flag = true;
				bool button_on_flag = false;
				float se_time = 0.0f;
				{
					float speed = MaxSpeed;

					const float stopable_time = 0.25f;
					while (true)
					{
						// A tap stops the spin only after the first 0.25 seconds, when the stop
						// button is shown. After 10 seconds the stop button starts blinking, and
						// the stage's isButtonStop can also end the spin.
						if (time > stopable_time)
						{
							if (!button_on_flag)
							{
								m_Stage.setStoptButtonActive(true);
								mbRouletteManager.playSe("se_sys_roulette_light_on");
								button_on_flag = true;
							}
							if (Common.anywhereClickDown())
							{
								m_Stage.setStoptButtonActive(false);
								mbRouletteManager.playSe("se_sys_roulette_push_start");
								break;
							}
						}

						if (time > time_limit)
						{
							if (m_Stage.isButtonStop())
							{
								m_Stage.setStoptButtonActive(false);
								mbRouletteManager.playSe("se_sys_roulette_push_start");
								break;
							}

							if (blink_flag == true)
							{
								m_Stage.startStopButtonBlink();
								blink_flag = false;
							}
						}

						time += Time.deltaTime;

						se_time += Time.deltaTime;
						if (se_time > next_time)
						{
							se_time -= next_time;
						}

						float angle_y = m_Stage.m_ChargeSpotLight.transform.eulerAngles.y;
						// At full speed the light advances speed * deltaTime from its current y
						// angle each frame.
						m_Stage.setSpotLightAngle(angle_y + speed * Time.deltaTime);
						yield return null;
					}

				}
			}

			// タップされたらストップ位置を決定
			int stop_index = decideStopIndex();

			// 当たりを決める
			m_RouletteData.LotteryIndex = (int)m_RouletteData.StoppableIndexes[stop_index];

			// 終了位置
			int end_index = m_RouletteData.LotteryIndex;

			int half_index = 5;

			float start_rotate_y = sliceAngle(m_Stage.m_ChargeSpotLight.transform.eulerAngles.y);
			float stop_rotate_y  = sliceAngle(end_index * ItemTheta);

			// 残り角度
			float rest = stop_rotate_y - start_rotate_y;

			// The remaining travel is made positive, raised by a full turn if it is below 270
			// degrees, and then raised by one more turn. The light therefore decelerates over 630
			// to just under 990 degrees.
			if (rest < 0.0f) rest += 360.0f;

			if (rest < 270.0f) rest += 360.0f;

			// さらに1回転
			rest += 360.0f;

			// たまに弱反応
			int pattern = 0;
			float rand = UnityEngine.Random.value;
			if (rand < 0.4f)
				pattern = -1;

			// 弱反応部分を微減する
			float margin = ItemTheta * pattern * UnityEngine.Random.Range(0.125f, 0.4375f);
			// With 40 percent chance pattern is -1 and margin is negative, -4.5 to -15.75 degrees,
			// so subtracting it makes the light pass the target before the bounce back below.
			rest -= margin;

			// 減速して止まる
			{
				float speed = MaxSpeed;
				float se_prev = 0.0f;
				{
					float time = 0.0f;
					// end = 2 * rest / speed, and a = 2 * (rest - speed * end) / end² simplifies
					// to -speed / end. Speed therefore falls linearly to zero exactly at end, and
					// w(end) = speed * end / 2 = rest. Example: rest 720 at 540 degrees per second
					// gives end 2.67 seconds.
					float end = ((rest / speed) * 2.0f);
					float a = 2.0f * (rest - speed * end) / (end * end);
					while (time < end)
					{
						time +=  Time.deltaTime;
						if (time >= end) time = end;
						float w = speed * time + a * (time * time) / 2.0f;
						m_Stage.setSpotLightAngle( sliceAngle(w + start_rotate_y));

						if (w >= se_prev + ItemTheta)
						{
							se_prev += ItemTheta;
						}

						yield return null;
					}
				}
			}

			// ここから戻ってパタン
			switch (pattern)
			{
			case -1:
			case 1:
				{
					// 基準点を再セット
					start_rotate_y = sliceAngle(m_Stage.m_ChargeSpotLight.transform.eulerAngles.y);

					// For the bounce, rest is the normalized signed gap back to the target,
					// negative after an overshoot. w = rest - rest * (1 - t/end)² eases from 0 to
					// rest over 0.25 seconds, slowing as it arrives.
					rest = sliceAngle(stop_rotate_y - start_rotate_y);

					// 0.25秒で戻る
					float time = 0.0f;
					float end = 0.25f;
					float se_prev = 0.0f;
					while (time < end)
					{
						time += Time.deltaTime;
						if (time >= end) time = end;

						// cos的な動きで減速
						float w = -rest * (time / end - 1.0f) * (time / end - 1.0f) + rest;
						m_Stage.setSpotLightAngle( sliceAngle(w + start_rotate_y));

						if (w >= se_prev + ItemTheta)
						{
							se_prev += ItemTheta;
						}

						yield return null;
					}
				}
				break;
			}

			// 効果音再生
			mbRouletteManager.playSe("se_sys_roulette_blink_last_02");

			// ループ切る
			loop_se.Stop();

			// BGM再生
			cBgm.Play(eBgmId.BGM_ROULETTE_FANFARE);

			// 回ってたアイテムを閉じる
			for (int i = 0; i < ITEM_NUM; i++)
			{
				// Thumbnails on every saucer except the winning one are closed.
				if (i == m_RouletteData.LotteryIndex) continue;
				for (int j = 0; j < SAUCER_ITEM_NUM; j++)
				{
					if (m_ChargeItemThumbnails[i,j] != null)
					{
						m_ChargeItemThumbnails[i,j].close();
					}
				}
			}

			{
				float t = 0.0f;
				const float end = 1.5f;
				while (t < end)
				{
					yield return null;
					t +=  Time.deltaTime;
				}
			}

			// 当たりアイテムを手前に移動
			GameObject get_item_object = m_ItemUnions[m_RouletteData.LotteryIndex];
			// The winning union is detached from its saucer and eased to a fixed world point.
			// ratio = (t / 0.35)² starts slow and speeds up, blending position, angles and scale
			// linearly. On the final frame the winning thumbnails switch to their last mode.
			get_item_object.transform.parent = null;
			cMisc.SetLayerRecursively(get_item_object, eLayer.EffectUnderGUI);
			Vector3 start_position = get_item_object.transform.position;
			Vector3 end_position = new Vector3(0.0f, 0.625f, 0.0f);
			Vector3 start_angles = get_item_object.transform.eulerAngles;
			Vector3 end_angles = new Vector3(30.0f, 0.0f, 0.0f);
			Vector3 start_scale = get_item_object.transform.localScale;
			Vector3 end_scale = new Vector3(0.015f, 0.015f, 0.00025f);
			{
				float end = 0.35f;
				{
					float time = 0.0f;
					while (time < end)
					{
						time +=  Time.deltaTime;
						if (time >= end)
						{
							time = end;

							for (int j = 0; j < SAUCER_ITEM_NUM; j++)
							{
								if (m_ChargeItemThumbnails[m_RouletteData.LotteryIndex,j] != null)
								{
									m_ChargeItemThumbnails[m_RouletteData.LotteryIndex,j].switchChargeRouletteLastMode();
								}
							}
						}

						float ratio = (time / end) * (time / end);
						get_item_object.transform.position = start_position * (1.0f - ratio) + end_position * ratio;
						get_item_object.transform.eulerAngles = start_angles * (1.0f - ratio) + end_angles * ratio;
						get_item_object.transform.localScale = start_scale * (1.0f - ratio) + end_scale * ratio;

						yield return null;
					}
				}
			}



			// 暗転させる(背景、メインスポットライト白のみ、GUIかける)
			mbRouletteManager.Fade.obj.layer = eLayer.mdl_enemy;
			mbRouletteManager.Fade.obj.SetActive(true);
			m_Stage.switchSpotLight(2);

			// 獲得アイテムが目立つエフェクト
			int rarity = 0;
			// Rarity comes from the response's IsRare when a response exists, otherwise it is
			// random 0 to 2; it selects both the stage effect and, through playRareSe, the sound.
			if (m_ChargeRouletteListener != null && m_ChargeRouletteListener.RouletteResponse != null)
			{
				rarity = (int)m_ChargeRouletteListener.RouletteResponse.IsRare;
			}
			else
			{
				rarity = UnityEngine.Random.Range(0, 3);
			}

			m_Stage.startGetEffect( rarity);

			// レア度で違う銅鑼エフェクトを再生
			playRareSe(rarity);

			{
				float t = 0.0f;
				const float end = 1.5f;
				while (t < end)
				{
					yield return null;
					t +=  Time.deltaTime;
				}
			}

			// アイテム獲得のような文言を表示
			cTextObjParam item_get_text_param = new cTextObjParam();
			cTextObj item_get_text_gen = new cTextObj(item_get_text_param);

			// The prize message is formatted with the listener's item name, and the window around
			// it is sized from the measured text width and height plus padding.
			string item_get_str = string.Format(Localization.Get("Message_ChargeRoulette_ItemGet"), m_ChargeRouletteListener.getItemName());

			GameObject item_get_text = item_get_text_gen.GenerateObj(item_get_str, eOriginIs.CENTER);

			GameObject item_get_window = cCommonWindow3.GenerateObj((int)item_get_text_gen.textWid + 64, (int)item_get_text_gen.textHei + 48+16, eOriginIs.CENTER);
			Custom.Utility.set2D(item_get_window, eLayout.CENTER, new Vector3(426.5f, 640.0f  - (item_get_text_gen.textHei + 32.0f) / 2.0f - 64.0f + 16.0f, -600.0f), Vector3.one, m_Parent);

			item_get_text.transform.parent = item_get_window.transform;
			item_get_text.transform.localScale = Vector3.one;
			item_get_text.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);

			// タップ待ち
			while (!Common.anywhereClickDown())
			{
				yield return null;
			}

			mbRouletteManager.playSe("se_ui_tap_general");

			// 後片づけ
			m_Stage.stopGetEffect();
			get_item_object.SetActive(false);

			// 完了
			if (Rebirth1_Debug.cDebugSetting.isCCSMenu && UniqueComponent<gv>.Instance.My.GiftCount >= UniqueComponent<gv>.Instance.My.LimitedGiftCount)
			{
				// A full gift box leads to the gift-box notice; otherwise the round loops back to
				// selection and the covering objects return to the saucers.
				m_ChargePhase = eChargePhase.GiftBoxFull;
			}
			else
			{
				m_ChargePhase = eChargePhase.SelectRoulette;
				enterAnonymouses();
			}

			cMisc.DestroyObj( ref caption_belt);
			cMisc.DestroyObj( ref item_get_window);

			// Restores the fade layer, directional light, neon and background colour changed for
			// the spin, so the next round starts from the normal look.
			mbRouletteManager.Fade.obj.layer = eLayer.GUI3D;
			m_Stage.m_DirectionalLight.SetActive(true);
			m_Stage.switchNeon(true);
			m_Stage.m_BG_Color.m_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}

		// チャージロレット贈り物いっぱい
		private IEnumerator coroutineChargeGiftBoxFull()
		{
			// 文字生成
			string caption_string = Localization.Get("Label_ChargeRoulette_ConfirmGiftBoxFull");
			// Tells the player the gift box is full. The OK button has no callback: any click ends
			// the wait, after which the screen ends with ReturnMenu set to the gift box menu.
			string main_string = string.Format(Localization.Get("Message_ChargeRoulette_ConfirmGiftBoxFull"), ChargePrice, m_ChargeRouletteHeader.getCurrentRouletteName());
			
			// ウインドウ生成
			float Height = 256;
			GameObject window   = genResultWindows("tutorial_window", new Rect(-600.0f, -Height / 2.0f, 1200.0f, Height));
			GameObject caption_bar = createResultBoard(caption_string);
			caption_bar.transform.parent = window.transform;
			caption_bar.transform.localPosition = new Vector3(0.0f, Height / 2.0f - 3.0f, -1.0f);
			Custom.Utility.set2D(window.gameObject, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.one, m_Parent);

			cTextObj text_gen = new cTextObj(new cTextObjParam(){fontSize = 32});
			GameObject text_obj = text_gen.GenerateObj(main_string, eOriginIs.LEFT_TOP);
			Custom.Utility.set2D(text_obj, eLayout.CENTER, new Vector3(100.0f, 272.0f, -950.0f), Vector3.one, window);

			string ok_string = Localization.Get("Label_ChargeRoulette_ConfirmGiftBoxFull_Ok");
			GameObject ok_button = mbDuelButton.createButton(eHorizontalBar.GreenButton,  ok_string, null, 256, 64);
			Custom.Utility.set2D(ok_button, eLayout.CENTER, new Vector3(426.5f, (640.0f + Height) / 2.0f + 48.0f, -950.0f), Vector3.one, m_Parent);

			// ウインドウ表示
			mbRouletteManager.playSe("se_ui_window_open");
			mbRouletteManager.Fade.obj.SetActive(true);
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					ok_button.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					yield return null;
				}
			}

			while (!Common.anywhereClick()) yield return null;

			mbRouletteManager.playSe("se_ui_select_yes");
			m_ChargePhase = eChargePhase.End;
			UniqueComponent<gv>.Instance.ReturnMenu = "Menu_Home_GiftBox";
			yield break;
		}

		// チャージロレットエラー
		private IEnumerator coroutineChargeError(string error_message)
		{
			// 文字生成
			string caption_string = Localization.Get("Label_ChargeRoulette_ErrorTitle");
			string main_string = error_message;
			
			// ウインドウ生成
			float Height = 256;
			GameObject window   = genResultWindows("tutorial_window", new Rect(-600.0f, -Height / 2.0f, 1200.0f, Height));
			GameObject caption_bar = createResultBoard(caption_string);
			caption_bar.transform.parent = window.transform;
			caption_bar.transform.localPosition = new Vector3(0.0f, Height / 2.0f - 3.0f, -1.0f);
			Custom.Utility.set2D(window.gameObject, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.one, m_Parent);

			cTextObj text_gen = new cTextObj(new cTextObjParam(){fontSize = 32});
			GameObject text_obj = text_gen.GenerateObj(main_string, eOriginIs.LEFT_TOP);
			Custom.Utility.set2D(text_obj, eLayout.CENTER, new Vector3(100.0f, 272.0f, -950.0f), Vector3.one, window);

			string ok_string = Localization.Get("Label_ChargeRoulette_Error_Ok");
			GameObject ok_button = mbDuelButton.createButton(eHorizontalBar.GreenButton,  ok_string, null, 256, 64);
			Custom.Utility.set2D(ok_button, eLayout.CENTER, new Vector3(426.5f, (640.0f + Height) / 2.0f + 48.0f, -950.0f), Vector3.one, m_Parent);

			// ウインドウ表示
			mbRouletteManager.playSe("se_ui_window_open");
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					ok_button.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					yield return null;
				}
			}

			while (!Common.anywhereClick()) yield return null;

			mbRouletteManager.playSe("se_ui_select_yes");

			// ウインドウ消去
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, 1.0f - time / wait, 1.0f);
					ok_button.transform.localScale = new Vector3(1.0f, 1.0f - time / wait, 1.0f);
					yield return null;
				}
			}
			cMisc.DestroyObj(ref window);
			cMisc.DestroyObj(ref ok_button);

			yield break;
		}

		// チャージロレット通信
		public IEnumerator coroutineNetworkAccess()
		{
			// Sends the spin request for the header's selected roulette with the held ticket, if
			// any. On failure it hides the loading indicator and the fade so the MessageBox is
			// visible, waits for it to close, and restores the fade. The request is sent again
			// while the listener reports IsRetry.
			List<RouletteInfo> roulette_list = UniqueComponent<gv>.Instance.ChargeRouletteInfoList;
			RouletteInfo roulette_info = roulette_list[m_ChargeRouletteHeader.SelectIndex];

			while (true)
			{
				// ロード表示
				UniqueComponent<NowLoading>.Instance.show();

				// データ取得API
				m_ChargeRouletteListener = new cChargeRouletteListener();
				RequestHelper.roulette(m_ChargeRouletteListener, roulette_info.Id, m_TicketItem);

				// 待つ
				while (!m_ChargeRouletteListener.IsEnd) yield return null;

				if (!m_ChargeRouletteListener.IsSuccess)
				{
					// ロード表示
					UniqueComponent<NowLoading>.Instance.hide();

					// マスクをのける
					mbRouletteManager.Fade.obj.SetActive(false);

					// ポップアップ表示
					if (UniqueComponent<MessageBox>.Instance!=null)
					{
						while (UniqueComponent<MessageBox>.Instance.isActiveAndEnabled == true)
						{
							yield return null;
						}
					}

					// マスクを戻す
					mbRouletteManager.Fade.obj.SetActive(true);
				}

				if(m_ChargeRouletteListener.IsRetry==false)
				{
					break;
				}
			}

			// m_RouletteData is replaced with the listener's data after the loop;
			// coroutineChargeDemonstration checks IsSuccess before using it.
			m_RouletteData = m_ChargeRouletteListener.RouletteData;
		}

		// チャージロレット贈り物警告
		private IEnumerator coroutineCautionGiftBox()
		{
			// ここで隠さないと暗いのにかぶさる
			mbRouletteManager.Fade.obj.SetActive(true);

			// 文字生成
			long current_gift = 45;
			// Without isCCSMenu the counts shown are the fixed 45 and 50; with it they are the
			// player's gift count and limit.
			long max_gift = 50;
			if(Rebirth1_Debug.cDebugSetting.isCCSMenu)
			{
				current_gift = UniqueComponent<gv>.Instance.My.GiftCount;
				max_gift = UniqueComponent<gv>.Instance.My.LimitedGiftCount;
			}

			string main_string = string.Format(Localization.Get("Label_ChargeRoulette_CautionGiftBoxMessage"), current_gift, max_gift);
			string caption_string = Localization.Get("Label_ChargeRoulette_CautionGiftBoxTitle");
			
			// ウインドウ生成
			float Height = 256;
			GameObject window   = genResultWindows("tutorial_window", new Rect(-600.0f, -Height / 2.0f, 1200.0f, Height));
			GameObject caption_bar = createResultBoard(caption_string);
			caption_bar.transform.parent = window.transform;
			caption_bar.transform.localPosition = new Vector3(0.0f, Height / 2.0f - 3.0f, -1.0f);
			Custom.Utility.set2D(window.gameObject, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.one, m_Parent);

			cTextObj text_gen = new cTextObj(new cTextObjParam(){fontSize = 24});
			GameObject text_obj = text_gen.GenerateObj(main_string, eOriginIs.LEFT_TOP);
			Custom.Utility.set2D(text_obj, eLayout.CENTER, new Vector3(100.0f, 272.0f, -950.0f), Vector3.one, window);

			// 戻るボタン生成
			bool cancel = false;
			string cancel_string = Localization.Get("Label_ChargeRoulette_CautionGiftBox_Ok");
			GameObject cancel_button = mbDuelButton.createButton(eHorizontalBar.GreenButton,  cancel_string, 
				delegate(GameObject obj)
				{
					if (!cancel)
					{
						mbRouletteManager.playSe("se_ui_select_yes");
						cancel = true;
					}
				}
				, 256, 64);
			Custom.Utility.set2D(cancel_button.gameObject, eLayout.CENTER, new Vector3(246.5f, 520.0f, -700.0f), Vector3.one, m_Parent);

			// 決定ボタン生成
			bool decided = false;
			string decide_string = Localization.Get("Label_ChargeRoulette_CautionGiftBox_ToGiftBox");
			GameObject decide_button = mbDuelButton.createButton(eHorizontalBar.BlueButton, decide_string, 
				delegate(GameObject obj)
				{
					if (!decided)
					{
						// 即決SE
						mbRouletteManager.playSe("se_ui_select_yes");
						decided = true;
					}
				}
				, 256, 64);
			Custom.Utility.set2D(decide_button.gameObject, eLayout.CENTER, new Vector3(606.5f, 520.0f, -700.0f), Vector3.one, m_Parent);

			// ウインドウ表示
			mbRouletteManager.playSe("se_ui_window_open");
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					decide_button.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					cancel_button.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					yield return null;
				}
			}

			// 受付
			while (!cancel && !decided) yield return null;

			// ロック
			decide_button.SetActive(false);
			cancel_button.SetActive(false);
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, 1.0f - time / wait, 1.0f);
					yield return null;
				}
			}

			// 解放
			cMisc.DestroyObj(ref window);
			cMisc.DestroyObj(ref decide_button);
			cMisc.DestroyObj(ref cancel_button);

			// The first button continues to payment confirmation; the second ends the screen and
			// sets ReturnMenu so the gift box menu follows.
			if (cancel)
			{
				// キャンセルを押したら次の判定へ
				m_ChargePhase = eChargePhase.ConfirmPay;
			}
			else
			{
				// 贈り物ボタンなら終わり
				m_ChargePhase = eChargePhase.End;
				UniqueComponent<gv>.Instance.ReturnMenu = "Menu_Home_GiftBox";
			}

			yield break;
		}

		// チケット取得
		private IEnumerator coroutineGetTicket()
		{
			// 本番用チェック
			if (Rebirth1_Debug.cDebugSetting.isCCSMenu)
			{
				// With isCCSMenu set, reads the ticket id of the selected roulette. An id that
				// parses to a positive integer is fetched into m_TicketItem. Anything else,
				// including an unparsable id, which parses to -1, clears it. Without the flag
				// m_TicketItem is left unchanged.
				string ticket_id = UniqueComponent<gv>.Instance.ChargeRouletteInfoList[UniqueComponent<gv>.Instance.SelectedChargeRouletteIndex].TicketId;
				if (Rebirth1.Sys.cMisc.intParse(ticket_id, -1) > 0)
				{
					cItemGetListener listener = new cItemGetListener();
					RequestHelper.getItem(listener, ticket_id);
					while (!listener.IsEnd) yield return null;
					m_TicketItem = listener.GetItem;
				}
				else
				{
					m_TicketItem = null;
				}
			}
		}

		/// <summary>
		/// 匿名アイテムを排出
		/// </summary>
		private void ejectAnonymouses()
		{
			// Null entries are skipped here and in enterAnonymouses.
			if (m_ChargeRouletteAnonymouses == null) return;
			for (int i = 0; i < m_ChargeRouletteAnonymouses.Length; i++)
			{
				if (m_ChargeRouletteAnonymouses[i] != null)
				{
					m_ChargeRouletteAnonymouses[i].eject();
				}
			}
		}

		/// <summary>
		/// 匿名アイテムを戻す
		/// </summary>
		private void enterAnonymouses()
		{
			if (m_ChargeRouletteAnonymouses == null) return;
			for (int i = 0; i < m_ChargeRouletteAnonymouses.Length; i++)
			{
				if (m_ChargeRouletteAnonymouses[i] != null)
				{
					m_ChargeRouletteAnonymouses[i].enter();
				}
			}
		}

		// レアが当たった時のSE
		private void playRareSe(int rarity)
		{
			string se_name = null;
			// Rarity 1 and 2 pick their own sounds; 0 and any other value fall to the default.
			switch (rarity)
			{
				default:	se_name = "se_sys_roulette_twinkle_cheap";		break;		// ブロンズ(銅鑼)
				case 1:	se_name = "se_sys_roulette_twinkle_middle";		break;		// シルバー(銅鑼)
				case 2:	se_name = "se_sys_roulette_twinkle_gourjeus";	break;		// ゴールド(銅鑼)
			}
			mbRouletteManager.playSe(se_name);
		}

		////////////////////////////////
		// inner method
		////////////////////////////////
		// コルーチン
		private IEnumerator coroutine()
		{
			// Result-mode sequence: bonus gauge, optional bonus treasure and rare-drop reveals,
			// the rarest-item notice and the spin, then selection and confirmation. A recorded
			// stop index from an earlier run replaces everything before selection with
			// coroutineSkipTurn.
			m_Phase = ePhase.None;

			// BGM初期化
			cBgm.Preload(eBgmId.BGM_ROULETTE_FANFARE);

			// The fade object is moved to z 0 and shown during the gauge stage; it is hidden and
			// its position restored once the gauge is done.
			Vector3 temp = mbRouletteManager.Fade.obj.transform.position;
			mbRouletteManager.Fade.obj.transform.position = new Vector3(temp.x, temp.y, 0.0f);
			mbRouletteManager.Fade.obj.SetActive(true);

			// A recorded stop index that no longer fits the candidate list is discarded, so the
			// full sequence runs instead of the skip path.
			if (StopIndexRecord >= 0 && StopIndexRecord >= m_RouletteData.StoppableIndexes.Length)
			{
				Logger.error("RouletteStopIndex is over candidate list. (" + StopIndexRecord + ")");
				StopIndexRecord = -1;
			}

			if (StopIndexRecord >= 0)
			{
				// 回転座標の指定があるので派生処理を実行
				{
					System.Collections.IEnumerator cor = coroutineSkipTurn();
					while (cor.MoveNext()) yield return null;		// skipTurnが終了するまで待つ
				}
			}
			else
			{
				//----
				cBgm.Play(eBgmId.BGM_ROULETTE);
	
				if (cScreen.IsFade())
				{
					cScreen.WhiteIn(0.5f);
	
					while(cScreen.IsFade()) 
						yield return null;
				}
	
				//----
				if (m_BonusGauge!=null)
				{
					if (m_BonusGauge.IsSkipMode==true)
					{
						m_BonusGauge.skip();
					}
					else
					{
						m_BonusGauge.start();
	
						bool is_bonus = false;
	
						// The gauge is watched until it ends. Reaching its Bonus phase breaks out
						// early, runs coroutineBonus with the fade hidden, and then resumes the
						// gauge with play until it ends.
						while (m_BonusGauge.isEnd()==false)
						{
							if (m_BonusGauge.getPhase() == mbRouletteBonusGauge.ePhase.Bonus)
							{
								is_bonus = true;
								break;
							}
	
							yield return null;
						}
	
						if (is_bonus)
						{
							mbRouletteManager.Fade.obj.SetActive(false);
	
							{
								System.Collections.IEnumerator cor = coroutineBonus();
								while (cor.MoveNext()) yield return null;
							}
	
							m_BonusGauge.play();
							while (m_BonusGauge.isEnd()==false)
								yield return null;
						}
					}
				}
				mbRouletteManager.Fade.obj.SetActive(false);
				mbRouletteManager.Fade.obj.transform.position = temp;



				// レアドロップ演出
				if (m_RouletteData.RareDrops != null && m_RouletteData.RareDropIndexes != null)
				{
					// Rare drops are revealed only when both the drop list and its indexes exist,
					// the same condition the constructor used to create the drop box.
					m_Phase = ePhase.AddDropItem;

					{
						System.Collections.IEnumerator cor = coroutineDropItem();
						while (cor.MoveNext()) yield return null;
					}
				}

				// ボーナスゲージ片づけ
				m_BonusGauge.destroy();
				m_BonusGauge = null;

				// レアアイテム演出
				m_Phase = ePhase.CaitSith;
				{
					System.Collections.IEnumerator cor = coroutineCaitSith();
					while (cor.MoveNext()) yield return null;
				}
			}

			// 選択フェーズ
			m_Phase = ePhase.Select;
			{
				System.Collections.IEnumerator cor = coroutineSelectItem();
				while (cor.MoveNext()) yield return null;
			}

			// 決定したので通信して演出
			m_Phase = ePhase.ConfirmDecide;
			{
				System.Collections.IEnumerator cor = coroutineConfirm();
				while (cor.MoveNext()) yield return null;
			}

			// The record is cleared once the rewards are confirmed, so a later run starts with a
			// full spin.
			StopIndexRecord = -1;

			IsEnd = true;

		}


		// スプレッドアイテム
		private IEnumerator coroutineSpreadItems()
		{
			// タップポーズ
			yield return null;
			yield return null;

			mbRouletteManager.playSe("se_sys_roulette_set_reward");

			for (int i = 0; i < ITEM_NUM; i++)
			{
				m_Items[i].open();

				// 時間待ち(1/8秒後に追加)
				{
					float t = 0.0f;
					const float end = 0.125f;
					while (t < end)
					{
						yield return null;
						t +=  Time.deltaTime;
					}
				}
			}

			// 時間待ち
			{
				float t = 0.0f;
				const float end = 0.5f;
				while (t < end)
				{
					yield return null;
					t +=  Time.deltaTime;
				}
			}
		}


		// ボーナス演出(ボーナスゲージから呼び出す)
		private IEnumerator coroutineBonus()
		{
			// Shows the bonus banner: it opens over 0.125 seconds and stays 1.5 seconds, then the
			// band waits 1.75 seconds and closes itself. The bonus cursor and a looping sound run
			// while the treasures appear one by one, in the order given by the timing table.
			mb2dBand caption_script = null;
			GameObject band = null;
				band = new GameObject();

				// ボーナスのメッセージ
				GameObject caption = cChaseDuelAtlas.instance.GenerateObj ("roulette_bonus", eOriginIs.CENTER, 0.0f, 0.0f, false);

				Custom.Utility.set2D(band, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.zero, m_Parent);

				Custom.Utility.set2D(caption, eLayout.CENTER, new Vector3(426.5f, 320.0f, -910.0f), Vector3.one, band);

				mbRouletteManager.playSe("se_sys_roulette_info_bonus");

				{
					float t = 0.0f;
					const float end = 0.125f;
					while (t < end)
					{
						band.transform.localScale = new Vector3(1.0f, t / end, 1.0f);
						yield return null;
						t +=  Time.deltaTime;
					}
				}
				band.transform.localScale = Vector3.one;

				caption_script = band.AddComponent<mb2dBand>();

				{
					float t = 0.0f;
					const float end = 1.5f;
					while (t < end)
					{
						yield return null;
						t +=  Time.deltaTime;
					}
				}
				caption_script.wait( 1.75f);
				caption_script.close(0.125f);

			// 枠追加
			m_Stage.m_BonusCursor.SetActive(true);
			iAudioPlayer se_player = mbRouletteManager.AudioStore.playSlot("se_sys_roulette_light_fly_loop", true);

			// ここから演出
			setTreasurePosition();

			// 時差の計算のために、枠が移動する時間を計算
			float[] time_table = new float[ITEM_NUM]
			{
				1.1f, 1.0f,  0.9f,  0.8f,  1.91f,
				// 真ん中
				1.8f, 1.67f, 1.53f, 1.40f, 1.23f,
			};

			// アイテム動かす
			{
				float t = 0.0f;
				const float end = 3.0f;	// 枠が回っている時間を想定
				while (t < end)
				{
					for (int i = 0; i < ITEM_NUM; i++)
					{
						if (m_AdditionalItems[i] == null) continue;

						int bonus_index = m_RouletteData.TreasureIndexes[i];
						// time_index converts the saucer into its place around the table at the
						// start angle: (bonus_index - m_FirstTurnOffset + 5 + 10) % 10. With
						// offset 2, saucer 4 gives 7, so its treasure opens at 1.53 seconds. The
						// entry is then set to float.MaxValue so it fires once.
						int time_index = (bonus_index - m_FirstTurnOffset + 5 + ITEM_NUM) % ITEM_NUM;
						if (t >= time_table[time_index])
						{
							m_AdditionalItems[i].open();

							// The main item slides to +33 beside the treasure that
							// setTreasurePosition placed at -33.
							m_Items[bonus_index].move(new Vector3(+33.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.25f, 0.75f);

							time_table[time_index] = float.MaxValue;
						}
					}

					yield return null;
					t +=  Time.deltaTime;
				}
			}

			// ループSE停止
			if (se_player!=null) se_player.Stop();

			Custom.Utility.destroy(ref band);
		}


		// レアドロップ演出(ボーナスゲージから呼び出す)
		private IEnumerator coroutineDropItem()
		{
			// ドロップ演出の再生
			mb2dBand caption_script = null;
			// Shows the rare-bonus banner, then lowers the drop box, attaches the rare drops to
			// their saucers, and fires the flash. Each drop opens at its time in the table below,
			// found from its saucer as in coroutineBonus. The box and flash are destroyed after a
			// further half second.
			GameObject band = null;
				band = new GameObject();

				// レアドロップのメッセージ
				GameObject caption = cChaseDuelAtlas.instance.GenerateObj ("roulette_rarebonus", eOriginIs.CENTER, 0.0f, 0.0f, false);

				Custom.Utility.set2D(band, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.zero, m_Parent);

				Custom.Utility.set2D(caption, eLayout.CENTER, new Vector3(426.5f, 320.0f, -910.0f), Vector3.one, band);

				mbRouletteManager.playSe("se_sys_get_present");
				{
					float t = 0.0f;
					const float end = 0.125f;
					while (t < end)
					{
						band.transform.localScale = new Vector3(1.0f, t / end, 1.0f);
						yield return null;
						t +=  Time.deltaTime;
					}
				}
				band.transform.localScale = Vector3.one;

				caption_script = band.AddComponent<mb2dBand>();

				{
					float t = 0.0f;
					const float end = 1.5f;
					while (t < end)
					{
						yield return null;
						t +=  Time.deltaTime;
					}
				}
				caption_script.wait( 1.25f);
				caption_script.close(0.125f);
				
				// 溜め
				{
					float t = 0.0f;
					const float end = 0.25f;
					while (t < end)
					{
						yield return null;
						t +=  Time.deltaTime;
					}
				}

			// 爆発エフェクト
			mbRouletteRareDropFlash flash = m_Stage.m_RareDropFlash.AddComponent<mbRouletteRareDropFlash>();

			// 箱下げる
			m_RareDropBox.end();

			// レアドロップを配置
			setRareDropPosition();

			mbRouletteManager.playSe("se_sys_roulette_info_bonus");

			// 爆発
			flash.start();

			// アイテム動かす
			float[] time_table = new float[ITEM_NUM]
			{
				1.7f, 1.6f, 1.5f, 1.3f, 1.0f, 0.9f, 0.7f, 0.5f, 0.3f, 1.8f
			};

			{
				float t = 0.0f;
				const float end = 3.0f;	// 枠が回っている時間を想定
				while (t < end)
				{
					for (int i = 0; i < ITEM_NUM; i++)
					{
						if (m_RareDrops[i] == null) continue;

						int bonus_index = m_RouletteData.RareDropIndexes[i];
						int time_index = (bonus_index - m_FirstTurnOffset + 5 + ITEM_NUM) % ITEM_NUM;
						if (t >= time_table[time_index])
						{
							m_RareDrops[i].open();

							var addition = getAdditionItem(bonus_index);
							// With a treasure also on the saucer, the three items end at -66, 0
							// and +66; otherwise the main item and the rare drop end at -33 and
							// +33.
							if (addition != null)
							{
								// 付加報酬あり = 移動は2段階
								addition.move(new Vector3(-66.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.25f, 0.75f);
								m_Items[bonus_index].move(new Vector3(0.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.25f, 0.75f);
							}
							else
							{
								// 付加報酬なし = 移動は1段階
								m_Items[bonus_index].move(new Vector3(-33.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.25f, 0.75f);
							}

							time_table[time_index] = float.MaxValue;
						}
					}

					yield return null;
					t +=  Time.deltaTime;
				}
			}

			// 演出完了
			{
				float t = 0.0f;
				const float end = 0.5f;
				while (t < end)
				{
					yield return null;
					t +=  Time.deltaTime;
				}
			}

			// 箱片付ける
			m_RareDropBox.destory();

			// フラッシュ片付ける
			flash.destory();

			Custom.Utility.destroy(ref band);
		}


		// キャトシー演出
		private IEnumerator coroutineCaitSith()
		{
			// When a rarest item exists, opens the bonus information window and raises the rare
			// arrows on every thumbnail, then waits for a click or three seconds before closing
			// them. The table then spins and stops on a candidate saucer chosen when the player
			// taps.
			if (m_RouletteData.RarestItem != null)
			{
				m_BonusWindow = mbBonusInformationWindow.createObj(m_Parent, 
									m_RouletteData.RarestItem,
									m_RouletteData.ProductItem,
									m_RouletteData.RestRarestItem,
									m_RouletteData.Flag);

				mbRouletteManager.playSe("se_sys_roulette_display_bonus");
				{
					float t = 0.0f;
					const float end = 0.25f;
					while (t < end)
					{
						yield return null;
						t +=  Time.deltaTime;
					}
				}

				// start action
				m_BonusWindow.popupRareArrow();

				for (int i = 0; i < m_Items.Length; i++)
				{
					if (m_Items[i] != null)
						m_Items[i].popupRareArrow();
				}
				for (int i = 0; i < m_AdditionalItems.Length; i++)
				{
					if (m_AdditionalItems[i] != null)
						m_AdditionalItems[i].popupRareArrow();
				}
				for (int i = 0; i < m_RareDrops.Length; i++)
				{
					if (m_RareDrops[i] != null)
						m_RareDrops[i].popupRareArrow();
				}

				// wait tap(3秒経過で勝手に終了)
				{
					float t = 0.0f;
					const float end = 3.0f;
					while (t < end)
					{
						if (Common.anywhereClick()) break;

						yield return null;
						t +=  Time.deltaTime;
					}
				}

				// close action
				m_BonusWindow.closeRareArrow();

				for (int i = 0; i < m_Items.Length; i++)
				{
					if (m_Items[i] != null)
						m_Items[i].EndRare = true;
				}
				for (int i = 0; i < m_AdditionalItems.Length; i++)
				{
					if (m_AdditionalItems[i] != null)
						m_AdditionalItems[i].EndRare = true;
				}
				for (int i = 0; i < m_RareDrops.Length; i++)
				{
					if (m_RareDrops[i] != null)
						m_RareDrops[i].EndRare = true;
				}
			}

			// スタートのメッセージ
			mb2dBand caption_script = null;
			GameObject band = null;
			GameObject tutorial_finger = null;

			// チュートリアル
			if( isTutorial())
			{
				{
					System.Collections.IEnumerator cor = showTutorial("roulette_tutorial_start_");
					while (cor.MoveNext()) yield return null;
				}

				// The tutorial finger is prepared here, shown once the stop button appears, and
				// hidden when the spin is stopped.
				tutorial_finger = m_NguiObjects.getObject("UI_TutorialIconFingerItem");
				if(tutorial_finger != null)
				{
					UI_TutorialIconFingerItem script = tutorial_finger.GetComponent<UI_TutorialIconFingerItem>();
					script.initialize( true, UI_TutorialIconFingerItem.Direction.Upper);
				}
			}

			m_StopMarker.open();

				band = new GameObject();

				// スタートのメッセージ
				GameObject caption = cChaseDuelAtlas.instance.GenerateObj ("roulette_start", eOriginIs.CENTER, 0.0f, 0.0f, false);

				Custom.Utility.set2D(band, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.zero, m_Parent);

				Custom.Utility.set2D(caption, eLayout.CENTER, new Vector3(426.5f, 320.0f, -910.0f), Vector3.one, band);

			mbRouletteManager.playSe("se_sys_roulette_info");

			caption_script = band.AddComponent<mb2dBand>();
			caption_script.open(0.25f);

			// 回転開始
			float ItemTheta = 36.0f;

			// The result spin turns the table at up to 240 degrees per second. The acceleration
			// ramp covers 320 * 0.75² / 2 = 90 degrees, and a tick sound plays each time another
			// 36 degrees, one saucer, has passed.
			float MaxSpeed = 240.0f;

			// THETAからスポットライトが出発する角度に変換(5=右下)
			float start_angle = sliceAngle(-(m_FirstTurnOffset - 5) * ItemTheta);

			// 徐々に加速
			{
				float time = 0.0f;
				const float end = 0.75f;
				float a = MaxSpeed / end;
				float se_prev = 0.0f;
				while (time < end)
				{
					time +=  Time.deltaTime;
					if (time >= end) time = end;
					float w = 0.0f * time + a * (time * time) / 2.0f;
					m_Stage.setTableTurn( sliceAngle(w + start_angle));

					if (w >= se_prev + ItemTheta)
					{
						se_prev += ItemTheta;
						mbRouletteManager.playSe("se_sys_roulette_blink");
					}

					yield return null;
				}
			}

			if (caption_script!=null)
				caption_script.close(0.25f);
			caption_script=null;


			// タップして止めれるようになるまで回転
			float next_time = 0.125f;
			{
				float time = 0.0f;
				const float time_limit = 10.0f;
				float blink_time = 0.0f;
				bool blink_flag = true;
				bool button_on_flag = false;
				float se_time = 0.0f;
				{
					float speed = MaxSpeed;

					const float stopable_time = 0.25f;
					while (true)
					{
						if (time > stopable_time)
						{
							if (!button_on_flag)
							{
								m_Stage.setStoptButtonActive(true);
								mbRouletteManager.playSe("se_sys_roulette_light_on");
								button_on_flag = true;

								if(tutorial_finger != null)
								{
									tutorial_finger.SetActive(true);
								}
							}
							if (Common.anywhereClickDown())
							{
								m_Stage.setStoptButtonActive(false);
								mbRouletteManager.playSe("se_sys_roulette_push_start");

								if(tutorial_finger != null)
								{
									tutorial_finger.SetActive(false);
								}

								break;
							}
						}

						if (time > time_limit)
						{
							if (m_Stage.isButtonStop())
							{
								m_Stage.setStoptButtonActive(false);
								mbRouletteManager.playSe("se_sys_roulette_push_start");
								if(tutorial_finger != null)
								{
									tutorial_finger.SetActive(false);
								}
								break;
							}

							if (blink_flag == true)
							{
								m_Stage.startStopButtonBlink();
								blink_flag = false;
							}
						}

						time += Time.deltaTime;

						// tap, tap
						se_time += Time.deltaTime;
						// During the constant-speed phase the tick is timed instead, once per
						// 0.125 seconds, with the remainder carried over.
						if (se_time > next_time)
						{
							se_time -= next_time;
							mbRouletteManager.playSe("se_sys_roulette_blink");
						}

						float angle_y = m_Stage.getTableTurn();
						m_Stage.setTableTurn(angle_y + speed * Time.deltaTime);
						yield return null;
					}

				}
			}


			// タップされたらストップ位置を決定
			int stop_index = decideStopIndex();
			// The chosen candidate becomes the lottery saucer and its candidate position is
			// recorded at once, so a restart from this point goes straight to selection with the
			// same result.
			m_RouletteData.LotteryIndex = (int)m_RouletteData.StoppableIndexes[stop_index];

			StopIndexRecord = stop_index;

			// 終了位置
			int end_index = m_RouletteData.LotteryIndex;

			int half_index = 5;

			float start_rotate_y = sliceAngle(m_Stage.m_TurnTable.transform.eulerAngles.y);
			// The table angle that brings end_index under the marker is -(end_index - 5) * 36, the
			// formula the constructor uses for the start offset. Example: start 30, saucer 3 gives
			// 72, so rest is 42. Unlike the charge spin, no extra turns are added.
			float stop_rotate_y  = sliceAngle(-(end_index - half_index) * ItemTheta);

			float rest = stop_rotate_y - start_rotate_y;
			if (rest < 0.0f) rest += 360.0f;

			// たまに弱反応
			int pattern = 0;
			float rand = UnityEngine.Random.value;
			if (rand < 0.4f)
				pattern = -1;

			// Same overshoot as the charge spin: with 40 percent chance the table passes the
			// target by 4.5 to 15.75 degrees before the 0.25-second bounce back.
			float margin = ItemTheta * pattern * UnityEngine.Random.Range(0.125f, 0.4375f);
			rest -= margin;

			{
				float speed = MaxSpeed;
				float se_prev = 0.0f;
				{
					float time = 0.0f;
					// Same linear deceleration as the charge spin, with end = 2 * rest / 240.
					// Example: rest 51 after a 9-degree overshoot gives end 0.425 seconds.
					float end = ((rest / speed) * 2.0f);
					float a = 2.0f * (rest - speed * end) / (end * end);
					while (time < end)
					{
						time +=  Time.deltaTime;
						if (time >= end) time = end;
						float w = speed * time + a * (time * time) / 2.0f;
						m_Stage.setTableTurn( sliceAngle(w + start_rotate_y));

						if (w >= se_prev + ItemTheta)
						{
							se_prev += ItemTheta;
							mbRouletteManager.playSe("se_sys_roulette_blink");
						}

						yield return null;
					}
				}
			}

			// ここから戻ってパタン
			switch (pattern)
			{
			case -1:
			case 1:
				{
					// 基準点を再セット
					start_rotate_y = sliceAngle(m_Stage.m_TurnTable.transform.eulerAngles.y);

					rest = sliceAngle(stop_rotate_y - start_rotate_y);

					// 0.25秒で戻る
					float time = 0.0f;
					float end = 0.25f;
					float se_prev = 0.0f;
					while (time < end)
					{
						time +=  Time.deltaTime;
						if (time >= end) time = end;

						// cos的な動きで減速
						float w = -rest * (time / end - 1.0f) * (time / end - 1.0f) + rest;
						m_Stage.setTableTurn( sliceAngle(w + start_rotate_y));

						if (w >= se_prev + ItemTheta)
						{
							se_prev += ItemTheta;
							mbRouletteManager.playSe("se_sys_roulette_blink");
						}

						yield return null;
					}
				}
				break;
			}

			// アイテム情報更新
			for (int i = 0; i < ITEM_NUM; i++)
				m_Statuses[i] = eThumbnailStatus.Selectable;

			// サークルからstatusを反映
			selectFix(m_RouletteData.LotteryIndex);
			// Statuses are rebuilt from scratch: all ten become Selectable and the lottery saucer
			// becomes Fix, so selection starts with no reservations.
			updateThumbnailStatus();

			// 点灯終了
			m_StopMarker.close();
			mbRouletteManager.playSe("se_sys_roulette_blink_last");
			Custom.Utility.destroy(ref band);

			{
				float t = 0.0f;
				const float end = 0.125f;		// 1/8秒待ち
				while (t < end)
				{
					yield return null;
					t +=  Time.deltaTime;
				}
			}

			// bgm
			cBgm.Play(eBgmId.BGM_ROULETTE_FANFARE);
			m_Stage.switchNeon(false);
		}


		// 選択
		private IEnumerator coroutineSelectItem()
		{
			// 前処理
			updateThumbnailLink();
			// Selection phase; before it, updateThumbnailLink narrows the statuses to the two
			// neighbours of the fixed saucer. The outer loop restarts after a select-again choice,
			// a shop visit or a tutorial rejection, and leaves with break only after the player
			// confirms.
			updateThumbnailStatus();
			prepareSelect();

			// チュートリアル
			if (isTutorial())
			{
				{
					System.Collections.IEnumerator cor = showTutorial("roulette_tutorial_stop_");
					while (cor.MoveNext()) yield return null;
				}

				// チュートリアル用手型
				GameObject tutorial = m_NguiObjects.getObject("TutorialRouletteFingers");
				if(tutorial!=null)
				{
					tutorial.SetActive(true);
					m_TutorialFingers = tutorial.GetComponent<mbRouletteTutorialFingers>();
				}

				if (m_TutorialFingers!=null)
				{
					Vector3[] itemPositions = new Vector3[ITEM_NUM];
					for( int i=0; i<ITEM_NUM; i++)
					{
						itemPositions[i] = m_Items[(i-m_RouletteData.LotteryIndex+5+ITEM_NUM)%ITEM_NUM].getGameObject().transform.position;
					}

					m_TutorialFingers.initialize( itemPositions);
				}
			}

			// ジェムウインドウ生成
			cRouletteGemWindow gem_window = new cRouletteGemWindow();
			// The gem window is placed under m_Parent so it is hidden together with the roulette
			// while a shop or detail menu is shown.
			gem_window.getGameObject().transform.parent = m_Parent.transform;

			// 決定ボタン生成
			bool decided = false;
			bool doubleup = false;
			GameObject decide_button = mbDuelButton.createSpecialButton( Localization.Get("roulette_button_decide"),
				delegate(GameObject obj)
				{
					if (!decided)
					{
						// 即決SE
						mbRouletteManager.playSe("se_ui_execution");
						decided = true;
					}
				}
				, 256, 64);
			Custom.Utility.set2D(decide_button.gameObject, eLayout.RIGHT, new Vector3(697.0f, 586.0f, -700.0f), Vector3.one, m_Parent); 

			// 突出させ
			mb2dBand decide_band = decide_button.AddComponent<mb2dBand>();
			decide_band.open(0.25f);


			// 詳細ボタン生成
			bool detail_tap = false;
			GameObject detail_button = mbDuelButton.createSpecialButton( Localization.Get("roulette_button_detail"),
				delegate(GameObject obj)
				{
					if (!detail_tap)
					{
						mbRouletteManager.playSe("se_ui_tap_general");
						detail_tap = true;
					}
				}
				, 32, 16);
			// The detail button is built at 32 by 16 and placed at one-eighth scale near the top
			// right.
			Custom.Utility.set2D(detail_button.gameObject, eLayout.RIGHT, new Vector3(697.0f, 70.0f, -700.0f), Vector3.one*0.125f, m_Parent); 

			// 突出させ
			mb2dBand detail_band = detail_button.AddComponent<mb2dBand>();
			detail_band.open(0.25f);

			// ジェムWindowはいずれ消すことが前提なので、ダミーボタンで制御する
			GameObject dummy_doubleup_button = new GameObject("dummy_doubleup_button");

			// 金額ウインドウ
			mbRoulettePriceWindow price_window = mbRoulettePriceWindow.createObj();

			while (true)
			{
				gem_window.setMainWindowActive(true);
				// The price window shows the cost of the next saucer that would be added,
				// getPrice(count + 1).
				price_window.setNumber(getPrice(m_NecessaryGem+1));
				mbRouletteManager.Fade.obj.SetActive(false);

				// 選択受付開始
				m_SelectPermission = true;
				while ((!decided) && (!doubleup))
				{
					// caption
					gem_window.setCaptionActive(m_NecessaryGem==0);

					// タップ受付
					if (m_SelectedIndex >= 0)
					{
						// 選択状態によって分岐
						switch (m_Statuses[m_SelectedIndex])
						{
							// A tap on a Selectable end extends the run. A tap on a Reserved
							// saucer releases it and everything beyond it. A tap on an
							// Unselectable saucer fills the shorter route to it. A tap on the
							// fixed saucer only beeps. The first three actions are followed by a
							// redraw, a recount and new price displays.
							case eThumbnailStatus.Selectable:
								mbRouletteManager.playSe("se_ui_switch");
								select(m_SelectedIndex, true);
								updateThumbnailStatus();
								updateCrystalNumber();
								gem_window.setNecessaryNumber(calcGem(m_NecessaryGem));
								price_window.setNumber(getPrice(m_NecessaryGem+1));
								break;
							case eThumbnailStatus.Reserved:
								mbRouletteManager.playSe("se_ui_cancel");
								select(m_SelectedIndex, false);
								updateThumbnailStatus();
								updateCrystalNumber();
								gem_window.setNecessaryNumber(calcGem(m_NecessaryGem));
								price_window.setNumber(getPrice(m_NecessaryGem+1));
								break;
							case eThumbnailStatus.Unselectable:
								mbRouletteManager.playSe("se_ui_switch");
								selectFill(m_SelectedIndex);
								updateThumbnailStatus();
								updateCrystalNumber();
								gem_window.setNecessaryNumber(calcGem(m_NecessaryGem));
								price_window.setNumber(getPrice(m_NecessaryGem+1));
								break;
							default:
								mbRouletteManager.playSe("se_sys_beep");
								break;
						}
						// リセット
						m_SelectedIndex = -1;

						// チュートリアルフィンガーの制御
						// All Off or Tap Finger
						if (isTutorial() && m_TutorialFingers!=null)
						{
							bool all_off_flag = true;
							// Saucer i controls finger slot (i + 5 - LotteryIndex) % 10, so the
							// fixed saucer maps to slot 5. A finger is lit for saucers still open
							// to selection, and the button hint is lit once none remain.
							int basetapindex = -m_RouletteData.LotteryIndex+5;
							for (int i = 0; i < m_Statuses.Length; i++)
							{
								bool flag = (m_Statuses[i] == eThumbnailStatus.Selectable || m_Statuses[i] == eThumbnailStatus.Unselectable);
								m_TutorialFingers.switchFinger((i+basetapindex+ITEM_NUM)%ITEM_NUM, flag);
								if (flag) all_off_flag = false;
							}
							m_TutorialFingers.switchButton(all_off_flag);
						}
					}

					// ボーナス詳細
					if (m_BonusWindow!=null && m_BonusWindow.isTapped())
					{
						// 詳細表示コール
						{
							// The bonus detail view opens whenever the bonus window reports a tap;
							// the selection is kept as it is.
							System.Collections.IEnumerator cor = showBonusDetail();
							while (cor.MoveNext()) yield return null;
						}
					}

					// 報酬詳細
					if (detail_tap)
					{
						// ポップアップを止める
						gem_window.setMainWindowActive(false);
						// While the reward detail is open, taps on the table are refused and the
						// price window is given -1; both are restored when it closes.
						gem_window.setCaptionActive(false);
						m_SelectPermission = false;
						price_window.setNumber(-1);

						// 詳細表示
						{
							System.Collections.IEnumerator cor = showRewardsDetail();
							while (cor.MoveNext()) yield return null;
						}

						m_SelectPermission = true;
						detail_tap = false;

						// 戻る
						gem_window.setMainWindowActive(true);
					}

					yield return null;
				}

				// 受付終了
				m_SelectPermission = false;

				mbRouletteManager.Fade.obj.SetActive(true);

				decide_button.SetActive(false);

				detail_button.SetActive(false);

				dummy_doubleup_button.SetActive(false);

				// break成立でない場合は目を覚ましてもらう
				if (doubleup) {doubleup = false; decide_button.SetActive(true); dummy_doubleup_button.SetActive(true); continue;}

				decided = false;

				// In the tutorial, confirming is accepted only with m_NecessaryGem 9, all nine
				// other saucers reserved; otherwise the error tutorial runs and selection resumes.
				// The tutorial path does not check the gem balance.
				if (isTutorial())
				{
					if( m_NecessaryGem==9)
					{
						if (m_TutorialFingers!=null)
							m_TutorialFingers.gameObject.SetActive(false);
					}
					else
					{
						gem_window.setCaptionActive(false);
						gem_window.setMainWindowActive(false);
						{
							System.Collections.IEnumerator cor = showTutorial("roulette_tutorial_selection_error_");
							while (cor.MoveNext()) yield return null;
						}

						// 続行
						decide_button.SetActive(true);
						detail_button.SetActive(true);
						continue;
					}
				}
				else if(Rebirth1.GM.cUserData.instance.crystal < calcGem(m_NecessaryGem))
				{
					// ジェム不足ウインドウ生成
					gem_window.setMainWindowActive(false);
					// Not enough gems for calcGem(count): a window offers the shop or a fresh
					// selection, and choosing again clears the reservations through unselectAll.
					price_window.setNumber(-1);

					int window_width = 520;
					int window_height = 150;
					GameObject window = cCommonWindow5.GenerateObj(window_width, window_height, eOriginIs.LEFT_MIDDLE);

					// The window is centred horizontally on the 853-unit layout width: (853 - 520)
					// / 2 is 166 with integer division.
					float window_x = (853 - window_width) / 2;
					float window_y = CENTER_Y;
					Custom.Utility.set2D(window, eLayout.CENTER, new Vector3(window_x, window_y, -700.0f), Vector3.one, m_Parent); 

					cTextObjParam text_gen_param;
					text_gen_param = new cTextObjParam();
					text_gen_param.lineSpacing = 1.25f;

					cTextObj text_gen;
					text_gen = new cTextObj(text_gen_param);

					GameObject text = text_gen.GenerateObj(Localization.Get("roulette_caution_gem_lack"), eOriginIs.LEFT_TOP);
					Custom.Utility.set2D(text, eLayout.CENTER, new Vector3(window_x+32.0f, window_y+32.0f-window_height/2, -770.0f), Vector3.one, window);

					// ウインドウ表示
					{
						float wait = 0.125f;
						float time = 0.0f;
						while (time < wait)
						{
							time += Time.deltaTime;
							if (time > wait) time = wait;

							window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
							yield return null;
						}
					}

					if (m_BonusWindow != null)
					{
						m_BonusWindow.isTapped();
					}

					bool go_shop = false;
					bool again = false;

					GameObject shop_button = mbDuelButton.createButton(eHorizontalBar.BlueButton, Localization.Get("roulette_button_go_to_shop"), 
						delegate(GameObject obj)
						{
							if (!go_shop)
							{
								mbRouletteManager.playSe("se_ui_select_yes");
								go_shop = true;
							}
						}
						, 256, 64);

					GameObject again_button = mbDuelButton.createButton(eHorizontalBar.GreenButton, Localization.Get("roulette_button_select_again"), 
						delegate(GameObject obj)
						{
							if (!again)
							{
								mbRouletteManager.playSe("se_ui_select_no");
								again = true;
							}
						}
						, 256, 64);

					Custom.Utility.set2D(shop_button, eLayout.CENTER, new Vector3(426.5f + 192.0f, 460.0f, -700.0f), Vector3.one, m_Parent); 
					Custom.Utility.set2D(again_button, eLayout.CENTER, new Vector3(426.5f - 192.0f, 460.0f, -700.0f), Vector3.one, m_Parent); 

					while ((!go_shop) && (!again))
					{
						if (m_BonusWindow!=null && m_BonusWindow.isTapped())
						{
							System.Collections.IEnumerator cor = showBonusDetail();
							while (cor.MoveNext()) yield return null;
						}

						yield return null;
					}

					Custom.Utility.destroy(ref shop_button);
					Custom.Utility.destroy(ref again_button);

					// ウインドウ消去
					{
						float wait = 0.125f;
						float time = 0.0f;
						while (time < wait)
						{
							time += Time.deltaTime;
							if (time > wait) time = wait;

							window.transform.localScale = new Vector3(1.0f, 1.0f - time / wait, 1.0f);
							yield return null;
						}
					}

					if (m_BonusWindow != null)
					{
						m_BonusWindow.isTapped();
					}

					Custom.Utility.destroy(ref window);

					if (again)
					{
						decide_button.SetActive(true);
						detail_button.SetActive(true);
						unselectAll();
						gem_window.setNecessaryNumber(m_NecessaryGem);
						continue;
					}

					// ショップ表示
					cScreen.FadeOut();
					while (cScreen.IsFadeExec()) yield return null;

					// ルーレット隠す
					m_Parent.SetActive(false);

					// The gem shop is shown in place of the hidden roulette until its back button
					// ends it. Afterwards the gem window is given the possibly changed balance,
					// and selection resumes with the reservations kept.
					GameObject shop_obj = m_NguiObjects.getObject("Menu_Shop_Jem");
					UI_ShopJem shop = shop_obj.GetComponent<UI_ShopJem>();
					shop_obj.SetActive(true);

					// 戻るボタン生成
					mbDuelBackButton back_button = mbDuelBackButton.createObj();
					back_button.setCallBackSub(delegate
					{
						mbRouletteManager.playSe("se_ui_back");
					});
					Custom.Utility.set2D(back_button.gameObject, eLayout.RIGHT, new Vector3(773.0f, 592.0f, -200.0f), Vector3.one, null);
					cLayout.SetScale(back_button.transform);

					// 初期化
					shop.setDuelBackButton(back_button);
					shop.onEnter(delegate
					{
					});

					UIPanel cache_panel = shop.GetComponent<UIPanel>();
					cache_panel.alpha = 1.0f;

					// フェードイン
					cScreen.FadeIn();
					mbRouletteManager.Fade.obj.SetActive(false);

					// 受付
					while (!back_button.IsEnd)
					{
						yield return null;
					}

					// フェードアウト
					cScreen.FadeOut();
					while (cScreen.IsFadeExec()) yield return null;

					// 後片づけ
					shop.onLeave(delegate
					{
					});
					shop.gameObject.SetActive(false);
					UniqueComponent<GlobalFilter>.Instance.hide();
					UnityEngine.Object.Destroy(back_button.gameObject);

					cScreen.FadeIn();

					// ルーレット再表示
					m_Parent.SetActive(true);

					if (m_BonusWindow != null)
					{
						m_BonusWindow.isTapped();
					}

					gem_window.setCurrentGem(Rebirth1.GM.cUserData.instance.crystal);
					decide_button.SetActive(true);
					detail_button.SetActive(true);
					continue;
				}
				else
				{
					// 確認ウインドウ生成
					int window_width = 540;
					int window_height = 180;
					GameObject window = cCommonWindow5.GenerateObj(window_width, window_height, eOriginIs.LEFT_MIDDLE);

					float window_x = (853 - window_width) / 2;
					float window_y = CENTER_Y;
					Custom.Utility.set2D(window, eLayout.CENTER, new Vector3(window_x, window_y,-700.0f), Vector3.one, m_Parent); 

					GameObject jem_icon = null;
					GameObject current_gem = null;
					string msgParam = null;
					// With no reservations the confirmation uses the single-item text. Otherwise
					// it states the total from calcGem and the item count, reservations plus the
					// fixed saucer, and shows the current balance.
					if (m_NecessaryGem ==0)
					{
						gem_window.setCaptionActive(false);
						msgParam = Localization.Get("roulette_caution_single_get");
					}
					else
					{
						msgParam = string.Format(Localization.Get("roulette_caution_use_gems"), calcGem(m_NecessaryGem), m_NecessaryGem+1);
						jem_icon = cChaseDuelAtlas.instance.GenerateObj ("roulette_jem", eOriginIs.LEFT_TOP, 0.0f, 0.0f, false);
						Custom.Utility.set2D(jem_icon, eLayout.CENTER, new Vector3(window_x+16.0f, window_y+32f-window_height/2-2.0f, -710.0f), new Vector3(0.21875f, 0.21875f, 1.0f), window);

						current_gem = cChaseDuelAtlas.instance.GenerateObj ("roulette_jem", eOriginIs.CENTER, 0.0f, 0.0f, false);
						GameObject text_l = cTextObj.Generate(Localization.Get("roulette_label_my_gems"), eOriginIs.RIGHT_MIDDLE);
						GameObject text_r = cTextObj.Generate(Rebirth1.GM.cUserData.instance.crystal.ToString(), eOriginIs.LEFT_MIDDLE);
						Custom.Utility.set2D(current_gem, eLayout.CENTER, new Vector3(426.5f, window_y+32.0f-window_height/2+112.0f, -710.0f), new Vector3(0.375f, 0.375f, 1.0f), window);
						Custom.Utility.set2D(text_l, eLayout.CENTER, new Vector3(394.5f, window_y+32.0f-window_height/2+112.0f, -710.0f), Vector3.one, window);
						Custom.Utility.set2D(text_r, eLayout.CENTER, new Vector3(458.5f, window_y+32.0f-window_height/2+112.0f, -710.0f), Vector3.one, window);
					}


					cTextObjParam text_gen_param;
					text_gen_param = new cTextObjParam();
					text_gen_param.lineSpacing = 1.25f;

					cTextObj text_gen;
					text_gen = new cTextObj(text_gen_param);

					GameObject text = text_gen.GenerateObj(msgParam, eOriginIs.LEFT_TOP);
					Custom.Utility.set2D(text, eLayout.CENTER, new Vector3(window_x+16.0f, window_y+32.0f-window_height/2, -770.0f), Vector3.one, window);

					// ウインドウ表示
					{
						float wait = 0.125f;
						float time = 0.0f;
						while (time < wait)
						{
							time += Time.deltaTime;
							if (time > wait) time = wait;

							window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
							yield return null;
						}
					}

					if (m_BonusWindow != null)
					{
						m_BonusWindow.isTapped();
					}

					bool ok = false;
					bool again = false;

					GameObject ok_button = mbDuelButton.createButton(eHorizontalBar.RedButton,  Localization.Get("roulette_button_decide2"), 
						delegate(GameObject obj)
						{
							if (!ok)
							{
								// 即決SE
								mbRouletteManager.playSe("se_ui_select_yes");
								ok = true;
							}
						}
						, 256, 64);

					GameObject again_button = mbDuelButton.createButton(eHorizontalBar.GreenButton, Localization.Get("roulette_button_select_again"), 
						delegate(GameObject obj)
						{
							if (!again)
							{
								mbRouletteManager.playSe("se_ui_select_no");
								again = true;
							}
						}
						, 256, 64);

					Custom.Utility.set2D(ok_button, eLayout.CENTER, new Vector3(426.5f + 192.0f, 460.0f, -700.0f), Vector3.one, m_Parent); 
					Custom.Utility.set2D(again_button, eLayout.CENTER, new Vector3(426.5f - 192.0f, 460.0f, -700.0f), Vector3.one, m_Parent); 

					while ((!ok) && (!again))
					{
						if (m_BonusWindow!=null && m_BonusWindow.isTapped())
						{
							System.Collections.IEnumerator cor = showBonusDetail();
							while (cor.MoveNext()) yield return null;
						}

						yield return null;
					}


					Custom.Utility.destroy(ref ok_button);
					Custom.Utility.destroy(ref again_button);

					// ウインドウ消去
					{
						float wait = 0.125f;
						float time = 0.0f;
						while (time < wait)
						{
							time += Time.deltaTime;
							if (time > wait) time = wait;

							window.transform.localScale = new Vector3(1.0f, 1.0f - time / wait, 1.0f);
							yield return null;
						}
					}

					if (m_BonusWindow != null)
					{
						m_BonusWindow.isTapped();
					}

					Custom.Utility.destroy(ref window);

					if (again)
					{
						decide_button.SetActive(true);
						detail_button.SetActive(true);
						continue;
					}
				}

				// 決定
				price_window.setNumber(-1);
				// Past this point the selection is final: the bonus window is destroyed, and
				// thumbnails on saucers that are neither Fix nor Reserved are closed together with
				// their treasures and rare drops.
				mbRouletteManager.Fade.obj.SetActive(false);

				if (m_BonusWindow!=null)
				{
					m_BonusWindow.destroy();
					UnityEngine.Object.Destroy(m_BonusWindow.gameObject);
					m_BonusWindow = null;
				}

				// いらないアイテムを消す
				for (int i = 0; i < ITEM_NUM; i++)
				{
					if (m_Statuses[i] != eThumbnailStatus.Selectable && m_Statuses[i] != eThumbnailStatus.Unselectable)
						continue;
					m_Items[i].close();

					cRewardThumbnail additionItem = getAdditionItem(i);
					if (additionItem != null)
						additionItem.close();

					cRewardThumbnail rareDrop = getRareDrop(i);
					if (rareDrop != null)
						rareDrop.close();
				}

				// 時間待ち序でに消す
				if (!isTutorial())
				{
					// Outside the tutorial, the index labels of unchosen saucers fade out over
					// 0.25 seconds while gem_window.consume runs; the loop continues until both
					// the fade and the consume animation are done.
					float wait = 0.25f;
					float time = 0.0f;
					System.Collections.IEnumerator cor = gem_window.consume();
					while (time < wait || cor.MoveNext())
					{
						time += Time.deltaTime;
						if (time > wait) time = wait;

						for (int i = 0; i < ITEM_NUM; i++)
						{
							if (m_Statuses[i] == eThumbnailStatus.Selectable || m_Statuses[i] == eThumbnailStatus.Unselectable)
							{
								cAssist.changeColor(m_IndexLabels[i], new Color(1.0f, 1.0f , 1.0f , 1.0f - time/wait));
							}
						}
						yield return null;
					}
				}

				// ジェム消費時は少し待つ
				if (m_NecessaryGem > 0)
				{
					// A further second is waited only when gems were spent.
					for (float timer = 0.0f; timer < 1.0f; ) {yield return null; timer += Time.deltaTime;}
				}

				// ウインドウ格納
				IEnumerator closing = gem_window.closing();
				while (closing.MoveNext())
				{
					yield return null;
				}

				Custom.Utility.destroy(ref decide_button);
				gem_window.destroy();
				gem_window = null;

				price_window.destroy();
				price_window = null;

				break;
			}

			yield break;
		}


		// 確定
		private IEnumerator coroutineConfirm()
		{
			// 決定後少し待つ
			{
				// Shows the obtained items and commits the selection. After a one-second pause it
				// opens the result window and merges the rewards of the Fix and Reserved saucers.
				// It adds ingredients and materia to local storage and deducts the gem price. It
				// sends the result when isCCSMenu is set, lays out the item rows, and waits for a
				// tap before fading out.
				float wait = 1.0f;
				float time = 0.0f;
				while (time < wait)
				{
					yield return null;
					time += Time.deltaTime;
				}
			}

			// ここでウインドウ生成
			GameObject window = genResultWindows("result_window", new Rect(-600.0f, -280.0f, 1200, 544.0f));
			GameObject caption_bar = createResultBoard(Localization.Get("roulette_gotten_items"));
			caption_bar.transform.parent = window.transform;
			caption_bar.transform.localPosition = new Vector3(0.0f, 277.0f, -1.0f);

			// ウインドウ移動
			Custom.Utility.set2D(window.gameObject, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.zero, m_Parent); 

			// ウィンドウに結果行をspawn
			cDuelResultView result_view = new cDuelResultView(mbGameManager.instance, m_RouletteData.RaidResponse);
			result_view.startAfterRoulette(window);
			cMisc.RegularRenderer(window);

			// 暗幕する時の処理
			mbRouletteManager.Fade.obj.SetActive(true);
			// ウインドウ表示
			{
				float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					yield return null;
				}
			}

			mbRouletteManager.playSe("se_sys_roulette_info");

			// 個数またはアイテム取得
			cRewardItem[] get_items = new cRewardItem[ITEM_NUM*2];
			// get_items collects distinct rewards. A reward that checkSame matches to an earlier
			// entry adds its Number to that copy instead of taking a new slot, so the source items
			// are left unchanged. selIdx lists the chosen saucers in index order and is passed to
			// the reward requests.
			int tail = 0;

			List<int> selIdx = new List<int>();

			for (int i = 0; i < ITEM_NUM; i++)
			{
				if (m_Statuses[i] != eThumbnailStatus.Fix && m_Statuses[i] != eThumbnailStatus.Reserved) continue;
				bool same = false;
				for (int j = 0; j < tail; j++)
				{
					if (get_items[j] == null) continue;
					if (get_items[j].checkSame(m_RouletteData.NormalItems[i]))
					{
						get_items[j].Number += m_RouletteData.NormalItems[i].Number;
						same = true;
						break;
					}
				}
				if (!same)
				{
					get_items[tail++] = new cRewardItem(m_RouletteData.NormalItems[i]);
				}
				selIdx.Add(i);
			}
			// Treasures and rare drops count only when their saucer is Fix or Reserved, and they
			// merge into the same list.
			if (m_RouletteData.Treasures != null && m_RouletteData.TreasureIndexes != null)
			{
				for (int i = 0; i < m_RouletteData.TreasureIndexes.Length; i++)
				{
					int index = m_RouletteData.TreasureIndexes[i];
					if (m_Statuses[index] != eThumbnailStatus.Fix && m_Statuses[index] != eThumbnailStatus.Reserved) continue;
					bool same = false;
					for (int j = 0; j < tail; j++)
					{
						if (get_items[j] == null) continue;
						if (get_items[j].checkSame(m_RouletteData.Treasures[i]))
						{
							get_items[j].Number += m_RouletteData.Treasures[i].Number;
							same = true;
							break;
						}
					}
					if (!same)
					{
						get_items[tail++] = new cRewardItem(m_RouletteData.Treasures[i]);
					}
				}
			}
			if (m_RouletteData.RareDrops != null && m_RouletteData.RareDropIndexes != null)
			{
				for (int i = 0; i < m_RouletteData.RareDropIndexes.Length; i++)
				{
					int index = m_RouletteData.RareDropIndexes[i];
					if (m_Statuses[index] != eThumbnailStatus.Fix && m_Statuses[index] != eThumbnailStatus.Reserved) continue;
					bool same = false;
					for (int j = 0; j < tail; j++)
					{
						if (get_items[j] == null) continue;
						if (get_items[j].checkSame(m_RouletteData.RareDrops[i]))
						{
							get_items[j].Number += m_RouletteData.RareDrops[i].Number;
							same = true;
							break;
						}
					}
					if (!same)
					{
						get_items[tail++] = new cRewardItem(m_RouletteData.RareDrops[i]);
					}
				}
			}

			//
			// save
			//

			// ルーレットで取ったものは、クエストとは別に保持の必要がある
			for (int i = 0; i < tail; i++)
			{
				// Local storage receives one ingredient or materia object per unit of Number;
				// other reward types are not added here.
				switch (get_items[i].Type)
				{
				case eRewardType.Ingredient:
					for (int j = 0; j < get_items[i].Number; j++)
					{
						cIngredient temp_ingredient = new cIngredient();
						temp_ingredient.initialize(get_items[i].Ingredient.getID());
						cPlayerWealth.Instance.IngredientBox.add(temp_ingredient);
					}
					break;
				case eRewardType.Materia:
					for (int j = 0; j < get_items[i].Number; j++)
					{
						cMateria materia = new cMateria();
						materia.initialize(get_items[i].Materia.getID(), -1);
						cPlayerWealth.Instance.MateriaBox.addMateria(materia);
					}
					break;
				}
			}

			// ジェム消費
			Rebirth1.GM.cUserData.instance.crystal -= calcGem(m_NecessaryGem);

			//
			// request
			//

			if (Rebirth1_Debug.cDebugSetting.isCCSMenu)
			{
				// BGM再生開始待ち
				do
				{
					yield return 0;
				} while (!cBgm.isPlaying);

				// The fade object is moved to z -950 during the request and restored afterwards.
				Vector3 temp = mbRouletteManager.Fade.obj.transform.position;
				mbRouletteManager.Fade.obj.transform.position = new Vector3(temp.x, temp.y, -950.0f);

				// 課金かRaidかで分岐
				if (m_RouletteData.IsRaid)
				{
					// Raid
					cAddRaidRewardListener listenerRaid = null;

					System.Collections.ArrayList rewardListWithNum;
					System.Collections.ArrayList rewardListWithItem;
					System.Collections.ArrayList rewardListWithMat;
					// Raid results go through addRaidRouletteReward for the running raid, or the
					// rescue raid when no running raid is selected, repeating while the listener
					// asks for a retry; after a final failure the player is sent to the title.
					// Other results run cAddRewardBridge.Sequence on mbGameManager, polled until
					// IsBusy clears.
					cAddRewardBridge.listup(out rewardListWithNum, out rewardListWithItem, out rewardListWithMat, m_RouletteData.RaidResponse,
						selIdx);

					bool retry = true;

					while(retry)
					{
						//NOW LOADING START
						UniqueComponent<NowLoading>.Instance.show();
	
						listenerRaid = new cAddRaidRewardListener();
						Rebirth1.Network.RequestHelper.addRaidRouletteReward
						(
							listenerRaid,
							(UniqueComponent<gv>.Instance.SelectedRunningRaidData != null ? UniqueComponent<gv>.Instance.SelectedRunningRaidData : (Rebirth1.Model.RaidBase)UniqueComponent<gv>.Instance.SelectedRescueRaidData).UserRaidId,
							rewardListWithNum,
							rewardListWithItem,
							rewardListWithMat,
							null
						);
	
						while(listenerRaid.IsEnd == false) yield return null;

						// 失敗した時のダイアログ表示
						if (listenerRaid.IsSuccess == false)
						{
							//NOW LOADING END
							UniqueComponent<NowLoading>.Instance.hide();
	
							// ルーレット用マスクを解除
							mbRouletteManager.Fade.obj.SetActive(false);
	
							// ダイアログが閉じるまで待つ
							if(UniqueComponent<MessageBox>.Instance != null)
							while (UniqueComponent<MessageBox>.Instance.isActiveAndEnabled == true)
							{
								yield return null;
							}
	
							// またマスキングする
							mbRouletteManager.Fade.obj.SetActive(true);
						}

						retry = listenerRaid.IsRetry;
					}

					if (listenerRaid.IsSuccess == false)
					{
						// 失敗時はタイトルへ
						Logger.error("addRaidReward error! " + listenerRaid.ErrorCode);
						MenuHelper.changeSceneTitle();
					}
				}
				else
				{
					// 課金
					UniqueComponent<NowLoading>.Instance.show();
					MonoBehaviour mb = mbGameManager.instance;
					mb.StartCoroutine(cAddRewardBridge.Sequence(selIdx));

					do
					{
						yield return 0;
					} while (cAddRewardBridge.IsBusy());
				}

				UniqueComponent<NowLoading>.Instance.hide();

				// 表示を復帰
				mbRouletteManager.Fade.obj.transform.position = temp;

				// ポップアップを中断した時にシーンがダウンするバグの緩和策(詳細はcMissionStartBridgeのreceieveChallengeにある)
				cMissionStartBridge.resetUICommonCameraDepth();
			}

			// アイテムを並べる
			bool item_in_skip = false;
			GameObject[] texts = new GameObject[tail];
			// Rows start at x 128, or at 4 when more than five items need a second column.
			float item_left = 128;
			if (tail > 5) item_left = 4;
			for (int i = 0; i < tail; i++)
			{
				texts[i] = createResultItem2d(get_items[i]);

				float wait = 0.25f;
				float time = 0.0f;
				// Five rows per column, 420 units apart, 44 units per row. Item 10 goes to column
				// 1, row -1, above the first row. Later items use six per column: item 11 gives 12
				// / 6 = column 2 and 12 % 6 - 1 = row 0.
				int column = i / 5;
				int row = i % 5;
				if (i == ITEM_NUM)
				{
					column = 1;
					row = -1;
				}
				if (i > ITEM_NUM)
				{
					column = (i+1) / 6;
					row = (i+1) % 6 - 1;
				}
				// Each row slides in from 1456 units to the right over 0.25 seconds. A click sets
				// item_in_skip, after which this row and the later rows are placed at once without
				// yielding.
				while (time < wait)
				{
					// タップでスキップ
					if (!item_in_skip && Common.anywhereClick())
					{
						item_in_skip = true;
						mbRouletteManager.playSe("se_ui_tap_general");
					}

					if (item_in_skip)
					{
						time = wait;
					}
					else
					{
						time += Time.deltaTime;
					}

					if (time > wait) time = wait;

					Custom.Utility.set2D(texts[i], eLayout.CENTER, new Vector3(   1456.0f * (1.0f - time / wait) + item_left + column*420, 120.0f + 44*row, -950.0f), Vector3.one, m_Parent); 

					if (!item_in_skip)
						yield return null;
				}
			}

			if (item_in_skip)
			{
				// 休み
				yield return null;
			}

			// チュートリアルログ
			Rebirth1.GM.cBattleParam.TutorialLogging(GameEnum.TutorialLogValue.PrologueMissionGetReward);

			// The tap banner appears after the rows are placed and is destroyed when the final tap
			// is read.
			GameObject tap_announce = createTapAnnounce();

			// タップ待ち
			while (!Common.anywhereClick())
			{
				yield return null;
			}

			mbRouletteManager.playSe("se_ui_tap_general");
			Custom.Utility.destroy(ref tap_announce);

			// フェードアウト
			cScreen.FadeOut();

			while (cScreen.IsFadeExec())
				yield return null;
		}


		// ボーナスの詳細を表示する
		private IEnumerator showBonusDetail()
		{
				// ルーレットを消す
				m_Parent.SetActive(false);

				// メニューから道具屋Prefabを取得して代用させる
				GameObject gui_obj = m_NguiObjects.getObject("Menu_Shop_Jem");
				// Shows the Menu_Shop_Jem menu in place of the hidden roulette with a back button,
				// fades in, waits for back, fades out and shows the roulette again.
				UI_ShopJem menu = gui_obj.GetComponent<UI_ShopJem>();
				gui_obj.SetActive(true);

				// 戻るボタン生成
				mbDuelBackButton back_button = mbDuelBackButton.createObj();
				Custom.Utility.set2D(back_button.gameObject, eLayout.RIGHT, new Vector3(773.0f, 592.0f, -200.0f), Vector3.one, m_Parent); 

				// 初期化
				menu.setDuelBackButton(back_button);

				menu.onEnter( delegate
				{
				});

				UIPanel cache_panel = menu.GetComponent<UIPanel>();
				cache_panel.alpha = 1.0f;

				// フェードイン
				cScreen.FadeIn();
				mbRouletteManager.Fade.obj.SetActive(false);

				// 受付
				while (!back_button.IsEnd)
				{
					yield return null;
				}

				mbRouletteManager.playSe("se_ui_cancel");

				// フェードアウト
				cScreen.FadeOut();

				while (cScreen.IsFadeExec()) yield return null;

				// 後片づけ
				menu.onLeave( delegate
				{
				});

				menu.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(back_button.gameObject);

				// ルーレット表示
				m_Parent.SetActive(true);

				yield return null;
		}


		// ゲットするアイテムの詳細を見る
		private IEnumerator showRewardsDetail()
		{
				// ルーレットを消す
				m_Parent.SetActive(false);

				// UI生成
				GameObject gui_obj = m_NguiObjects.getObject("Menu_Mission_ClearRewardDetail");
				UI_MissionClearRewardsDetail detail = gui_obj.GetComponent<UI_MissionClearRewardsDetail>();
				gui_obj.SetActive(true);

				// 項目収集
				int[] usingJems = new int[ITEM_NUM];
				// Each saucer's gem cost is its price number passed through getPrice, so
				// unreserved saucers, whose number is 0, report 0.
				for (int i = 0; i < ITEM_NUM; i++)
					usingJems[i] = getPrice(m_PriceNums[i]);

				detail.SetRewardData(m_RouletteData, usingJems);

				// 戻るボタン生成
				mbDuelBackButton back_button = mbDuelBackButton.createObj();
				Custom.Utility.set2D(back_button.gameObject, eLayout.RIGHT, new Vector3(773.0f, 592.0f, -200.0f), Vector3.one, null);
				cLayout.SetScale(back_button.transform);

				// 初期化
				detail.setDuelBackButton(back_button);
				detail.onEnter( delegate
				{
				});

				UIPanel cache_panel = detail.GetComponent<UIPanel>();
				cache_panel.alpha = 1.0f;

				// 受付
				while (!back_button.IsEnd)
				{
					yield return null;
				}

				mbRouletteManager.playSe("se_ui_cancel");

				// 後片づけ(ルーレットに復帰が良いと思っていたが、画面が切り替わるオブジェクトなら次画面に任せた方が良さそう)
				mbRouletteManager.Fade.obj.SetActive(false);

				// 後片づけ
				detail.onLeave( delegate
				{
				});

				detail.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(back_button.gameObject);

				// ルーレット表示
				m_Parent.SetActive(true);

				yield return null;
		}


		/// <summary>
		/// TAPしてNext を生成
		/// </summary>
		private GameObject createTapAnnounce()
		{
			// Builds the tap-to-continue banner near the bottom of the layout under m_Parent; the
			// caller destroys it.
			GameObject captionBelt = cCommonWindow3.GenerateObj(282, 41, eOriginIs.CENTER);
			{
				// 汎用メッセージ先出し
				string t = string.Format("{0}", Localization.Get("UI_tap_to_next"));
				cTextObjParam param = new cTextObjParam();
				param.fontSize = 18;
				cTextObj generator = new cTextObj(param);
				GameObject captionText = generator.GenerateObj(t, eOriginIs.CENTER);

				// 設置
				Custom.Utility.set2D(captionBelt, eLayout.CENTER, new Vector3(426.5f, 640.0f - 32f, -600.0f), Vector3.one, m_Parent); 
				Custom.Utility.set2D(captionText, eLayout.CENTER, new Vector3(426.5f, 640.0f - 32f, -601.0f), Vector3.one, captionBelt); 
			}
			return captionBelt;
			
		}


		// ウインドウ群(取得アイテム)
		private GameObject createResultBoard(string title_text)
		{
			// Assembles the caption bar from three atlas sprites plus a title, placed by x
			// offsets. line_overwrap starts at -30 and anchors the second bg1 piece. It is then
			// moved by bg2's width to place bg2. bg3 spans from that point out to 639.75.
			GameObject result_board = new GameObject("ResultBoard");

			Rebirth1.Common.cChaseDuelAtlas a = Rebirth1.Common.cChaseDuelAtlas.instance;

			float line_overwrap = -30.0f;

			string bg_name = "result_itembg1";
			cAtlasInfo bg_info = a.GetInfo(bg_name);

			// bg1
			{
				GameObject line_2nd_a = a.GenerateObj(bg_name, Color.white, Vector3.zero, eOriginIs.RIGHT_TOP, 298.55f, (float)bg_info.texHei, true);
				line_2nd_a.name = bg_name+"_a";
				cMisc.SetChild(line_2nd_a, -341.2f, 0.0f, 0.0f, result_board);
				GameObject line_2nd_b = a.GenerateObj(bg_name, Color.white, Vector3.zero, eOriginIs.RIGHT_TOP, 341.2f + line_overwrap, (float)bg_info.texHei, true);
				line_2nd_b.name = bg_name+"_b";
				cMisc.SetChild(line_2nd_b, line_overwrap, 0.0f, 0.0f, result_board);
			}

			// bg2
			string bg2_name = "result_itembg2";
			cAtlasInfo bg2_info = a.GetInfo(bg2_name);
			line_overwrap += bg2_info.texWid;

			GameObject line_2nd_c = a.GenerateObj(bg2_name, Color.white, Vector3.zero, eOriginIs.RIGHT_TOP, (float)bg2_info.texWid, (float)bg2_info.texHei, false);
			cMisc.SetChild(line_2nd_c, line_overwrap, 0.0f, 0.0f, result_board);

			// 右上
			string bg3_name = "result_itembg3";
			cAtlasInfo bg3_info = a.GetInfo(bg3_name);
			GameObject line_2nd_d = a.GenerateObj(bg3_name, Color.white, Vector3.zero, eOriginIs.LEFT_TOP, (639.75f-line_overwrap), (float)bg3_info.texHei, true);
			cMisc.SetChild(line_2nd_d, line_overwrap, 0.0f, 0.0f, result_board);

			// 文字
			cTextObjParam param = new cTextObjParam();
			param.fontSize = 28;
			cTextObj generator = new cTextObj(param);

			GameObject title = generator.GenerateObj(title_text, eOriginIs.LEFT_TOP);
			title.name = "title";
			float title_wid = generator.textWid;
			float title_x = -233.0f;
			cMisc.SetChild(title, title_x, 8.0f, -1.0f, result_board);
			// The title is scaled by 1 / 1.5 and the whole board by 1.5 below, so the title ends
			// at its native size while the bars are enlarged.
			title.transform.localScale = new Vector3(1.0f/1.5f, 1.0f/1.5f, 1.0f);

			// オリジナルサイズにしてからあわせる
			result_board.transform.localScale = new Vector3(1.0f*1.5f,1.0f*1.5f,1.0f);

			return result_board;
		}


		// リザルトウインドウ
		public static GameObject genResultWindows(string name, Rect val, bool tekito = false)
		{
			// Creates an empty parent holding an instance of the ResultWindow prefab, with every
			// child on the GUI3D layer. The prefab's z scale is val.height / 465, so a height of
			// 256 gives about 0.55.
			GameObject result = new GameObject(name);

			float result_teppen = 465.0f;

			GameObject fbxShicao = cResources.Load("Assets/ABResources/Result/ResultWindow.prefab") as GameObject;
			GameObject bgFbx     = (GameObject)GameObject.Instantiate(fbxShicao);
			bgFbx.name     = "bgFbx";
			cMisc.SetChild(bgFbx,     0.0f, 0.0f, 0.0f, result);

			Transform[] childTransforms = bgFbx.GetComponentsInChildren<Transform>();
			foreach ( Transform childTransform in childTransforms ){
				childTransform.gameObject.layer = eLayer.GUI3D;
			}

			bgFbx.transform.localScale = new Vector3( 1.0f, 1.0f, val.height/result_teppen);

			return result;
		}


		// 表示系のメソッド
		//

		// 付加報酬の配置
		private void setTreasurePosition()
		{
			// Moves each existing treasure thumbnail onto its saucer's union at x -33, keeps its
			// local scale across the reparent, activates it on the Default layer, and closes it so
			// it can open later.
			for (int i = 0; i < ITEM_NUM; i++)
			{
				var addition = getAdditionItem(i);
				if (addition != null)
				{
					GameObject go = addition.getGameObject();
					if (go != null)
					{
						var scale_temp = go.transform.localScale;
						go.transform.parent = m_ItemUnions[i].transform;
						float temp_x = -33.0f;
						go.transform.localPosition = new Vector3(temp_x, THUMBNAIL_Y, THUMBNAIL_Z);
						go.transform.localScale = scale_temp;
						go.SetActive(true);
						cMisc.SetLayerRecursively(go,  eLayer.Default);
						addition.justClose();
					}
				}
			}
		}
		private void setRareDropPosition()
		{
			for (int i = 0; i < ITEM_NUM; i++)
			{
				var rare = getRareDrop(i);
				if (rare != null)
				{
					GameObject go = rare.getGameObject();
					if (go != null)
					{
						var scale_temp = go.transform.localScale;
						go.transform.parent = m_ItemUnions[i].transform;
						float temp_x = +33.0f;
						// A rare drop sits at +33, or at +66 when the saucer also carries a
						// treasure.
						if (getAdditionItem(i) != null)
							temp_x = +66.0f;
						go.transform.localPosition = new Vector3(temp_x, THUMBNAIL_Y, THUMBNAIL_Z);
						go.transform.localScale = scale_temp;
						go.SetActive(true);
						cMisc.SetLayerRecursively(go,  eLayer.Default);
						rare.justClose();
					}
				}
			}
		}



		// utilities
		//

		// 自動演算が変な時のために自前でやる
		private float sliceAngle(float angle)
		{
			// Normalizes an angle into [-180, 180) by whole turns: 200 becomes -160, 180 becomes
			// -180 and -190 becomes 170.
			while (angle >= 180.0f)
				angle -= 360.0f;

			while (angle < -180.0f)
				angle += 360.0f;

			return angle;
		}

		// チュートリアル？
		public static bool isTutorial()
		{
			// True only when the forced tutorial is on and the current mission is the prologue; it
			// gates the tutorial text, the fingers, and the stricter selection rule.
			return (cBattleParam.IsTutorialForce() && cBattleParam.IsPrologueMission());
		}


		// チュートリアル画面表示
		private IEnumerator showTutorial(string prifix)
		{
			// ウインドウ生成
			float Height = 256;
			// Shows tutorial pages from localization keys prifix + 00, 01 and so on, one page per
			// click, and stops at the first key for which Localization.Get returns the key itself.
			GameObject window   = genResultWindows("tutorial_window", new Rect(-600.0f, -Height / 2.0f, 1200.0f, Height));
			GameObject caption_bar = createResultBoard(Localization.Get("UI_label_tutorial"));
			caption_bar.transform.parent = window.transform;
			caption_bar.transform.localPosition = new Vector3(0.0f, 122.0f, -1.0f);
			Custom.Utility.set2D(window.gameObject, eLayout.CENTER, new Vector3(426.5f, 320.0f, -900.0f), Vector3.zero, m_Parent);

			// ウインドウ表示
			mbRouletteManager.playSe("se_ui_window_open");
			mbRouletteManager.Fade.obj.SetActive(true);
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, time / wait, 1.0f);
					yield return null;
				}
			}

			// テキスト生成
			cTextObj text_gen = new cTextObj(new cTextObjParam(){fontSize = 32});
			GameObject text_obj = text_gen.GenerateObj(string.Empty, eOriginIs.LEFT_TOP);
			Custom.Utility.set2D(text_obj, eLayout.CENTER, new Vector3(100.0f, 288.0f, -950.0f), Vector3.one, window);

			for (int i=0;;i++)
			{
				// カウントアップしながら順繰りに表示します
				string key = prifix + i.ToString("d2");
				string result = Localization.Get(key);
				if (key==result) break;
				if (i!=0) mbRouletteManager.AudioStore.playOneShot("se_ui_tap_general");
				text_gen.ChangeText(text_obj, result, eOriginIs.LEFT_TOP);
				while (!Common.anywhereClick())
				{
					yield return null;
				}
					// One more frame is yielded after the click before the next page is shown.
					yield return null;
			}

			// ウインドウ消去
			mbRouletteManager.playSe("se_ui_window_close");
			{
				const float wait = 0.25f;
				float time = 0.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time > wait) time = wait;

					window.transform.localScale = new Vector3(1.0f, 1.0f - time / wait, 1.0f);
					yield return null;
				}
			}
			cMisc.DestroyObj(ref window);
			mbRouletteManager.Fade.obj.SetActive(false);
		}

		// 破棄タイミング前確定演出
		private IEnumerator coroutineSkipTurn()
		{
			// 記録していた停止位置を反映
			m_RouletteData.LotteryIndex = (int)m_RouletteData.StoppableIndexes[StopIndexRecord];

			// ルーレット演出を省略する
			if (m_BonusGauge!=null)
			{
				// Restart path: restores the recorded result and puts the table, thumbnails,
				// statuses and bonus window straight into their post-spin state, then fades in.
				// The gauge and the drop box are removed instead of played.
				m_BonusGauge.destroy();
			}
			if (m_RareDropBox!=null)
			{
				UnityEngine.Object.Destroy(m_RareDropBox.gameObject);
				m_RareDropBox = null;
			}

			// BGM再生
			cBgm.Play(eBgmId.BGM_ROULETTE_FANFARE);

			// 付加・レア
			if (m_RouletteData.Treasures != null && m_RouletteData.TreasureIndexes != null)
			{
				setTreasurePosition();
			}
			if (m_RouletteData.RareDrops != null && m_RouletteData.RareDropIndexes != null)
			{
				setRareDropPosition();
			}

			// 表示位置調整(.justOpen()から始めた方が瞬間止まった感が出ない)
			for (int i = 0; i < ITEM_NUM; i++)
			{
				cRewardThumbnail item = m_Items[i];
				cRewardThumbnail addition = getAdditionItem(i);
				cRewardThumbnail rare = getRareDrop(i);

				// レアがあったら
				if (rare != null)
				{
					rare.justOpen();

					// 付加報酬もあったら
					if (addition != null)
					{
						addition.justOpen();
						// Moves with zero duration place the items at once in the layouts the
						// animated reveals reach: -66, 0, +66 with both extras; main -33 and rare
						// +33 with a rare drop alone; treasure -33 and main +33 with a treasure
						// alone.
						addition.move(new Vector3(-66.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.0f, 0.0f);
						item.move(new Vector3(0.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.0f, 0.0f);
					}
					// 付加報酬がなかったら
					else
					{
						item.move(new Vector3(-33.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.0f, 0.0f);
					}
				}
				else
				{
					// 付加があったら
					if (addition != null)
					{
						addition.justOpen();
						item.move(new Vector3(33.0f, THUMBNAIL_Y, THUMBNAIL_Z), 0.0f, 0.0f);
					}
				}
			}

			// 回転位置を調整する
			int half_index = 5;
			int end_index = m_RouletteData.LotteryIndex;

			float ItemTheta = 36.0f;
			// Same stop formula as the spin, so the table shows the recorded saucer under the
			// marker.
			float stop_rotate_y = sliceAngle(-(end_index - half_index) * ItemTheta);
			m_Stage.setTableTurn(stop_rotate_y);

			// アイテム情報更新
			for (int i = 0; i < ITEM_NUM; i++)
				m_Statuses[i] = eThumbnailStatus.Selectable;

			// サークルからstatusを反映
			selectFix(m_RouletteData.LotteryIndex);
			updateThumbnailStatus();

			// 点灯終了
			m_StopMarker.close();
			m_Stage.switchNeon(false);

			if (m_RouletteData.RarestItem != null)
			{
				m_BonusWindow = mbBonusInformationWindow.createObj(m_Parent, 
									m_RouletteData.RarestItem,
									m_RouletteData.ProductItem,
									m_RouletteData.RestRarestItem,
									m_RouletteData.Flag);
			}


			// 暗転しているフェードアウトを解除する
			if (cScreen.IsFade())
			{
				cScreen.WhiteIn(0.5f);

				while(cScreen.IsFade()) 
					yield return null;
			}

			yield return null;
		}

		// 結果アイテム表示生成
		public static GameObject createResultItem2d(cRewardItem item)
		{
			// Builds one result row: a thumbnail of a copy of the item with Number 1, next to the
			// name and the real count with two digits, so 3 shows as 03. Returns null for a null
			// item.
			if (item == null) return null;

			cRewardThumbnail result_icon = new cRewardThumbnail();
			cRewardItem new_item = new cRewardItem(item);
			new_item.Number = 1;
			result_icon.ResultMode = true;
			result_icon.setData(new_item);

			string name_text = item.getName() + " " + "×" + item.Number.ToString("d2");
			GameObject item_name = cTextObj.Generate(name_text, eOriginIs.LEFT_MIDDLE);
			GameObject icon      = result_icon.getGameObject();
			GameObject all_set   = new GameObject("ResultItemIcon" + item.ID.ToString());



			item_name.transform.parent = all_set.transform;
			item_name.transform.localPosition = new Vector3( 64.0f, 0.0f, 0.0f);

			icon     .transform.parent = all_set.transform;
			icon.transform.localScale = new Vector3(0.35f, 0.35f, 1.0f);
			icon     .transform.localPosition = new Vector3( 28.0f+0.5f, 0.0f, 0.0f);

			return all_set;
		}

		// タップすると止まる
		private int decideStopIndex()
		{
			// Picks the stop candidate from the table's current angle. Each candidate's target
			// -(index * 36) is compared with the current angle, and the signed gap is normalized
			// to [-180, 180). The smallest gap wins; candidates marked -1 are skipped. Example:
			// current 10 and candidates 0, 3, 6 give gaps -10, -118, 134, so candidate 1 wins.
			// Without a valid candidate, 0 is returned.
			float[] stoppable_rotates = new float[m_RouletteData.StoppableIndexes.Length];
			int diceNum = 0;
			float itemTheta = 36.0f;
			float start_rotate_y = sliceAngle(m_Stage.m_TurnTable.transform.eulerAngles.y);
			for (int i = 0; i < stoppable_rotates.Length; i++)
			{
				// 最終角度
				float end_rotate_y = sliceAngle(-(m_RouletteData.StoppableIndexes[i] - diceNum) * itemTheta);

				// 残量
				stoppable_rotates[i] = sliceAngle(end_rotate_y - start_rotate_y);
			}

			// 検査
			int out_stop = -1;
			float out_stop_angle = 1000.0f;
			for (int i = 0; i < stoppable_rotates.Length; i++)
			{
				// 無効な座標は無視
				if (m_RouletteData.StoppableIndexes[i] < 0) continue;

				if (stoppable_rotates[i] < out_stop_angle)
				{
					out_stop = i;
					out_stop_angle = stoppable_rotates[i];
				}
			}

			// なんかおかしいかったら割り込み
			if (out_stop < 0)
			{
				// 強制的に最初に持ってくる
				out_stop = 0;

				// 怪しい値を報告
				string output = "Roulette Stop Index Error. stoppable_rotates =";
				if (stoppable_rotates != null && stoppable_rotates.Length > 0)
				{
					for (int i = 0; i < stoppable_rotates.Length; i++)
					{
						output = output + " " + stoppable_rotates[i];
					}
				}
				Logger.error(output);
			}

			return out_stop;
		}

		// ルーレット受付制御情報
		private int StopIndexRecord
		{
			get
			{
				// レイド用にセーブポイント分ける
				if (m_RouletteData.IsRaid)
				{
					// The recorded stop candidate, -1 when none. Raid results keep it in
					// PlayerPrefs under a key per raid; others keep it in
					// cRouletteRestart.RouletteStopIndex.
					return PlayerPrefs.GetInt(RaidStopIndexKey, -1);
				}
				return cRouletteRestart.RouletteStopIndex;
			}
			set
			{
				if (m_RouletteData.IsRaid)
				{
					PlayerPrefs.SetInt(RaidStopIndexKey, value);
				}
				else
				{
					cRouletteRestart.RouletteStopIndex = value;
				}
			}
		}
		/// <summary>
		/// The key is RRI followed by the UserRaidId of the running raid, or of the rescue raid
		/// when no running raid is selected.
		/// </summary>
		private string RaidStopIndexKey { get { return "RRI" + ((UniqueComponent<gv>.Instance.SelectedRunningRaidData != null ? UniqueComponent<gv>.Instance.SelectedRunningRaidData : (Rebirth1.Model.RaidBase)UniqueComponent<gv>.Instance.SelectedRescueRaidData).UserRaidId); } }
		////////////////////////////////
		// member variable
		////////////////////////////////

		// ルーレットのデータ
		private cRouletteData m_RouletteData = null;

		// コルーチンオブジェクト
		private IEnumerator m_Enumerator = null;

		// サムネイル
		private cRewardThumbnail[] m_Items = new cRewardThumbnail[ITEM_NUM];

		// オマケサムネイル
		private cRewardThumbnail[] m_AdditionalItems = new cRewardThumbnail[ITEM_NUM];

		// レアドロップサムネイル
		private cRewardThumbnail[] m_RareDrops = new cRewardThumbnail[ITEM_NUM];

		// サムネイルの状態
		private eThumbnailStatus[] m_Statuses = new eThumbnailStatus[ITEM_NUM];

		// 番号
		private int[] m_PriceNums = new int[ITEM_NUM];

		// サムネイル毎のオブジェクト
		private GameObject[] m_ItemUnions = new GameObject[ITEM_NUM];
		/// <summary>
		/// Per-saucer objects by saucer index: number labels, the hit marker of the fixed saucer,
		/// and the price tags of reserved saucers. updateThumbnailStatus recreates the last two on
		/// each call.
		/// </summary>
		private GameObject[] m_IndexLabels = new GameObject[ITEM_NUM];
		private GameObject[] m_SelectMarkers = new GameObject[ITEM_NUM];
		private GameObject[] m_PriceMarkers = new GameObject[ITEM_NUM];

		// 選択状態
		private int m_SelectedIndex = -1;
		/// <summary>
		/// Number of Reserved saucers, kept by updateCrystalNumber. It is both the next price
		/// number minus one and the count passed to calcGem.
		/// </summary>
		private int m_NecessaryGem = 0;
		private int m_FirstTurnOffset = 0;

		/// <summary>
		/// Set by coroutineSelectItem while taps may change the selection; update() builds a ray
		/// only while it is set.
		/// </summary>
		private bool m_SelectPermission = false;	// 受付中か


		// shareObj
		private mbNguiObjects m_NguiObjects = null;

		// Gauge
		private mbRouletteBonusGauge m_BonusGauge = null;

		// DropItem宝箱
		private mbRouletteRareDrop m_RareDropBox = null;

	#region チャージロレットモード
		// メインフラグ
		private bool m_ChargeMode;
	
		// チャージロレットフェーズ
		private enum eChargePhase
		{
			SelectRoulette		= 0,	//!< ルーレット選択中
			ConfirmPay			= 1,	//!< 支払い確認
			GemShop				= 2,	//!< ジェム不足
			Demonstration		= 3,	//!< 演出
			GiftBoxFull			= 4,	//!< 贈り物がいっぱい
			End					= 5,	//!< 終了
			/// <summary>
			/// GoTitle follows a failed spin request whose listener does not ask to return to the
			/// menu.
			/// </summary>
			GoTitle				= 6,	//!< サーバエラー時にとりあえずのタイトル復帰
			CautionGiftBox		= 7,	//!< 贈り物ボックス警告
		}
	
		// プロパティ
		private eChargePhase		m_ChargePhase;	//!< チャージロレットモードにおけるフェーズ
	
	
		// チャージロレットの課金パターン
		private enum eCostMode
		{
			/// <summary>
			/// Chosen in coroutineChargeSelect. Normal uses the generic decide button, and Ticket
			/// also changes the payment confirmation text.
			/// </summary>
			Normal,			// 課金ロレット
			Campaign,		// 無償ロレット
			Ticket,			// チケット課金ロレット
		}
	
		// 課金モード
		private eCostMode m_CostMode;
	
		// チャージロレットモード用リスナー
		private cChargeRouletteListener m_ChargeRouletteListener;
	
		// チャージロレットヘッダ
		private mbChargeRouletteHeader m_ChargeRouletteHeader;
	
		// チャージロレットの匿名アイテム
		private mbChargeRouletteAnonymous[] m_ChargeRouletteAnonymouses;
	
		// チャージロレットモードの追加サムネイルたち
		private cRewardThumbnail[,]	m_ChargeItemThumbnails;
	
		// 課金チケット
		private Rebirth1.Model.Item m_TicketItem = null;
	#endregion
	}
}
