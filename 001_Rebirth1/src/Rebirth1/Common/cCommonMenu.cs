/*
 * Runs one shared menu bar that is created on first use. It has one button per caption, indexed by
 * caption value. A tap asks the optional select callback, then changes to the scene GetSceneName
 * gives for that caption. Two bit masks, in which bit n stands for the caption with value n,
 * control which buttons ignore input and which show a "new" marker. Their setters push the state
 * to each item. setVisible rebuilds the marker mask from the player's inventory boxes each time it
 * runs. Close, Hide, IsOpen and IsShow do nothing or return false when no instance exists; the
 * other static methods create one.
 */
using System;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1_Debug;
using UnityEngine;

namespace Rebirth1.Common
{
	public class cCommonMenu
	{
		public cCommonMenu()
		{
			this.m_enable = true;
			this.m_selectCB = null;
			this.m_isOpen = false;
			GameObject prefab = cResources.Load(RES_PATH) as GameObject;
			cDebug.Assert(prefab != null, "no prefab");
			this.m_obj = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			cDebug.Assert(this.m_obj != null, "no obj");
			float x = 426f;
			float y = 320f;
			float z = -200f;
			cLayout.SetPosition(this.m_obj.transform, eLayout.CENTER, x, y, z);
			cLayout.SetScale(this.m_obj.transform);
			cGUIRoot.AddResident(this.m_obj);
			// Seven slots, indexed by each item's m_caption value, so caption values must lie in 0
			// to 6. If two children share a caption, the later one takes the slot, but both stay
			// registered as buttons.
			this.m_items = new mbCommonMenuItem[7];
			Vector3 margin = new Vector3(2f, 2f, 0f);
			Transform root = this.m_obj.transform;
			for (int i = 0; i < root.childCount; i++)
			{
				GameObject child = root.GetChild(i).gameObject;
				mbCommonMenuItem item = child.GetComponent<mbCommonMenuItem>();
				if (item != null)
				{
					this.m_items[(int)item.m_caption] = item;
					Bounds bounds = cButtonReceiver.GetBounds(child);
					// Each side of the hit area grows by 2 units, as in cCommonBack.
					bounds.max = bounds.max + margin;
					bounds.min = bounds.min - margin;
					cButtonReceiver.Regist(child, bounds, new dButtonReceiverCB(this.buttonCallback));
				}
			}
			this.m_disableCaption = eCaptionFlag.NONE;
			this.m_visibleNew = eCaptionFlag.NONE;
			this.setVisible(false);
		}

		public bool visible
		{
			get
			{
				return this.m_visible;
			}
			set
			{
				this.setVisible(value);
			}
		}

		/// <summary>
		/// Unlike cCommonBack, this only stores the flag and does not change the look of the
		/// buttons.
		/// </summary>
		public bool enable
		{
			get
			{
				return this.m_enable;
			}
			set
			{
				this.m_enable = value;
			}
		}

		public bool isOpen
		{
			get
			{
				return this.m_isOpen;
			}
		}

		public cCommonMenu.dSelectCB selectCB
		{
			get
			{
				return this.m_selectCB;
			}
			set
			{
				this.m_selectCB = value;
			}
		}

		public eCaptionFlag disableCaption
		{
			get
			{
				return this.m_disableCaption;
			}
			set
			{
				this.setDisableCaption(value);
			}
		}

		public eCaptionFlag visibleNew
		{
			get
			{
				return this.m_visibleNew;
			}
			set
			{
				this.setVisibleNew(value);
			}
		}

		public void destroy()
		{
			if (this.m_obj != null)
			{
				UnityEngine.Object.Destroy(this.m_obj);
				this.m_obj = null;
			}
		}

		public void OnGUI()
		{
		}

