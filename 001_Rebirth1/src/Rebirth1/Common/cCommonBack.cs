/*
 * Runs one shared back button that is created on first use: every static method except Remove
 * calls Setup and then forwards to the single instance. open shows the button, plays its open
 * animation and installs onEscape as the escape handler. A tap on the button also calls
 * cEscape.Exec. onEscape lets the select callback veto leaving; if it doesn't veto, it closes the
 * button and changes to the stored scene. close plays the close animation, and a coroutine hosted
 * on mbGameManager hides the object once the animation stops, unless the button was reopened in
 * the meantime.
 */
using System;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1_Debug;
using UnityEngine;

namespace Rebirth1.Common
{
	public class cCommonBack
	{
		/// <summary>
		/// Builds the prefab instance at the right edge and registers child 0 as the touch target.
		/// Its bounds grow by 2 units on every side in x and y, so a 40-unit-wide button accepts
		/// taps across 44 units. The button starts enabled but hidden.
		/// </summary>
		public cCommonBack()
		{
			this.m_enable = true;
			this.m_selectCB = null;
			this.m_z = DEFAULT_Z;
			GameObject prefab = cResources.Load(RES_PATH) as GameObject;
			cDebug.Assert(prefab != null, "no prefab");
			this.m_obj = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			cDebug.Assert(this.m_obj != null, "no obj");
			float x = 426f;
			float y = 320f;
			cLayout.SetPosition(this.m_obj.transform, eLayout.RIGHT, x, y, this.m_z);
			cLayout.SetScale(this.m_obj.transform);
			cGUIRoot.AddResident(this.m_obj);
			Vector3 margin = new Vector3(2f, 2f, 0f);
			// Child 0 is taken to be the button; setFade sends its message to the same child.
			GameObject button = this.m_obj.transform.GetChild(0).gameObject;
			Bounds bounds = cButtonReceiver.GetBounds(button);
			bounds.max = bounds.max + margin;
			bounds.min = bounds.min - margin;
			cButtonReceiver.Regist(button, bounds, new dButtonReceiverCB(this.buttonCallback));
			this.setVisible(false);
		}

		/// <summary>
		/// Setting this property shows or hides the GameObject at once and does not play any
		/// animation.
		/// </summary>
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

		public bool enable
		{
			get
			{
				return this.m_enable;
			}
			set
			{
				this.setEnable(value);
			}
		}

		public bool isOpen
		{
			get
			{
				return this.m_isOpen;
			}
		}

		public cCommonBack.dSelectCB selectCB
		{
			get
			{
				return this.m_selectCB;
			}
			set
			{
				this.setSelectCB(value);
			}
		}

		public string sceneName
		{
			get
			{
				return this.m_sceneName;
			}
			set
			{
				this.m_sceneName = value;
			}
		}

		public bool fade
		{
			get
			{
				return this.m_fade;
			}
			set
			{
				this.m_fade = value;
			}
		}

		public float z
		{
			get
			{
				return this.m_z;
			}
			set
			{
				this.setZ(value);
			}
		}

		private void destroy()
		{
			if (this.m_obj != null)
			{
				UnityEngine.Object.Destroy(this.m_obj);
				this.m_obj = null;
			}
		}

		public void open()
		{
			this.setVisible(true);
			// A repeated open only shows the button again; it does not replay the animation or
			// reinstall the escape handler.
			if (!this.m_isOpen)
			{
				this.m_isOpen = true;
				this.playAnim("CommonBackOpen");
				cEscape.func = new dOnEscape(this.onEscape);
			}
		}

		public void close()
		{
			if (this.m_isOpen)
			{
				this.m_isOpen = false;
				this.playAnim("CommonBackClose");
				// StartCoroutine is a MonoBehaviour method, and this class is not a MonoBehaviour,
				// so the game manager hosts the coroutine.
				mbGameManager.instance.StartCoroutine(this.closeSeq());
			}
		}

		private IEnumerator closeSeq()
		{
			// Waits one frame at a time while the animation plays. It stops waiting if the object
			// is gone or has no Animation component.
			while (this.m_obj != null && !(this.m_obj.animation == null) && this.m_obj.animation.isPlaying)
			{
				yield return 0;
			}
			// If open ran during the close animation, m_isOpen is true again and the button stays
			// visible.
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

		/// <summary>
		/// Returns false, meaning the input is not handled, when the button is hidden, disabled,
		/// the screen is fading, or the object has no mbCommonBackItem. Otherwise it passes the
		/// touch state on to the item and returns true.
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
			mbCommonBackItem component = info.m_obj.GetComponent<mbCommonBackItem>();
			if (component == null)
			{
				return false;
			}
			Logger.info("buttonCallback(" + info.m_stat + ")");
			switch (info.m_stat)
			{
			case eButtonStat.TAP:
				component.Tap();
				// A tap goes through cEscape.Exec, the same entry point the escape handling uses.
				cEscape.Exec();
				break;
			case eButtonStat.TOUCH:
				component.Touch();
				break;
			case eButtonStat.RELEASE:
				component.Release();
				break;
			}
			return true;
		}

		private void setVisible(bool f)
		{
			this.m_visible = f;
			if (this.m_obj != null)
			{
				this.m_obj.SetActive(f);
			}
		}

