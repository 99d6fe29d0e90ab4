/*
 * Builds the left-side HUD panel that lists the battle's support skills and up to two special
 * icons, and shows two box counters. The constructor swaps each placeholder support icon for a
 * generated icon and hides the unused slots; if there are no support skills, the whole panel is
 * hidden. It then decides on the special icons from the bike and weapon anti-enemy descriptions,
 * reactivating the panel and moving the special group into the support group's place when only
 * specials exist. The box counters are written later through setBoxNum1 and setBoxNum2, which do
 * nothing once Destroy has cleared the script.
 */
using UnityEngine;
using System;

using Rebirth1.Common;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Chase
{
	public class cSupportTreasurePanel
	{
		private const string PREFAB_PATH = "Assets/ABResources/ChaseUI4c/SupportTreasurePanel/SupportTreasurePanel.prefab";

		public const int WIDTH  = 128;
		public const int HEIGHT = 120;

		private const int SUPPORT_WID	= 128;
		private const int SUPPORT_HEI	= 90;
		private const int SUPPORT_TEXT_HEI	= 20;
		private const int SUPPORT_ICON_WID	= 60;
		private const int SUPPORT_ICON_HEI	= 60;

		private const int TREASURE_WID = 136;
		private const int TREASURE_HEI = 30;
		private const int BOX_WID = 38;
		private const int BOX_HEI = 30;

		private UnityEngine.GameObject m_obj;
		private mbSupportTreasurePanel m_script;

		private cCommonString m_genBoxNum;

		public cSupportTreasurePanel()
		{
			m_obj = cMisc.CreateObj(PREFAB_PATH);

			m_script = m_obj.GetComponent<mbSupportTreasurePanel>();
			cDebug.Assert(m_script!=null,"no script");

			m_genBoxNum = getGenBoxNum();

			float x = 84.0f;
			float y = 90;
			float z = -100.0f;
			cLayout.SetPosition( m_obj.transform,eLayout.LEFT,x,y,z );
			cLayout.SetScale( m_obj.transform );

			cSupportSkill[] supportList = cBattleParam.supportSkill;
			if (supportList == null || supportList.Length == 0)
			{
				m_obj.SetActive(false);
			}
			else
			{
				// The number of support skills must not exceed the number of placeholder slots in
				// m_SupportIcons.
				for (int i = 0; i < supportList.Length; i++)
				{
					GameObject addObj = cIconManager.GenerateObj(supportList[i].assetName, eOriginIs.CENTER);
					addObj.transform.parent = m_script.m_SupportIcons[i].transform.parent;
					addObj.transform.localScale = new Vector3(0.64f, 0.64f, 1);
					addObj.transform.localPosition = m_script.m_SupportIcons[i].transform.localPosition;
					// The generated icon takes over the placeholder's parent and local position,
					// and the placeholder is destroyed. The array slot is then pointed at the new
					// icon.
					UnityEngine.Object.Destroy(m_script.m_SupportIcons[i]);
					m_script.m_SupportIcons[i] = addObj;
				}
				for (int i = supportList.Length; i < m_script.m_SupportIcons.Length; i++)
				{
					m_script.m_SupportIcons[i].SetActive(false);
				}
			}
			bool flagDiscWeapon = (cBattleParam.GetAntiEnemyDescriptionOfWeapon() != null);
			bool flagDiscBike = (cBattleParam.GetAntiEnemyDescriptionOfBike() != null);
			// With no special descriptions, the special group is hidden only when the panel is
			// showing support icons. If the panel is already hidden, it stays hidden.
			if (!flagDiscWeapon && !flagDiscBike)
			{
				if (supportList != null && supportList.Length != 0)
				{
					m_script.m_SpecialIcons[0].transform.parent.gameObject.SetActive(false);
				}
				return;
			}
			// Only specials exist, so the panel is reactivated, the support group is hidden, and
			// the special group moves into the support group's position.
			if (supportList == null || supportList.Length == 0)
			{
				m_obj.SetActive(true);
				m_script.m_SupportIcons[0].transform.parent.gameObject.SetActive(false);
				m_script.m_SpecialIcons[0].transform.parent.position = m_script.m_SupportIcons[0].transform.parent.position;
			}
			if (flagDiscBike)
			{
				GameObject addObj = cIconManager.GenerateObj(eIcon.SUPPORT_SKILL, 3, eOriginIs.CENTER);
				// If icon generation fails, the constructor stops here and skips the remaining
				// special-icon steps.
				if (addObj == null)
				{
					Logger.error("IconManager.generateObj(bike:special) is null");
					return;
				}
				setIconParams(m_script.m_SpecialIcons[0], addObj);
			}
			if (flagDiscWeapon)
			{
				GameObject addObj = cIconManager.GenerateObj(eIcon.SUPPORT_SKILL, 2, eOriginIs.CENTER);
				if (addObj == null)
				{
					Logger.error("IconManager.generateObj(weapon:special) is null");
					return;
				}
				// The bike icon takes slot 0 when present, so the weapon goes to slot 1. Otherwise
				// the weapon uses slot 0 and the slot-1 placeholder is destroyed.
				if (flagDiscBike)
				{
					setIconParams(m_script.m_SpecialIcons[1], addObj);
				}
				else
				{
					setIconParams(m_script.m_SpecialIcons[0], addObj);
					UnityEngine.Object.Destroy(m_script.m_SpecialIcons[1]);
				}
			}
			else
			{
				m_script.m_SpecialIcons[1].SetActive(false);
			}
		}

		/// <summary>
		/// Moves the new icon into the base object's parent at the base's local position, with the
		/// same 0.64 scale used for support icons, and then destroys the base object.
		/// </summary>
		private void setIconParams(GameObject baseObj, GameObject newObj)
		{
			newObj.transform.parent = baseObj.transform.parent;
			newObj.transform.localScale = new Vector3(0.64f, 0.64f, 1);
			newObj.transform.localPosition = baseObj.transform.localPosition;
			UnityEngine.Object.Destroy(baseObj);
			baseObj = newObj;
		}

		public void Destroy()
		{
			cMisc.DestroyObj( ref m_obj );
			m_script = null;
		}

		public void setBoxNum1( int num )
		{
			if (m_script != null)
			{
				setBoxNum(m_script.m_boxNum1, num);
			}
		}

		public void setBoxNum2( int num )
		{
			if (m_script != null)
			{
				setBoxNum(m_script.m_boxNum2, num);
			}
		}

		public void setBoxNum(GameObject obj, int num)
		{
			if (obj != null)
			{
				// The count is clamped to two digits and prefixed with "*": 7 shows as "*07", and
				// 150 shows as "*99".
				num = Mathf.Clamp(num,0,99);
				string	txt = string.Format( "*{0:00}",num );
				m_genBoxNum.changeObj( obj, txt, eOriginIs.CENTER );
			}
		}

		public UnityEngine.GameObject obj { get { return m_obj; } }

		public static cCommonString getGenBoxNum()
		{
			cCommonString cs = new cCommonString(eFont.NRODIN1);
			cs.fontSize = 22;
			return cs;
		}
	}
}