		/// <summary>
		/// Returns false, meaning not handled, when the menu is hidden, disabled, fading, the
		/// object has no item, or its caption's bit is set in the disable mask. A disabled caption
		/// therefore gets no Touch or Release feedback either.
		/// </summary>
		private bool buttonCallback(cButtonInfo info)
		{
			if (!this.m_visible)
			{
				return false;
			}
			if (!this.m_enable)
			{
				return false;
			}
			if (cScreen.IsFade())
			{
				return false;
			}
			mbCommonMenuItem component = info.m_obj.GetComponent<mbCommonMenuItem>();
			if (component == null)
			{
				return false;
			}
			eCaption caption = component.caption;
			// Example: caption value 2 gives flag 1 << 2 = 4.
			eCaptionFlag flag = (eCaptionFlag)(1 << (int)caption);
			if (this.disableCaption_HasFlag(flag))
			{
				return false;
			}
			switch (info.m_stat)
			{
			case eButtonStat.TAP:
			{
				component.Tap();
				string sceneName = cCommonMenu.GetSceneName(caption);
				// The callback receives the caption, and returning false vetoes the scene change.
				if (this.m_selectCB != null && !this.m_selectCB(caption))
				{
					sceneName = null;
				}
				if (sceneName != null)
				{
					// The callback is cleared only when a scene change actually happens.
					this.m_selectCB = null;
					cSe.PlayOneShot(eSeId.DECIDE);
					cSceneManager.ChangeScene(sceneName, true, false);
				}
				break;
			}
			case eButtonStat.TOUCH:
				component.Touch();
				break;
			case eButtonStat.RELEASE:
				component.Release();
				break;
			}
			return true;
		}

		/// <summary>
		/// Captions not listed fall to the default and lead to HomeTop.
		/// </summary>
		public static string GetSceneName(eCaption cap)
		{
			switch (cap)
			{
			case eCaption.HOME:
			default:
				return "HomeTop";
			case eCaption.MISSION:
				return "MissionSelect";
			case eCaption.CUSTOM:
				return "Custom";
			case eCaption.GACHA:
				return "CrystalShop";
			case eCaption.FRIEND:
				return "FriendTop";
			case eCaption.ETC:
				return "EtcTop";
			}
		}

		/// <summary>
		/// Unlike cCommonBack.open, this does not install an escape handler.
		/// </summary>
		public void open()
		{
			this.setVisible(true);
			if (!this.m_isOpen)
			{
				this.m_isOpen = true;
				this.playAnim("CommonMenuOpen");
			}
		}

		public void close()
		{
			if (this.m_isOpen)
			{
				this.m_isOpen = false;
				this.playAnim("CommonMenuClose");
				mbGameManager.instance.StartCoroutine(this.closeSeq());
			}
		}

		private IEnumerator closeSeq()
		{
			// Waits while the close animation plays, then hides the menu unless open ran again in
			// the meantime.
			while (this.m_obj != null && !(this.m_obj.animation == null) && this.m_obj.animation.isPlaying)
			{
				yield return 0;
			}
			if (!this.m_isOpen)
			{
				this.setVisible(false);
			}
			yield break;
		}

		private void playAnim(string name)
		{
			if (this.m_obj != null && this.m_obj.animation != null)
			{
				this.m_obj.animation.Play(name);
			}
		}

		private void setVisible(bool f)
		{
			this.m_visible = f;
			if (this.m_obj != null)
			{
				this.m_obj.SetActive(f);
			}
			// This runs on every show or hide. It replaces the whole marker mask with CUSTOM when
			// any of the three boxes has a new sign, and with NONE otherwise, which drops flags
			// set through ShowNew.
			if (cPlayerWealth.Instance.WeaponBox.NewSign || cPlayerWealth.Instance.IngredientBox.NewSign || cPlayerWealth.Instance.MateriaBox.NewSign)
			{
				this.setVisibleNew(eCaptionFlag.CUSTOM);
			}
			else
			{
				this.setVisibleNew(eCaptionFlag.NONE);
			}
		}

		private void setDisableCaption(eCaptionFlag disableFlag)
		{
			this.m_disableCaption = disableFlag;
			if (this.m_items == null)
			{
				return;
			}
			// Starts at 1, so the item in slot 0 never has its disabled texture changed by the
			// mask.
			for (int i = 1; i < 7; i++)
			{
				if (this.m_items[i] != null)
				{
					eCaptionFlag flag = (eCaptionFlag)(1 << i);
					this.m_items[i].texIsDisable = this.disableCaption_HasFlag(flag);
				}
			}
		}

