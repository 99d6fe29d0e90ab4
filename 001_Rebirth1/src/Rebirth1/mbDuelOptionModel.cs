/*
 * An option model is an extra object that hangs on a node of a duel model and is shown only for
 * the labels it is configured with. attach places it under a named descendant, and startLabel and
 * stopLabel turn it and its animation on or off by label.
 */
using System;
using UnityEngine;

namespace Rebirth1
{
	namespace Duel
	{
		[Serializable]
		public class cOptionModelData
		{
			public string Label;
			public string AnimationName;
		}
		public class mbDuelOptionModel : MonoBehaviour
		{
			public string m_AttachNodeName;
			public cOptionModelData[]  m_Settings;
			
			public void attach(GameObject gobj)
			{
				if (gobj == null)
				{
					return;
				}
				
				GameObject obj = gobj.FindOffspring(m_AttachNodeName);
				if (obj == null)
				{
					// The target's world position is added to the current position, so the
					// prefab's own position acts as an offset; setting the parent keeps that world
					// position. Without the named node, the given object itself is used.
					transform.position += gobj.transform.position;
					transform.parent = gobj.transform;
				}
				else
				{
					transform.position += obj.transform.position;
					transform.parent = obj.transform;
				}
			}
			
			/// <summary>
			/// ラベルが一致した場合、gameobjectをactive化します。
			/// アニメーションコンポーネントが付随していた場合は、
			/// Settingsに帰属するlabelからアニメーションを再生します。
			/// </summary>
			public void startLabel(string label)
			{
				if (m_Settings == null)
				{
					return;
				}
				
				// The first matching entry wins. If nothing matches, the animation stops and the
				// object is hidden, so startLabel also hides options not meant for this label.
				for (int i = 0; i < m_Settings.Length; i++)
				{
					if (m_Settings[i].Label == label)
					{
						gameObject.SetActive(true);
						if (animation != null)
						{
							animation.Play(m_Settings[i].AnimationName);
						}
						return;
					}
				}
				if (animation != null)
				{
					animation.Stop();
				}
				gameObject.SetActive(false);
			}

			/// <summary>
			/// ラベルが一致した場合、gameobjectをnon-active化します。
			/// アニメーションコンポーネントが付随していた場合は、
			/// Settingsに帰属するlabelからアニメーションを停止します。
			/// </summary>
			public void stopLabel(string label)
			{
				if (m_Settings == null)
				{
					return;
				}
				
				// Unlike startLabel, a label with no match leaves the object as it is.
				for (int i = 0; i < m_Settings.Length; i++)
				{
					if (m_Settings[i].Label == label)
					{
						gameObject.SetActive(false);
						if (animation != null)
						{
							animation.Stop(m_Settings[i].AnimationName);
						}
						return;
					}
				}
			}
		}
	}
}
