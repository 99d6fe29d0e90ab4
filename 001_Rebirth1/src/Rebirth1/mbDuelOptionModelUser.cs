/*
 * Instantiates the option prefabs at Awake as hidden children of this object and attaches each one
 * through mbDuelOptionModel. Label start and stop calls are then forwarded to those children by
 * label name.
 */
using UnityEngine;

namespace Rebirth1
{
	namespace Duel
	{
		public class mbDuelOptionModelUser : MonoBehaviour
		{
			private GameObject[] m_Children;
			public GameObject[] options;
			
			void Awake()
			{
				if (options != null)
				{
					m_Children = new GameObject[options.Length];
					for (int i = 0; i < options.Length; ++i)
					{
						// Each copy starts inactive and is shown only when a later startLabel
						// matches one of its labels.
						GameObject obj = Instantiate(options[i]) as GameObject;
						obj.transform.parent = transform;
						obj.SetActive(false);
						
						mbDuelOptionModel option = obj.GetComponent<mbDuelOptionModel>();
						if (option != null)
						{
							option.attach(this.gameObject);
						}
						m_Children[i] = obj;
					}
				}
			}
			
			public void startLabel(eDemoLabel label)
			{
				startLabelExtension(label.ToString());
			}
			
			public void startLabelExtension(string label)
			{
				// A null child, or a child without mbDuelOptionModel, ends the whole pass, so the
				// children after it in the array get no call.
				for (int i = 0; i < m_Children.Length; ++i)
				{
					GameObject obj = m_Children[i];
					if (obj == null)
					{
						return;
					}
					mbDuelOptionModel option = obj.GetComponent<mbDuelOptionModel>();
					if (option == null)
					{
						return;
					}
					option.startLabel(label);
				}
			}
			
			public void stopLabel(eDemoLabel label)
			{
				stopLabelExtension(label.ToString());
				return;
			}
			
			public void stopLabelExtension(string label)
			{
				// Ends early in the same way as startLabelExtension on a null child or one without
				// the component.
				for (int i = 0; i < m_Children.Length; ++i)
				{
					GameObject obj = m_Children[i];
					if (obj == null)
					{
						return;
					}
					mbDuelOptionModel option = obj.GetComponent<mbDuelOptionModel>();
					if (option == null)
					{
						return;
					}
					option.stopLabel(label);
				}
			}
		}
	}
}
