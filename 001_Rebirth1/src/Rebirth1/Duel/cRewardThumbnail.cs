/*
 * Builds and animates one reward card in the roulette result display. setData creates one or more
 * reward icons under a single parent object, each with a glowing back light, plus an optional rare
 * or bonus mark. update must be called once per frame because the class is not a MonoBehaviour. It
 * runs a small state machine over eStatus (Open grows the card in, Close shrinks and hides it,
 * Accent pulses it), pulses active back lights, blinks the mark and interpolates moves. Mode flags
 * such as IsSpread, IsRareDrop, IsBonus, ResultMode and the charge roulette mode are read only
 * while icons are built, so set them before setData.
 */
using System.Collections;
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.Custom;
using Rebirth1.GM;

//==============================================================================
// サムネイル.

namespace Rebirth1.Duel
{

	public class cRewardThumbnail
	{
		//==========================================================================
		// World system large card size = 114.
		public const int CARD_SIZE = 114;
		public const float SIZE = 64.0f;
		/// <summary>
		/// 64 / 114 ≈ 0.5614, so a 114-unit card is drawn 64 units wide; this is the default
		/// m_Scale and the size that open, justOpen and accent settle on.
		/// </summary>
		public const float SCALE = 0.5614035f;	// 5cards per page

		//==========================================================================
		// Public.
		public enum eStatus
		{
			Invisible,
			Open,
			Close,
			Steady,
			Accent,
		}

		//==========================================================================
		// Private const.
		private const float OPEN_TIME = 1.65f;	// サムネイルのオープン時間.
		private const float CLOSE_TIME = 1.70f;	// サムネイルのクローズ時間.

		//==========================================================================
		// Private variables.
		private cRewardIcon[]		m_RewardIcons;		// アイテム&アセット.
		private BoxCollider			m_Collider;
		private GameObject[]		m_BackLights;		// 裏に光る画像.
		private GameObject			m_FlashEffect;		// 演出.
		private GameObject			m_ReflectedLight;	// 反射光.
		private float				m_RefrectTime;		// 反射光のオフセット時間.
		private GameObject			m_RareDropMark;
		private GameObject			m_Parent;
		private Vector3				m_Position;
		private cRewardItem			m_Data;
		private float				m_Scale = SCALE;	// スケール.
		private float				m_LightTime;
		private eStatus				m_Status;
		/// <summary>
		/// Elapsed seconds in the current Open, Close or Accent animation; open, close and accent
		/// reset it to zero.
		/// </summary>
		private float				m_OpenCloseTime;
		/// <summary>
		/// The card is moving while m_MoveTime &lt; m_MoveEndTime (see isMoving); setPosition sets
		/// both times to 1 so a freshly placed card is idle.
		/// </summary>
		private Vector3				m_MoveTarget;
		private float				m_MoveTime;
		private float				m_MoveEndTime;
		private float				m_WaitTime;			// 移動開始までの時間.
		private eLayout				m_Layout = eLayout.CENTER;
		/// <summary>
		/// Static, so every thumbnail shares one blink timer; with s_RareMarkTime it keeps all rare
		/// marks in step and advances once per frame however many instances update.
		/// </summary>
		private static float		s_RareFrameCount;
		/// <summary>
		/// Read only in setData, so setChargeRouletteMode must come before the icons are built to
		/// affect them.
		/// </summary>
		private bool				m_enableChargeRouletteMode;	// チャージルーレットモード(アイテムがチェンジルーレットのスター)

		// 複数個を並べて表示するか.
		public bool IsSpread { get; set; }
		// RARESTボードが表示された.
		public bool IsRarest { get; set; }
		// Rare focus played.
		public bool IsRareDrop { get; set; }
		// Occurs bonus game.
		public bool IsBonus { get; set; }
		// Selected.
		public bool IsSelected { get; set; }
		// Result mode.
		public bool ResultMode { get; set; }
		// End of Rare focus.
		public bool EndRare { get; set; }
		// チャージルーレットの最後の報酬かどうか.
		private	bool		m_ChargeRouletteLastMode;

