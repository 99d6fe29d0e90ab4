using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Duel
{
	/// <summary>
	/// Small helpers shared by the duel and roulette 2D parts: colours, text and atlas sprites,
	/// the jump effect and a spline point.
	/// </summary>
	public static class cAssist
	{
		private static cTextObj s_text = null;

		private static cTextObj text
		{
			get
			{
				if (s_text == null)
				{
					s_text = new cTextObj(new cTextObjParam());
				}
				return s_text;
			}
		}

		/// <summary>
		/// Rewrites the vertex colour of every mesh under obj.
		/// </summary>
		public static void changeColor(GameObject obj, Color color)
		{
			if (obj == null)
			{
				return;
			}
			foreach (MeshFilter filter in obj.GetComponentsInChildren<MeshFilter>())
			{
				cMisc.SetMeshColor(filter.gameObject, color);
			}
		}

		/// <summary>
		/// Rewrites the material colour of every renderer under obj.
		/// </summary>
		public static void changeColorByMaterial(GameObject obj, Color color)
		{
			if (obj == null)
			{
				return;
			}
			cMisc.SetMaterialColor(obj, color);
		}

		public static GameObject createTextSprites(string str, eOriginIs originIs)
		{
			return text.GenerateObj(str, originIs);
		}

		/// <summary>
		/// Width of str as createTextSprites would lay it out.
		/// </summary>
		public static float getTextLength(string str)
		{
			GameObject obj = text.GenerateObj(str, eOriginIs.LEFT_TOP);
			float wid = text.textWid;
			if (obj != null)
			{
				Object.Destroy(obj);
			}
			return wid;
		}

		public static GameObject createChaseDuelSprite(string name, eOriginIs originIs)
		{
			return cChaseDuelAtlas.instance.GenerateObj(name, originIs);
		}

		/// <summary>
		/// Puts a jump on obj; timeRate stretches each phase of it.
		/// </summary>
		public static mb2dDance addDance(GameObject obj, float timeRate, Color color, bool start)
		{
			mb2dDance dance = obj.GetComponent<mb2dDance>();
			if (dance == null)
			{
				dance = obj.AddComponent<mb2dDance>();
				for (int i = 0; i < dance.m_Times.Length; i++)
				{
					dance.m_Times[i] *= timeRate;
				}
			}
			dance.setColor(color);
			if (start)
			{
				dance.start();
			}
			return dance;
		}

		/// <summary>
		/// Point at t (0..1) on the quadratic curve from start through pivot to end.
		/// </summary>
		public static Vector3 CalcSpline2(Vector3 start, Vector3 pivot, Vector3 end, float t)
		{
			float u = 1.0f - t;
			return start * (u * u) + pivot * (2.0f * u * t) + end * (t * t);
		}
	}
}