		private bool disableCaption_HasFlag(eCaptionFlag flag)
		{
			// For a single-bit flag, this is true when that bit is set. Example: mask 0b1010 with
			// flag 0b0010 gives true.
			return (this.m_disableCaption & flag) == flag;
		}

		private void setVisibleNew(eCaptionFlag visibleFlag)
		{
			this.m_visibleNew = visibleFlag;
			if (this.m_items == null)
			{
				return;
			}
			// Same range as setDisableCaption: slot 0 never gets a marker.
			for (int i = 1; i < 7; i++)
			{
				if (this.m_items[i] != null)
				{
					eCaptionFlag flag = (eCaptionFlag)(1 << i);
					this.m_items[i].visibleNew = this.visibleNew_HasFlag(flag);
				}
			}
		}

		private bool visibleNew_HasFlag(eCaptionFlag flag)
		{
			return (this.m_visibleNew & flag) == flag;
		}

		public static void Setup()
		{
			if (cCommonMenu.s_inst == null)
			{
				cCommonMenu.s_inst = new cCommonMenu();
			}
		}

		public static void Remove()
		{
			if (cCommonMenu.s_inst != null)
			{
				cCommonMenu.s_inst.destroy();
				cCommonMenu.s_inst = null;
			}
		}

		public static void Open()
		{
			cCommonMenu.Setup();
			cCommonMenu.s_inst.open();
		}

		public static void Close()
		{
			if (cCommonMenu.s_inst != null)
			{
				cCommonMenu.s_inst.close();
			}
		}

		public static void Show()
		{
			cCommonMenu.Setup();
			cCommonMenu.s_inst.visible = true;
		}

		public static void Hide()
		{
			if (cCommonMenu.s_inst != null)
			{
				cCommonMenu.s_inst.visible = false;
			}
		}

		public static void Enable()
		{
			cCommonMenu.Setup();
			cCommonMenu.s_inst.enable = true;
		}

		public static void Disable()
		{
			cCommonMenu.Setup();
			cCommonMenu.s_inst.enable = false;
		}

		public static void SetCallback(cCommonMenu.dSelectCB callback)
		{
			cCommonMenu.Setup();
			cCommonMenu.s_inst.selectCB = callback;
		}

		/// <summary>
		/// Replaces the whole mask. GACHA, FRIEND and ETC are always disabled, together with the
		/// caption passed in.
		/// </summary>
		public static void SetDisableCaption(eCaption cap)
		{
			cCommonMenu.Setup();
			eCaptionFlag flag = (eCaptionFlag)(1 << (int)cap);
			flag |= (eCaptionFlag.GACHA | eCaptionFlag.FRIEND | eCaptionFlag.ETC);
			cCommonMenu.s_inst.disableCaption = flag;
		}

		public static bool IsOpen()
		{
			return cCommonMenu.s_inst != null && cCommonMenu.s_inst.isOpen;
		}

		public static bool IsShow()
		{
			return cCommonMenu.s_inst != null && cCommonMenu.s_inst.visible;
		}

		public static void ShowNew(eCaption cap)
		{
			cCommonMenu.Setup();
			eCaptionFlag flag = (eCaptionFlag)(1 << (int)cap);
			// Adds one bit through the property setter, so the items update at once. The next
			// setVisible call overwrites it.
			cCommonMenu.s_inst.visibleNew |= flag;
		}

		public static void HideNew(eCaption cap)
		{
			cCommonMenu.Setup();
			eCaptionFlag flag = (eCaptionFlag)(1 << (int)cap);
			// Clears only this caption's bit and leaves the others as they are.
			cCommonMenu.s_inst.visibleNew &= ~flag;
		}

		private const string RES_PATH = "Assets/ABResources/Old/CommonMenu/CommonMenu.prefab";

		private cCommonMenu.dSelectCB m_selectCB;

		private GameObject m_obj;

		private mbCommonMenuItem[] m_items;

		private eCaptionFlag m_disableCaption;

		private eCaptionFlag m_visibleNew;

		private bool m_visible;

		private bool m_enable;

		private bool m_isOpen;

		private static cCommonMenu s_inst = null;

		/// <summary>
		/// Return false to stay on the current scene.
		/// </summary>
		public delegate bool dSelectCB(eCaption sel);
	}
}