		//==========================================================================
		// Public methods.

		//--------------------------------------------------------------------------
		// Constructor.
		public cRewardThumbnail()
		{
			ResultMode = false;
			IsSelected = false;
			m_Parent = new GameObject("cRewardThumbnail");
			// Placing the card also makes m_MoveTime equal m_MoveEndTime, so isMoving is false
			// until move is called.
			setPosition(eLayout.LEFT, Vector3.zero);
			m_Collider = m_Parent.AddComponent<BoxCollider>();
			// The collider covers the full unscaled card, CARD_SIZE on each side, centred on the
			// parent.
			m_Collider.size = new Vector3(CARD_SIZE, CARD_SIZE, CARD_SIZE);
		}

		private static float s_RareMarkTime = 0f;
		//--------------------------------------------------------------------------
		// Set data.
		public void setData(cRewardItem data)
		{
			// Works on a new cRewardItem built from data, so the Number change below alters that
			// object and not the caller's item.
			m_Data = new cRewardItem(data);

			// Earlier icons, back lights and mark are removed first so setData can be called again
			// on the same thumbnail.
			destroyThumbnail();

			if (m_Data == null)
			{
				return;
			}

			GameObject	main = null;
			int			number = 1;
			// In spread mode a stack of N non-currency items is shown as N overlapping single
			// icons; Gil and Gem stay one icon carrying the full amount.
			if (IsSpread)
			{
				switch (data.Type)
				{
				case eRewardType.Gil:
				case eRewardType.Gem:
					break;
				default:
					number = m_Data.Number;
					m_Data.Number = 1;
					break;
				}
			}

			m_RewardIcons = new cRewardIcon[number];
			m_BackLights = new GameObject[number];

			for (int i = 0; i < number; ++i)
			{
				cRewardIcon rewardIcon = new cRewardIcon();

				if (m_enableChargeRouletteMode)
				{
					rewardIcon.SetChargeRouletteMode();
				}
				m_RewardIcons[i] = rewardIcon;
				rewardIcon.ResultMode = this.ResultMode;
				rewardIcon.setData(m_Data);
				main = rewardIcon.getGameObject();

				if (main != null)
				{
					Utility.changeParent(main, m_Parent);
					// Each extra copy shifts 6 left, 4 up and 100 back; with Number 3 the icons
					// sit at (-57,57,0), (-63,61,100) and (-69,65,200).
					main.transform.localPosition = new Vector3(-57 - i*6, 57 + i*4, i*100);

					string bg_spritename;
					bg_spritename = MenuHelper.getIconBgEffectSpriteName(m_Data.IconBackground);
					m_BackLights[i] = cAssist.createChaseDuelSprite(bg_spritename, eOriginIs.CENTER);

					// Parenting to the icon first puts the light at the icon's centre (57,-57
					// undoes the icon offset). Moving it under m_Parent keeps that world position,
					// and the icon's activation no longer hides it.
					m_BackLights[i].transform.parent = main.transform;
					m_BackLights[i].transform.localScale = Vector3.one;
					m_BackLights[i].transform.localPosition = new Vector3(57f, -57f, 50);
					m_BackLights[i].transform.parent = m_Parent.transform;
					// Lights start hidden; switchBackLight, intoBonus or intoRarest turn them on.
					m_BackLights[i].SetActive(false);
				}
			}

			// Rare drops get the rare mark and red-tinted lights shown at once. Bonus items get a
			// different mark and no lights. updateRareMark blinks either mark.
			if (IsRareDrop)
			{
				string name;

				name = "ic_raremark";
				m_RareDropMark = cChaseDuelAtlas.instance.GenerateObj(name, eOriginIs.CENTER, 0f, 0f);
				m_RareDropMark.transform.parent = m_Parent.transform;
				m_RareDropMark.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
				m_RareDropMark.transform.localPosition = new Vector3(-16f, 26f, -10f);
				switchBackLight(true);
				if(this.m_BackLights != null) {
					for (int i = 0; i < m_BackLights.Length; ++i) {
						if (m_BackLights[i] == null) {
							continue;
						}
						cAssist.changeColor(m_BackLights[i], new Color(1.0f, 0.23f, 0.23f, 1.0f));
					}
				}
			}
			else
			if (IsBonus)
			{
				string name;

				name = "ic_spmark";
				m_RareDropMark = cChaseDuelAtlas.instance.GenerateObj(name, eOriginIs.CENTER, 0f, 0f);
				m_RareDropMark.transform.parent = m_Parent.transform;
				m_RareDropMark.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
				m_RareDropMark.transform.localPosition = new Vector3(-16f, 26f, -10f);
			}
		}