		private void setZ(float z)
		{
			// Only z is replaced; the x and y set by the layout stay the same.
			this.m_z = z;
			if (this.m_obj != null)
			{
				Vector3 position = this.m_obj.transform.position;
				position.z = z;
				this.m_obj.transform.position = position;
			}
		}

		public void setSelectCB(cCommonBack.dSelectCB cb)
		{
			this.m_selectCB = cb;
		}

		/// <summary>
		/// Always returns true. If the callback returns false, the scene stays and the button stays
		/// open. A null callback means the scene change goes ahead.
		/// </summary>
		public bool onEscape()
		{
			Logger.info("onEscape()");
			bool flag = true;
			if (this.m_selectCB != null && !this.m_selectCB(this.m_sceneName, this.m_fade))
			{
				flag = false;
			}
			if (flag)
			{
				// The callback is cleared before the scene change, so each callback is used for
				// one exit at most.
				this.m_selectCB = null;
				this.close();
				cSe.PlayOneShot(eSeId.CANCEL);
				cSceneManager.ChangeScene(this.m_sceneName, this.m_fade, false);
			}
			return true;
		}

		/// <summary>
		/// Disabling greys the button through setFade, sets the BACK flag on cEscape and reinstalls
		/// onEscape. Enabling clears the grey state and the flag.
		/// </summary>
		public void setEnable(bool f)
		{
			this.m_enable = f;
			if (f)
			{
				this.setFade(false);
				cEscape.DisableOff(cEscape.eDisableFlag.BACK);
			}
			else
			{
				this.setFade(true);
				cEscape.DisableOn(cEscape.eDisableFlag.BACK);
				cEscape.func = new dOnEscape(this.onEscape);
			}
		}

		private void setFade(bool f)
		{
			GameObject gameObject = this.m_obj.transform.GetChild(0).gameObject;
			// This call needs m_obj; after destroy it would have no object to reach.
			gameObject.SendMessage("setFade", f);
		}

		public static void Setup()
		{
			if (cCommonBack.s_inst == null)
			{
				cCommonBack.s_inst = new cCommonBack();
			}
		}

		/// <summary>
		/// After Remove, the next static call builds a fresh instance with a null scene name, fade
		/// false and no callback.
		/// </summary>
		public static void Remove()
		{
			if (cCommonBack.s_inst != null)
			{
				cCommonBack.s_inst.destroy();
				cCommonBack.s_inst = null;
			}
		}

		/// <summary>
		/// The scene name and fade are stored after open(). onEscape reads them only when it runs
		/// later. Setting enable true also clears the BACK disable flag.
		/// </summary>
		public static void Open(string sceneName, bool fade)
		{
			cCommonBack.Setup();
			cCommonBack.s_inst.visible = true;
			cCommonBack.s_inst.enable = true;
			cCommonBack.s_inst.open();
			cCommonBack.s_inst.sceneName = sceneName;
			cCommonBack.s_inst.fade = fade;
		}

		/// <summary>
		/// Reopens the button keeping the scene name and fade it was last opened with.
		/// </summary>
		public static void Open()
		{
			cCommonBack.Setup();
			// On a freshly created instance, this passes a null scene name and false.
			cCommonBack.Open(cCommonBack.s_inst.sceneName, cCommonBack.s_inst.fade);
		}

		public static void Close()
		{
			cCommonBack.Setup();
			// When open, makes the button visible before closing so the close animation is shown;
			// closeSeq hides it afterwards.
			if (cCommonBack.s_inst.isOpen)
			{
				cCommonBack.s_inst.visible = true;
			}
			cCommonBack.s_inst.close();
		}

		public static bool IsOpen()
		{
			cCommonBack.Setup();
			return cCommonBack.s_inst.isOpen;
		}

		public static void Show()
		{
			cCommonBack.Setup();
			cCommonBack.s_inst.visible = true;
		}

		public static void Hide()
		{
			cCommonBack.Setup();
			cCommonBack.s_inst.visible = false;
		}

		public static void Enable()
		{
			cCommonBack.Setup();
			cCommonBack.s_inst.enable = true;
		}

		public static void Disable()
		{
			cCommonBack.Setup();
			cCommonBack.s_inst.enable = false;
		}

		public static void SetCallback(cCommonBack.dSelectCB callback)
		{
			cCommonBack.Setup();
			cCommonBack.s_inst.selectCB = callback;
		}

		public static void SetZ(float z)
		{
			cCommonBack.Setup();
			cCommonBack.s_inst.z = z;
		}

		private const string RES_PATH = "Assets/ABResources/Old/CommonBack/CommonBack.prefab";

		/// <summary>
		/// This is the initial z given to the layout; SetZ changes it later.
		/// </summary>
		private const float DEFAULT_Z = -200f;

		private cCommonBack.dSelectCB m_selectCB;

		private GameObject m_obj;

		private string m_sceneName;

		private bool m_fade;

		private bool m_visible;

		private bool m_enable;

		/// <summary>
		/// Tracks the requested state rather than the animation: it becomes false as soon as close
		/// starts.
		/// </summary>
		private bool m_isOpen;

		private float m_z;

		private static cCommonBack s_inst = null;

		/// <summary>
		/// Return false to keep the current scene.
		/// </summary>
		public delegate bool dSelectCB(string sceneName, bool fade);
	}
}
