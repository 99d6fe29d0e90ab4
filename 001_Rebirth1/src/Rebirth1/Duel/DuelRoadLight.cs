/*
 * Fades a lighting value on the main road's materials between two levels over time, relative to a
 * snapshot of their original values. pushRoadLight records the current value of every material
 * that uses the target shader in m_ChangedTable. changeRoadLight then selects a param entry, and
 * Update multiplies each recorded base value by a volume that moves from StartVolume to EndVolume
 * over TimeRange seconds. popRoadLight writes the recorded values back, drops the snapshot and
 * cancels any fade, so push has to come before change and pop.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1.Duel
{
	/// <summary>
	/// One fade step: each recorded base value is multiplied by a factor that goes linearly from
	/// StartVolume to EndVolume across TimeRange seconds.
	/// </summary>
	[System.Serializable]
	public class cDuelRoadLightParam
	{
		public float	TimeRange;
		public float	StartVolume;
		public float	EndVolume;
	}

	/// <summary>
	/// duel road light.
	/// </summary>
	public class mbDuelRoadLight : MonoBehaviour 
	{
		public	const string	TargetShaderName = "BRASALIO/Rebirth/BackGround/ReflectiveLightMapDefault";
		public	const string	TargetValueName = "_LightVal";

		private float			m_Time;
		/// <summary>
		/// -1 means no fade is running, so Update does nothing and changeRoadLight accepts a new
		/// request.
		/// </summary>
		private int				m_ParamIndex = (-1);

		/// <summary>
		/// Base value of the light property for each material, captured by pushRoadLight; while
		/// this is null, changeRoadLight and popRoadLight refuse to act.
		/// </summary>
		private Dictionary<Material,float>	m_ChangedTable;

		public cDuelRoadLightParam[]	m_Params;

		// Use this for initialization
		void Start () 
		{

		}
		
		// Update is called once per frame
		void Update () 
		{
			if( m_ParamIndex < 0 ){ return; }

			var param = m_Params[ m_ParamIndex ];

			if( Common.RoadCreator == null ){ return; }
			GameObject	obj = Common.MainRoad;
			if( obj == null ){ return; }

			m_Time += Time.deltaTime;

			// Example: with TimeRange 2, after 0.5 s the rate is 0.25, so volume = 0.25*EndVolume
			// + 0.75*StartVolume. With TimeRange 0 and positive elapsed time, the division gives
			// infinity, which is clamped to 1 so the fade ends in one frame.
			float	rate = m_Time / param.TimeRange;
			if( rate > 1.0f ){ rate = 1.0f; }

			float	volume = rate*param.EndVolume + (1.0f-rate)*param.StartVolume;

			MeshRenderer[] rs = obj.GetComponentsInChildren<MeshRenderer>();
			foreach( var r in rs )
			{
				if( r == null ){ continue; }

				foreach( var m in r.materials )
				{
					if( m == null ){ continue; }

					if( m.shader.name == TargetShaderName )
					{
						// Scales the snapshot value rather than the material's current value, so
						// repeated frames do not compound.
						m.SetFloat( TargetValueName, m_ChangedTable[m] * volume );
					}
				}
			}

			// The last frame still writes the full EndVolume level before the fade is cleared.
			if( rate >= 1.0f )
			{
				m_ParamIndex = (-1);
			}
		}

		/// <summary>
		/// change the road light.
		/// </summary>
		/// <param name="param_index"> paramater index.</param>
		public void changeRoadLight( int param_index )
		{
			// A fade that is already running is not replaced; the new request is dropped.
			if( m_ParamIndex >= 0 )
			{
				return;
			}

			if( m_ChangedTable == null ){ return; }
			if( m_Params == null ){ return; }
			if( param_index < 0	|| param_index >= m_Params.Length ){ return; }

			m_ParamIndex = param_index;
			m_Time = 0.0f;
		}

		public void pushRoadLight()
		{
			if( m_ChangedTable != null )
			{
				// A second push only logs, then replaces the snapshot with the current values,
				// which may already be faded.
				Logger.error("double pushLight");
			}

			// The table is created before the road checks, so a push with no road still leaves an
			// empty snapshot that changeRoadLight accepts.
			m_ChangedTable = new Dictionary<Material,float>();

			if( Common.RoadCreator == null ){ return; }
			GameObject	obj = Common.MainRoad;
			if( obj == null ){ return; }

			MeshRenderer[] rs = obj.GetComponentsInChildren<MeshRenderer>();
			foreach( var r in rs )
			{
				if( r == null ){ continue; }

				foreach( var m in r.materials )
				{
					if( m == null ){ continue; }

					if( m.shader.name == TargetShaderName )
					{
						m_ChangedTable[m] = m.GetFloat( TargetValueName );
					}
				}
			}
		}

		public void popRoadLight()
		{
			if( m_ChangedTable == null ){ Logger.error("cannot popLight"); return; }

			if( Common.RoadCreator == null ){ return; }
			GameObject	obj = Common.MainRoad;
			if( obj == null ){ return; }

			MeshRenderer[] rs = obj.GetComponentsInChildren<MeshRenderer>();
			foreach( var r in rs )
			{
				if( r == null ){ continue; }

				foreach( var m in r.materials )
				{
					if( m == null ){ continue; }

					if( m.shader.name == TargetShaderName )
					{
						// Restores the exact values captured at push time. Any fade still running
						// is stopped below, because m_ParamIndex is reset here.
						m.SetFloat( TargetValueName, m_ChangedTable[m] );
					}
				}
			}

			m_ChangedTable = null;
			m_ParamIndex = (-1);
		}
	}
}