		//--------------------------------------------------------------------------
		// Set effect.
		public void setEffect(GameObject effect_prefab)
		{
			// Optional: open, close and update skip the flash when this was never called.
			m_FlashEffect = GameObject.Instantiate(effect_prefab) as GameObject;
			m_FlashEffect.SetActive(false);
			m_FlashEffect.transform.parent = m_Parent.transform;
			m_FlashEffect.transform.localScale = Vector3.one;
			m_FlashEffect.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
		}

        /// <summary>
        /// チャージルーレットモードを登録
        /// </summary>
        public void setChargeRouletteMode()
        {
            m_enableChargeRouletteMode = true;
        }

        /// <summary>
        /// チャージルーレットのラストアイテムに変更する.
        /// </summary>
        public void switchChargeRouletteLastMode()
        {
            m_ChargeRouletteLastMode = true;

            // Only icons already created by setData are switched.
            if (m_RewardIcons != null)
            {
                for (int i = 0; i < m_RewardIcons.Length; ++i)
                {
                    m_RewardIcons[i].switchChargeRouletteLastMode();
                }
            }
        }

		//--------------------------------------------------------------------------
		// Set saucer.
		public void setSaucer(eThumbnailStatus status, bool main)
		{
		}

		//--------------------------------------------------------------------------
		// Set position.
		public void setPosition(eLayout layout, Vector3 pos)
		{
			m_Layout = layout;
			m_Position = pos;
			// Making move target and times equal cancels any running move and leaves the card at
			// pos.
			Utility.setPosition(m_Parent, layout, pos);
			
			m_MoveTarget = m_Position;
			m_MoveTime = m_MoveEndTime = 1.0f;
		}

		//--------------------------------------------------------------------------
		// Destroy thumbnail.
		public void destroyThumbnail()
		{
			// Removes only the per-item visuals; m_Parent, its collider and the flash effect
			// remain, so setData can rebuild into them.
			cMisc.DestroyObj(ref m_RareDropMark);

			if (m_RewardIcons!=null)
			{
				for (int i = 0; i < m_RewardIcons.Length; ++i)
				{
					m_RewardIcons[i].destroyView();
					m_RewardIcons[i] = null;
					cMisc.DestroyObj(ref m_BackLights[i]);
				}
				m_RewardIcons = null;
				m_BackLights = null;
			}
		}

		//--------------------------------------------------------------------------
		// Destroy view.
		public void destroyView()
		{
			destroyThumbnail();
		}

