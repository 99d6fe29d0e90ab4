/*
 * Builds the duel road geometry and scrolls it. create uses cMakeCourse with the current map to
 * build a main road from a repeating style pattern and a separate finish section. Both are
 * parented under a new root at one-eighth scale, and the finish section starts inactive. When
 * m_Loop is set, Update moves the main road along z at m_LoopSpeed and wraps it every
 * m_CycleLength units relative to m_Offset. The getters return null until create has run.
 */
using UnityEngine;

namespace Rebirth1.Duel
{
	public class mbDuelRoadCreator : MonoBehaviour 
	{
		/// <summary>
		/// Fixed z position at which the finish section is placed.
		/// </summary>
		const float	FINISH_Z = (-22.7f);

		/// <summary>
		/// Index 0 is the main road and index 1 the finish section; null until create runs.
		/// </summary>
		GameObject[]	m_Objects;

		public float	m_CycleLength = 75f;
		public bool		m_Loop = false;
		public float	m_LoopSpeed = 3.0f;

		public int		m_Number = 0;
		public Vector3	m_Offset;

		[System.Serializable]
		public class cMiddleBackGroundSetting
		{
			public Rebirth1.Map.eMap	Map;
			public bool					Enable;
			public Vector3				Offset;
		}
		public cMiddleBackGroundSetting	m_DefaultMBGSetting;
		public cMiddleBackGroundSetting[]	m_OptionalMBGSettings;

		// Use this for initialization
		void Start () 
		{
		}

		// Update is called once per frame
		void Update () 
		{
			if( m_Loop )
			{
				var obj = getMainRoadObject();
				if( obj != null )
				{
					// Position along the cycle relative to m_Offset. Example: offset z 0, length
					// 75, cz 74.9, speed 3 and deltaTime 0.05 give 75.05, which wraps to 0.05. x
					// and y are reset to the offset every frame.
					float	cz = obj.transform.position.z - m_Offset.z;
					cz += (Time.deltaTime * m_LoopSpeed);
					if( cz >= m_CycleLength )
					{
						cz -= m_CycleLength;
					}

					obj.transform.position = new Vector3( m_Offset.x, m_Offset.y, cz + m_Offset.z );
				}
			}
		}

		public void create()
		{
			int	number = m_Number;
			GameObject	root = new GameObject( "RoadCreated" );

			Rebirth1.Common.cMakeCourse	make_course = new Rebirth1.Common.cMakeCourse( mbDuelMode.Settings.MapID );

			int[] style_array = new int[number];
			for( int i=0; i<style_array.Length; i++ )
			{
				// Style pattern for every six sections is 1,1,1,2,2,0; for example, m_Number 8
				// gives 1,1,1,2,2,0,1,1.
				int	index = i%6;
				switch( index )
				{
				case 0:
				case 1:
				case 2:
					index = 1;
					break;
				case 3:
				case 4:
					index = 2;
					break;
				case 5:
					index = 0;
					break;
				}

				style_array[i] = index;
			}

			// When the duel settings turn the middle background on, the per-map setting is not
			// consulted and the builder's offset is left unchanged.
			if( mbDuelMode.Settings.MiddleBackGroundOn )
			{
				make_course.MiddleBackGroundOn = true;
			}
			else
			{
				cMiddleBackGroundSetting	setting = getMBGSetting( mbDuelMode.Settings.MapID );
				make_course.MiddleBackGroundOn = setting.Enable;
				make_course.MiddleBackGroundOffset = setting.Offset;
			}

			m_Objects = new GameObject[2];

			m_Objects[0] = make_course.Make( style_array );
			m_Objects[0].transform.parent = root.transform;
			m_Objects[0].transform.localScale = Vector3.one * 0.125f;
			m_Objects[0].transform.position = m_Offset;

			Rebirth1.Common.cMakeCourse.SetCurveOff( m_Objects[0] );

			// The finish section always gets the middle background with a zero offset, whatever
			// was chosen for the main road.
			make_course.MiddleBackGroundOn = true;
			make_course.MiddleBackGroundOffset = Vector3.zero;//これは固定
			m_Objects[1] = make_course.Make( new int[]{2,8} );
			m_Objects[1].transform.parent = root.transform;
			m_Objects[1].transform.localScale = Vector3.one * 0.125f;
			m_Objects[1].transform.position = new Vector3( 0.0f,0.0f, FINISH_Z );

			Rebirth1.Common.cMakeCourse.SetCurveOff( m_Objects[1] );
			// Hidden on creation; getFinishRoadObject hands it out for activation elsewhere.
			m_Objects[1].SetActive( false );
		}

		public GameObject getMainRoadObject()
		{
			if( m_Objects == null ){ return null; }
			return m_Objects[0];
		}

		public GameObject getFinishRoadObject()
		{
			if( m_Objects == null ){ return null; }
			return m_Objects[1];
		}


		/// <summary>
		/// Returns the first non-null optional entry whose Map matches, and otherwise the default
		/// entry.
		/// </summary>
		cMiddleBackGroundSetting getMBGSetting( Rebirth1.Map.eMap map_id )
		{
			if( m_OptionalMBGSettings == null ){ return m_DefaultMBGSetting; }

			for( int i=0; i<m_OptionalMBGSettings.Length; i++ )
			{
				if( m_OptionalMBGSettings[i] == null ){continue;}

				if( m_OptionalMBGSettings[i].Map == map_id )
				{
					return m_OptionalMBGSettings[i];
				}
			}

			return m_DefaultMBGSetting;
		}
	}
}
