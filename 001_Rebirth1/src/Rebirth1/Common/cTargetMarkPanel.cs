/*
 * Loads the target-mark prefab once and spawns instances of it on demand. Each instance is wired
 * to a target transform, an offset and this owner, and is added to the GUI root. An instance can
 * have its gauge removed at spawn time. The class also owns one damage-number panel, which
 * SetDamage feeds.
 */
using UnityEngine;

using Rebirth1;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1_Debug;



namespace Rebirth1.Common
{
	public class cTargetMarkPanel
	{
		private const string	PREFAB_PATH		=	"Assets/ABResources/ChaseUI4c/TargetMarkPanel/TargetMarkPanel.prefab";

		private UnityEngine.GameObject	m_prefab	=	null;
		private bool					m_destroy	=	false;
		private cEnemyDamagePanel		m_enemyDamagePanel;

		public cTargetMarkPanel()
		{
			m_prefab = cResources.Load(PREFAB_PATH) as UnityEngine.GameObject;

			isDestroy = false;
			m_enemyDamagePanel = new cEnemyDamagePanel();
		}
		
		public UnityEngine.GameObject generateObj( UnityEngine.Transform target,UnityEngine.Vector3 offset,bool deleteGauge )
		{
			UnityEngine.GameObject obj = UnityEngine.GameObject.Instantiate(m_prefab) as UnityEngine.GameObject;
			mbTargetMarkPanel script = obj.GetComponent<mbTargetMarkPanel>();
			script.target = target;
			script.offset = offset;
			script.panel = this;
			cLayout.SetScale(obj.transform);
			cGUIRoot.Add(obj);
			if (deleteGauge)
			{
				// DestroyImmediate removes the gauge before the object is returned, and the
				// reference is cleared so the script sees no gauge.
				UnityEngine.GameObject.DestroyImmediate(script.m_gauge);
				script.m_gauge = null;
			}

			return obj;
		}

		public bool isDestroy
		{
			get
			{
				return m_destroy;
			}
			set
			{
				m_destroy = value;
			}
		}

		public void SetDamage(int damage, UnityEngine.Vector3 pos, bool isFullPow, cChaseAttackInfo.eEffectType damageType = default(cChaseAttackInfo.eEffectType))
		{
			// The z value is forced to -101 whatever the caller passes in.
			pos.z = -101;
			m_enemyDamagePanel.generateObj(damage, pos, isFullPow, damageType);
		}
	}
}