		//--------------------------------------------------------------------------
		// Update.
		public void update()
		{
			if (m_Parent == null)
			{
				return;
			}

			// Nothing animates while the card is hidden; Close deactivates m_Parent at its end,
			// which also stops updates, and a move started on a hidden card waits until it is
			// shown.
			if (m_Parent.activeSelf == false)
			{
				return;
			}

			updateReflectedLight();
			updateRareMark();

			if (m_BackLights != null)
			{
				m_LightTime += Time.deltaTime;
				for (int i = 0; i < m_BackLights.Length; ++i)
				{
					if (m_BackLights[i] != null && m_BackLights[i].activeSelf)
					{
						// Breathes between 0.875 and 1.0 of full size with a 1.6 s period (the
						// sine phase advances 1.25π per second); resetLightTime restarts the
						// phase.
						float scale = 0.9375f + 0.0625f*Mathf.Sin(m_LightTime*1.25f*Mathf.PI);
						m_BackLights[i].transform.localScale = scale*Vector3.one;
					}
				}
			}

			// Invisible and Steady need no per-frame work; each other state ends by snapping to a
			// final scale and changing status.
			switch (m_Status)
			{
			case eStatus.Open:
			{
				m_OpenCloseTime += Time.deltaTime;
				// After 1.65 s the card settles at m_Scale, and the detached flash is hidden and
				// put back under the card.
				if (m_OpenCloseTime >= OPEN_TIME)
				{
					m_Parent.transform.localScale = new Vector3(m_Scale, m_Scale, 1);
					m_Parent.transform.localRotation = Quaternion.identity;
					m_Status = eStatus.Steady;

					if (m_FlashEffect != null)
					{
						m_FlashEffect.SetActive(false);
						m_FlashEffect.transform.parent = m_Parent.transform;
					}
				}
				else
				{
					// The card grows linearly from 0 to m_Scale during the first 75% (1.2375 s),
					// then holds full size until OPEN_TIME. For example, at 0.61875 s ratio is
					// 0.375 and s is 0.5.
					float switchTime = (OPEN_TIME * 0.75f);
					if (m_OpenCloseTime >= switchTime)
					{
						m_Parent.transform.localScale = new Vector3(m_Scale, m_Scale, 1);
					}
					else
					{
						float ratio = (m_OpenCloseTime / OPEN_TIME);
						float s = ratio;
						if (s < 0.75f)
						{
							s = 1.0f * (s/0.75f);
						}
						else
						{
							s = 1.0f - 0.0f*(s - 0.75f)/0.25f;
						}
						m_Parent.transform.localScale = new Vector3(s*m_Scale, s*m_Scale, 1.0f);
					}
				}
				break;
			}
			case eStatus.Close:
			{
				m_OpenCloseTime += Time.deltaTime;
				// At CLOSE_TIME the whole card is deactivated, which stops further updates until
				// open or justOpen shows it again.
				if (m_OpenCloseTime >= CLOSE_TIME)
				{
					m_Parent.SetActive(false);
					m_Status = eStatus.Invisible;
					m_Parent.transform.localRotation = Quaternion.identity;

					if (m_FlashEffect != null)
					{
						m_FlashEffect.SetActive(false);
						m_FlashEffect.transform.parent = m_Parent.transform;
					}
				}
				else
				{
					// For the first 1.275 s the card shrinks linearly to 85% of m_Scale (half way,
					// s = 0.925). For the remaining 0.425 s the lights and icons are hidden while
					// the card itself stays active.
					float switchTime = CLOSE_TIME * 0.75f;
					if (m_OpenCloseTime >= switchTime)
					{
						if (m_BackLights != null)
						{
							for (int i = 0; i < m_BackLights.Length; ++i)
							{
								if (m_BackLights[i] == null)
								{
									continue;
								}
								m_BackLights[i].SetActive(false);
							}
						}

						setThumbActive(false);
					}
					else
					{
						float ratio = m_OpenCloseTime/switchTime;
						float s = 1f - ratio*0.15f;
						m_Parent.transform.localScale = new Vector3(s*m_Scale, s*m_Scale, 1f);
					}
				}
				break;
			}
			case eStatus.Accent:
			{
				m_OpenCloseTime += Time.deltaTime;
				// A 0.25 s bump: s = 1 + 0.25·sin(π·ratio), peaking at 1.25×m_Scale at 0.125 s and
				// returning to 1 at the end.
				float accentTime = 0.25f;
				if (m_OpenCloseTime >= accentTime)
				{
					m_Parent.transform.localScale = new Vector3(m_Scale, m_Scale, 1);
					m_Status = eStatus.Steady;
				}
				else
				{
					float ratio = m_OpenCloseTime/accentTime;
					float s = 1f + Mathf.Sin(ratio*Mathf.PI)*0.25f;
					m_Parent.transform.localScale = new Vector3(s*m_Scale, s*m_Scale, 1f);
				}
				break;
			}
			}

			// Moves run alongside the status animation above.
			if (isMoving())
			{
				// The wait delay counts down first; the frame that ends it already adds a full
				// deltaTime to m_MoveTime.
				if (m_WaitTime > 0f)
				{
					m_WaitTime -= Time.deltaTime;
					if (m_WaitTime > 0f)
					{
						return;
					}
				}
				m_MoveTime += Time.deltaTime;
				// On the last step the start point becomes the target, so ratio 1 lands exactly on
				// m_MoveTarget and isMoving turns false.
				if (m_MoveTime >= m_MoveEndTime)
				{
					m_MoveTime = m_MoveEndTime;
					m_Position = m_MoveTarget;
				}

				float ratio = m_MoveTime/m_MoveEndTime;
				// Linear interpolation from the start captured in move; from (0,0,0) to (100,0,0)
				// with end_time 0.5, the card is at (50,0,0) after 0.25 s.
				Vector3 position = m_Position*(1.0f-ratio) + m_MoveTarget*ratio;
				m_Parent.transform.localPosition = position;
			}
		}

