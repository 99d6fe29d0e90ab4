/*
 * Shows two value panels side by side at fixed left-anchored screen positions: the "2" prefab on
 * the left holds val2 and the "1" prefab on the right holds val1. Both are scaled down by
 * ICON_SCALE and parented under one empty holder object. SetValue pushes new values into each
 * panel's mbRareDropTopPanel script, passing true where the constructor passed false. Destroy
 * removes the holder together with both children and clears the references, so SetValue and setZ
 * become no-ops afterwards.
 */
using UnityEngine;

using Rebirth1;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1_Debug;



namespace Rebirth1.Chase
{
	public class cRareDropTopPanel
	{
		 private const string	PREFAB_PATH	=	"Assets/ABResources/ChaseUI4c/RareDropTopPanel/RareDropTopPanel0";

		 private const int			PAUSE_W		=	142;
		 private const int			SPACE_W		=	76;
		 private const float		SPACE_H		=	10;

		 private const float		ICON_SCALE	=	0.8f;
		 private const float		ICON_W		=	88f * ICON_SCALE;
		 private const float		ICON_H		=	88f * ICON_SCALE;

		private UnityEngine.GameObject m_dummy = null;

		private UnityEngine.GameObject m_obj1 = null;
		private UnityEngine.GameObject m_obj2 = null;

		public cRareDropTopPanel (int val1,int val2)
		{
			// The holder exists so that one Destroy call removes both panels, because Unity
			// destroys child objects along with their parent.
			m_dummy = new UnityEngine.GameObject( "cRareDropTopPanel" );

			// The "2" panel sits at x 177.2 and the "1" panel at x 253.2, which places them 76
			// units apart. If either prefab fails to load, that panel is simply skipped.
			m_obj2 = cMisc.CreateObj( PREFAB_PATH + "2.prefab");
			if(m_obj2 != null)
			{
				cLayout.SetPosition(m_obj2.transform,eLayout.LEFT,177.2f, 45.2f,-100);
				// The local scale is set before cLayout.SetScale runs, so that call starts from
				// the already-shrunk scale.
				m_obj2.transform.localScale = UnityEngine.Vector3.one * ICON_SCALE;
				cLayout.SetScale(m_obj2.transform);
				m_obj2.transform.parent = m_dummy.transform;
				mbRareDropTopPanel cscript = m_obj2.GetComponent<mbRareDropTopPanel>();
				// The constructor passes false as the second argument, while SetValue passes true
				// for later updates.
				cscript.SetValue(val2,false);
			}

			m_obj1 = cMisc.CreateObj( PREFAB_PATH + "1.prefab");
			if(m_obj1 != null)
			{
				cLayout.SetPosition(m_obj1.transform,eLayout.LEFT,253.2f, 45.2f,-100);
				m_obj1.transform.localScale = UnityEngine.Vector3.one * ICON_SCALE;
				cLayout.SetScale(m_obj1.transform);
				m_obj1.transform.parent = m_dummy.transform;
				mbRareDropTopPanel cscript = m_obj1.GetComponent<mbRareDropTopPanel>();
				cscript.SetValue(val1,false);
			}
		}

		public void Destroy()
		{
			if(m_dummy != null)
			{
				// Only the holder is destroyed, and the children go with it. The child references
				// are nulled so that the null checks elsewhere stop using them.
				UnityEngine.GameObject.Destroy(m_dummy);
				m_dummy = null;
				m_obj1 = null;
				m_obj2 = null;
			}
		}

		public UnityEngine.GameObject obj
		{
			get { return m_dummy;}
		}
		public UnityEngine.GameObject obj1
		{
			get { return m_obj1;}
		}
		public UnityEngine.GameObject obj2
		{
			get { return m_obj2;}
		}

		public void SetValue (int val1,int val2)
		{
			// Each panel is checked on its own, so a missing prefab or script does not block the
			// update of the other panel.
			if (m_obj2 != null)
			{
				mbRareDropTopPanel cscript = m_obj2.GetComponent<mbRareDropTopPanel> ();
				if (cscript != null)
				{
					cscript.SetValue (val2,true);
				}
			}

			if (m_obj1 != null)
			{
				mbRareDropTopPanel cscript = m_obj1.GetComponent<mbRareDropTopPanel> ();
				if (cscript != null)
				{
					cscript.SetValue (val1,true);
				}
			}
		}


		public void setZ( float z )
		{
			// This only changes the world-space z of the two panels; the holder itself keeps its
			// own position.
			if(m_obj1 != null)setPosZ( m_obj1.transform,z );
			if(m_obj2 != null)setPosZ( m_obj2.transform,z );
		}
		private void setPosZ( UnityEngine.Transform t,float z )
		{
			// The Vector3 is copied out, edited and written back, because the components of
			// transform.position cannot be assigned one at a time.
			UnityEngine.Vector3 po = t.position;
			po.z = z;
			t.position = po;
		}
	}
}