		//------------------------------------------------------------------
		// Background.
		public void switchBackLight(bool sw)
		{
			if (m_BackLights != null)
			{
				for (int i = 0; i < m_BackLights.Length; ++i)
				{
					if (m_BackLights[i] == null)
					{
						continue;
					}
					m_BackLights[i].SetActive(sw);
				}
			}
		}

		public bool isBackLightActivation()
		{
			if (m_BackLights == null)
				return false;
			// Only the first light is checked; switchBackLight and the Close animation switch the
			// lights as a group.
			if (m_BackLights[0] == null)
				return false;
			return m_BackLights[0].activeSelf;
		}

		//--------------------------------------------------------------------------
		// Light time.
		public void resetLightTime()
		{
			m_LightTime = 0.0f;
		}

		//--------------------------------------------------------------------------
		// Open.
		public void open()
		{
			// A second open while opening is ignored so the animation and sound do not restart;
			// opening from Steady or Close restarts the grow from zero.
			if (m_Status == eStatus.Open)
			{
				return;
			}

			m_Parent.SetActive(true);
			m_Status = eStatus.Open;
			m_OpenCloseTime = 0.0f;

			if (m_FlashEffect != null)
			{
				m_FlashEffect.SetActive(true);
				// The flash is placed in front of the card and then detached so the card's
				// changing scale does not scale it; update reattaches it when the animation ends.
				m_FlashEffect.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
				m_FlashEffect.transform.parent = null;
			}

			// サムネイルオープンの効果音.
			mbRouletteManager.playSe("se_sys_roulette_item_bonus");
		}

		//--------------------------------------------------------------------------
		// Just open.
		public void justOpen()
		{
			// Skips the animation, flash and sound and shows the card at m_Scale at once.
			m_Status = eStatus.Steady;
			m_Parent.SetActive(true);
			m_Parent.transform.localScale = new Vector3(m_Scale, m_Scale, 1.0f);
			m_Parent.transform.localRotation = Quaternion.identity;
		}

		//--------------------------------------------------------------------------
		// Close.
		public void close()
		{
			if (m_Status == eStatus.Close)
			{
				return;
			}

			// close leaves m_Parent active; update hides it after CLOSE_TIME, so update must keep
			// being called.
			m_Status = eStatus.Close;
			m_OpenCloseTime = 0.0f;

			if (m_FlashEffect != null)
			{
				m_FlashEffect.SetActive(true);
				m_FlashEffect.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
				m_FlashEffect.transform.parent = null;
			}

			if (m_RareDropMark != null)
			{
				 m_RareDropMark.SetActive( false );
			}

			if (m_RewardIcons != null)
			{
				for (int i = 0; i < m_RewardIcons.Length; ++i)
				{
					// Number and composition are hidden immediately, before the shrink starts.
					m_RewardIcons[i].setNumberEnable(false);
					m_RewardIcons[i].setComposition(false);
				}
			}
		}

		//--------------------------------------------------------------------------
		// Just close.
		public void justClose()
		{
			m_Status = eStatus.Invisible;
			m_Parent.SetActive(false);
		}

		//--------------------------------------------------------------------------
		// Accent.
		public void accent()
		{
			// Only a settled card can be accented, so Open and Close animations are never cut
			// short.
			if (m_Status != eStatus.Steady)
			{
				return;
			}

			m_Status = eStatus.Accent;
			m_OpenCloseTime = 0.0f;
		}

		//------------------------------------------------------------------
		// Move.
		public void move(Vector3 position, float end_time, float wait_time)
		{
			// A move already in progress wins; a new request is dropped, not queued.
			if (isMoving())
			{
				return;
			}

			m_WaitTime = wait_time;
			m_MoveTime = 0.0f;
			m_MoveEndTime = end_time;
			// The actual current position is the start, so a move picks up from wherever the card
			// really is.
			m_Position = m_Parent.transform.localPosition;
			m_MoveTarget = position;
			// With end_time of zero or less the card jumps at once; isMoving is then already false
			// because m_MoveTime is not below m_MoveEndTime.
			if (end_time <= 0f)
			{
				m_Parent.transform.localPosition = position;
			}
		}
		public bool isMoving()
		{
			return m_MoveTime < m_MoveEndTime;
		}

		public eStatus getStatus()
		{
			return m_Status;
		}

		//--------------------------------------------------------------------------
		// Get game object.
		public GameObject getGameObject()
		{
			return m_Parent;
		}

		//--------------------------------------------------------------------------
		// Set thumbnail active.
		public void setThumbActive(bool sw)
		{
			// Shows or hides the icons only; the back lights live under m_Parent and are switched
			// separately.
			if (m_RewardIcons != null)
			{
				for (int i = 0; i < m_RewardIcons.Length; ++i)
				{
					if (m_RewardIcons[i] == null)
					{
						continue;
					}
					GameObject obj = m_RewardIcons[i].getGameObject();
					if (obj != null)
					{
						obj.SetActive(sw);
					}
				}
			}
		}

		//--------------------------------------------------------------------------
		// Get thumbnail game object.
		public GameObject getThumbObject()
		{
			GameObject obj = null;
			if (m_RewardIcons != null)
			{
				// Returns the first icon created, which also hosts the rarest arrow.
				obj = m_RewardIcons[0].getGameObject();
			}
			return obj;
		}

		//--------------------------------------------------------------------------
		// Get collider.
		public Collider getCollider()
		{
			return m_Collider;
		}

		//==========================================================================
		// Private methods.

		//--------------------------------------------------------------------------
		// Update view.
		private void updateReflectedLight()
		{
		}

		private void updateRareMark()
		{
			if (m_RareDropMark == null)
			{
				return;
			}

			// Comparing Time.frameCount advances the shared timer once per frame even though every
			// thumbnail with a mark calls this.
			int frame = Time.frameCount;
			if (frame != s_RareFrameCount)
			{
				s_RareFrameCount = frame;
				s_RareMarkTime += Time.deltaTime;
				if(s_RareMarkTime>=2.75f)
				{
					s_RareMarkTime = 0f;
				}
			}
			
			// One 2.75 s cycle: fade out over 0–0.5 s, invisible over 0.5–1.25 s, fade in over
			// 1.25–1.75 s, then fully white until 2.75 s. At 1.5 s ratio is 0.25 after both
			// subtractions, giving alpha 0.5.
			float ratio = s_RareMarkTime;
			if (ratio<0.5f)
			{
				float alpha = 1f - (ratio/0.5f);
				Color color = Color.white;
				color.a = alpha;
				cAssist.changeColor(m_RareDropMark, color);
			}
			else
			{
				ratio -= 0.5f;
				if (ratio<0.75f)
				{
					cAssist.changeColor(m_RareDropMark, Color.clear);
				}
				else
				{
					ratio -= 0.75f;
					if (ratio<0.5f)
					{
						float alpha = ratio/0.5f;
						Color color = Color.white;
						color.a = alpha;
						cAssist.changeColor(m_RareDropMark, color);
					}
					else
					{
						cAssist.changeColor(m_RareDropMark, Color.white);
					}
				}
			}
		}

//==============================================================================
// Rare Effects.

		// ボーナスへ移行
		public void intoBonus()
		{
			// Turns on all lights with a plain white tint, replacing any earlier colour.
			switchBackLight(true);
			if(this.m_BackLights != null) {
				for (int i = 0; i < m_BackLights.Length; ++i) {
					if (m_BackLights[i] == null) {
						continue;
					}
					cAssist.changeColor(m_BackLights[i], Color.white);
				}
			}
		}

		// RESTへ移行
		public void intoRarest()
		{
			// A rare drop keeps its red lights and never becomes rarest, so popupRareArrow does
			// nothing for it.
			if( IsRareDrop ) {
				return;
			}
			switchBackLight(true);
			if(this.m_BackLights != null) {
				for (int i = 0; i < m_BackLights.Length; ++i) {
					if (m_BackLights[i] == null) {
						continue;
					}
					cAssist.changeColor(m_BackLights[i], new Color(0.35f, 1.0f, 0.55f, 1.0f));
				}
			}
			IsRarest = true;
		}

		// RESTのボードを表示.
		public void popupRareArrow()
		{
			if( IsRarest == false ) {
				return;
			}

			// The class is not a MonoBehaviour, so the roulette manager's AudioStore component
			// hosts the coroutine.
			mbRouletteManager.AudioStore.StartCoroutine( coroutineRareArrow() );
		}

		// RESTの矢印のアイコンのコルーチン.
		private IEnumerator coroutineRareArrow()
		{
			// The arrow is attached to the first icon so it follows it; without an icon it stays
			// unparented.
			mbRouletteStopMarker arrow = mbRouletteStopMarker.createRareArrow();

			// RESTの情報を取得.
			GameObject mainIcon = this.getThumbObject();
			// 初期化後の親.
			if (mainIcon != null)
			{
				cMisc.SetLayerRecursively(arrow.gameObject, mainIcon.layer);
				arrow.transform.parent = mainIcon.transform;
				arrow.transform.localPosition = new Vector3(57f,40f,-140f);
				arrow.transform.localScale = Vector3.one;
			}

			// 矢印を表示.
			arrow.open();

			// レアスポットが消えるまで待つ.
			while(EndRare == false)
			{
				// Polls once per frame until a caller sets EndRare; until then the arrow stays
				// open.
				yield return null;
			}

			// 消す.
			arrow.close();
			
			// しばらく待つ(消える時間).
			yield return new WaitForSeconds(2f);
			
			// 矢印削除.
			Object.Destroy(arrow.gameObject);
		}

		// 報酬を選択したとき.
		public void intoSelected()
		{
			// Full white restores the icons' normal colour after intoNotSelected dimmed them.
			Color normal = Color.white;
			if (m_RewardIcons != null)
			{
				for (int i = 0; i < m_RewardIcons.Length; ++i)
				{
					if (m_RewardIcons[i] == null)
					{
						continue;
					}
					GameObject obj = m_RewardIcons[i].getGameObject();
					if (obj != null)
					{
						cAssist.changeColor(obj,normal);
					}
				}
			}
			IsSelected = true;
		}

		// エフェクトなし.
		public void intoNotSelected()
		{
			// Icons are dimmed to half brightness with alpha left at 1.
			Color normal = new Color(0.5f, 0.5f, 0.5f, 1f);
			if (m_RewardIcons != null)
			{
				for (int i = 0; i < m_RewardIcons.Length; ++i)
				{
					if (m_RewardIcons[i] == null)
					{
						continue;
					}
					GameObject obj = m_RewardIcons[i].getGameObject();
					if (obj != null)
					{
						cAssist.changeColor(obj, normal);
					}
				}
			}
			IsSelected = false;
		}

		// スケールを設定.
		public void setScale(float scale)
		{
			// Takes effect on the next open, justOpen, accent or close, which all scale relative
			// to m_Scale; a card already shown is not rescaled.
			m_Scale = scale;
		}
    }
}
