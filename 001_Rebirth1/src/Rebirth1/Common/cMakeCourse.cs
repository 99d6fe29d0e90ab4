/*
 * Builds a chase course from a list of part indices. The constructor loads, for each row of the
 * parts table, a road prefab from the map's parts folder and a background prefab from its mid
 * folder. Make instantiates one road per index, hides helper children, attaches a background, and
 * chains each piece by snapping its joint_start onto the previous piece's joint_end. A background
 * whose name contains x2_BG makes Make chain an extra road copy, and lights in the finished course
 * are dimmed.
 */
namespace Rebirth1.Common {
	public class cMakeCourse {
		/// <summary>
		/// Row count of the parts table; Make clamps every index into 0..m_partsSize-1.
		/// </summary>
		private int	m_partsSize;
		/// <summary>
		/// One loaded road/background pair per parts table row, in the same order as s_partsName.
		/// </summary>
		private cPrefab[]	m_prefab;

		/// <summary>
		/// Map folder prefix; RES_LOCATION appends parts/ or mid/ to it.
		/// </summary>
		private string _RES_LOCATION;

		/// <summary>
		/// When false, Make creates no background for any piece.
		/// </summary>
		public bool		MiddleBackGroundOn = true;
		/// <summary>
		/// Added to each background's local position after it is parented to its road piece.
		/// </summary>
		public UnityEngine.Vector3	MiddleBackGroundOffset = UnityEngine.Vector3.zero;

		public cMakeCourse( Rebirth1.Map.eMap mapID ) { 

			string sMapID = mapID.ToString();
			// The first four characters of the map id text form one folder level and the rest the
			// next, so the id text needs at least four characters.
			_RES_LOCATION = "Assets/ABResources/Chase/MapParts/BG/" + sMapID.Substring(0, 4) + "/" + sMapID.Substring(4) + "/";

			m_partsSize =	s_partsName.Length;
			m_prefab	= new cPrefab[m_partsSize];

			for( int i = 0; i < m_partsSize; ++i ) {

				string[]	names= s_partsName[i];
				cPrefab	p	= new cPrefab();

				m_prefab[i]	= p;
				
				// Column 0 of a row is the road prefab and column 1 its background.
				for( int j = 0, n = names.Length ; j < n ; ++j ) {
					UnityEngine.GameObject	obj	= Rebirth1.Sys.cResources.Load( RES_LOCATION(j) + names[j] + ".prefab" )
													 as UnityEngine.GameObject;
					Rebirth1_Debug.cDebug.Assert( obj != null , "no prefab:" + RES_LOCATION(j) + names[j] );
					
					if( j == 0 ) {
						//	cource
						p.road	= obj;
					} else {
						//	back ground
						p.bg	= obj;
						// A background name containing x2_BG, in any letter case, sets road_num to
						// 2, so Make chains a second copy of the road after this piece.
						if( System.Text.RegularExpressions.Regex.IsMatch(obj.name, "x2_BG", System.Text.RegularExpressions.RegexOptions.IgnoreCase)) {
							p.road_num = 2;
						}
					}
				}
			}
		}

		/// <summary>
		/// Parts table indexed by the values in Make's course array; some rows repeat, so different
		/// indices can load the same prefabs.
		/// </summary>
		private static string[][] s_partsName = new string[][] {
			new string[] {"RoadStraight00",	"Straight00_BG00"},
			new string[] {"RoadStraight00",	"Straight00x2_BG00"},
			new string[] {"RoadStraight01",	"Straight01_BG00"},

			new string[] {"RoadR140L",	"R140L_BG00"},
			new string[] {"RoadR140L",	"R140L_BG00"},
			new string[] {"RoadR140R",	"R140R_BG00"},
			new string[] {"RoadR140R",	"R140R_BG00"},

			new string[] {"RoadJump01",	"Jump_BG00"},
			new string[] {"RoadEnd",	"End_BG00"},
		};



		/// <summary>
		/// Hides a fresh road instance, its root included: Camera and floor children are
		/// deactivated, joint children are left alone, and every other renderer is disabled;
		/// searchStartEnd then turns most of those renderers back on.
		/// </summary>
		private void setupPrefab0( UnityEngine.GameObject p ) {
			UnityEngine.Transform[]	trs	= p.GetComponentsInChildren<UnityEngine.Transform>();
			foreach( UnityEngine.Transform tr in trs ) {
				UnityEngine.GameObject	g	= tr.gameObject;
				if( tr.name.IndexOf( "Camera" ) == 0 ) {
					g.SetActive( false );
				} else if( tr.name.IndexOf( "floor" ) == 0 ) {
					g.SetActive( false );
				} else if( tr.name.IndexOf( "joint" ) == 0 ) {
				} else {
					UnityEngine.Renderer	r = tr.renderer;
					if( r != null ) {
						r.enabled	 = false;
					}
				}
			}
		}

		/// <summary>
		/// コース生成.
		/// </summary>
		/// <returns>コースオブジェクト.</returns>
		/// <param name="course">コース配列.</param>
		public UnityEngine.GameObject Make( int[] course ) {
			// Each entry is clamped into the table, so out-of-range values pick the first or last
			// part; with nine rows, -3 gives 0 and 99 gives 8.
			int	size			= course.Length;

			UnityEngine.GameObject obj	= new UnityEngine.GameObject( "MadeCouse" );
			UnityEngine.GameObject[] objs= new UnityEngine.GameObject[ size ];

			// nextStartTranceform is the joint_start of the piece being placed,
			// currentTranceformEnd is where the next piece attaches, and lastTranceformEnd holds
			// the previous piece's end.
			UnityEngine.Transform	nextStartTranceform
						= null;
			UnityEngine.Transform	currentTranceformEnd
						= null;

			UnityEngine.Transform	lastTranceformEnd
						= null;


			for( int i = 0; i < size; ++i ) {

				int	id		= UnityEngine.Mathf.Clamp(course[i], 0, m_partsSize-1);
				// Saves the previous piece's end before this piece's joints overwrite the shared
				// variables.
				lastTranceformEnd
						= currentTranceformEnd;
				currentTranceformEnd
						= null;
				nextStartTranceform
						= null;



				cPrefab	pre		= m_prefab[id];
				UnityEngine.GameObject	roadSrc	= pre.road;
				Rebirth1_Debug.cDebug.Assert( roadSrc != null , "no prefab.road" );
				// Instances start at the prefab's own pose; the joint snap below moves them.
				UnityEngine.Vector3	roadPos		= roadSrc.transform.position;
				UnityEngine.Quaternion	roadRot		= roadSrc.transform.rotation;
				UnityEngine.GameObject	roadObj;
				{
					//	cource 生成
					roadObj	= UnityEngine.Object.Instantiate( roadSrc, roadPos, roadRot )
																 as UnityEngine.GameObject;
					Rebirth1_Debug.cDebug.Assert( roadObj != null , "instantiate failed.");
				}

				// 見えなくするオブジェクト
				setupPrefab0( roadObj );

				// 名前
				roadObj.name	= string.Format( "road{0:00}", i );
				// 格納
				objs[i]	= roadObj;

				//	パーツの結合用空オブジェクトを探す
				searchStartEnd( roadObj, ref nextStartTranceform, ref currentTranceformEnd );


				//========================================================================
				//	ミドルBGはcource毎に作る
				//========================================================================
				if( MiddleBackGroundOn ) {
					//	BG 生成
					UnityEngine.GameObject	bgSrc	= pre.bg;
					UnityEngine.Vector3	pos		= bgSrc.transform.position;
					UnityEngine.Quaternion	rot		= bgSrc.transform.rotation;
					UnityEngine.GameObject	bgObj	= UnityEngine.Object.Instantiate( bgSrc, pos, rot )
																as UnityEngine.GameObject;
					Rebirth1_Debug.cDebug.Assert( bgObj != null , "instantiate failed.");
				
					// 子供付け
					UnityEngine.Transform	trBG	= bgObj.transform;
					// Parenting before the snap makes the background move together with its road
					// piece.
					trBG.parent		= roadObj.transform;
					// Setting the parent keeps the world pose, so the offset is added in the
					// road's local space.
					trBG.localPosition	+= this.MiddleBackGroundOffset;
				}

				if( i > 0 ) {
					//	前と後ろのパーツの隙間を埋める
					if( lastTranceformEnd != null && nextStartTranceform != null ) {
						// Snap: detach the start joint, hang the road under it, place the joint on
						// the previous end with zero local offset and rotation so the road is
						// carried along, then undo the nesting so the road sits under the course
						// root and the joint under the road again, with the new world pose kept.
						// If either joint is missing, the piece keeps its prefab pose.
						nextStartTranceform.parent	= null;
						roadObj.transform.parent	= nextStartTranceform;
						nextStartTranceform.parent	= lastTranceformEnd;
						nextStartTranceform.localPosition	= UnityEngine.Vector3.zero;
						nextStartTranceform.localRotation	= UnityEngine.Quaternion.identity;
						nextStartTranceform.parent	= null;
						roadObj.transform.parent	= obj.transform;
						nextStartTranceform.parent	= roadObj.transform;
					}
				} else {
					// The first piece has nothing to snap to and stays at its prefab pose under
					// the root.
					roadObj.transform.parent	= obj.transform;
				}

				//	重複パーツを生成
				for( int j = 1; j < pre.road_num; ++j ) {
					// A doubled part (road_num 2) gets one copy, snapped onto the current end; the
					// end then moves to the copy's end, so the next piece follows the copy.
					UnityEngine.GameObject	roadSrcObj	= UnityEngine.Object.Instantiate( roadSrc, roadPos, roadRot )
														as UnityEngine.GameObject;

					setupPrefab0( roadSrcObj );

					UnityEngine.Transform	tr_start	= null;
					UnityEngine.Transform	tr_end		= null;
					searchStartEnd( roadSrcObj, ref tr_start, ref tr_end );

					// Unlike the main pieces, the copy keeps its nesting: it hangs under its start
					// joint, which hangs under the previous end.
					if( currentTranceformEnd != null && tr_start != null ) {
						tr_start.parent	= null;
						roadSrcObj.transform.parent	= tr_start;
						tr_start.parent	= currentTranceformEnd;
						tr_start.localPosition	= UnityEngine.Vector3.zero;
						tr_start.localRotation	= UnityEngine.Quaternion.identity;
	
						// 最後のtransformを切り取って次のパーツ用を確保
						currentTranceformEnd	= tr_end;
					}
				}
			}

			// LightPower
			LightDown( obj );

			return obj;
		}

		/// <summary>
		/// コース見えない用空オブジェクトを探す.
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <param name="start">Start.</param>
		/// <param name="end">End.</param>
		private void searchStartEnd( UnityEngine.GameObject obj,
									ref UnityEngine.Transform	start,
									ref UnityEngine.Transform	end ) {

			// Besides finding the joints, this turns renderers back on for every child except
			// Camera, floor, joint_start and joint_end. If several children share a joint prefix,
			// the last one found is kept, and a ref is left unchanged when none matches.
			UnityEngine.Transform[]	trs	= obj.GetComponentsInChildren<UnityEngine.Transform>();
			foreach( UnityEngine.Transform tr in trs ) {
				if( tr.name.IndexOf( "Camera" ) == 0 ) {
					continue;
				} else if( tr.name.IndexOf( "floor" ) == 0 ) {
					continue;
				} else if( tr.name.IndexOf( "joint_start" ) == 0 ) {
					start	= tr;
				} else if( tr.name.IndexOf( "joint_end" ) == 0 ) {
					end	= tr;
				} else {
					UnityEngine.Renderer	r = tr.renderer;
					if( r != null ) {
						r.enabled	 = true;
					}
				}
			}
		}



		/// <summary>
		/// Switches each material on each renderer under obj from the CURVE_ON shader keyword to
		/// CURVE_OFF.
		/// </summary>
		public static void SetCurveOff( UnityEngine.GameObject obj ) {
			UnityEngine.Renderer[] rens = obj.GetComponentsInChildren<UnityEngine.Renderer>();
			foreach( UnityEngine.Renderer ren in rens ) {
				foreach( UnityEngine.Material m in ren.materials ) {
					m.DisableKeyword( "CURVE_ON" );
					m.EnableKeyword( "CURVE_OFF" );
				}
			}
		}

		/// <summary>
		/// Logs the material name followed by each keyword, separated by colons (e.g. "mat:A:B"),
		/// or "name:0" when it has no keywords.
		/// </summary>
		private static void dump( UnityEngine.Material m ) {
			string[]	keys	= m.shaderKeywords;
			if( keys.Length >= 1 ) {
				string	str		= m.name;
				for( int i = 0; i < keys.Length; ++i ) {
					str	 = str + ":" + keys[i];
				}
				Logger.info( str );
			} else {
				Logger.info( m.name + ":0" );
			}
		}

		/// <summary>
		/// Column 0 (road) loads from parts/, every other column from mid/.
		/// </summary>
		private string RES_LOCATION( int j ) {
			if( j == 0 ) {
				return _RES_LOCATION + "parts/";
			}
			return _RES_LOCATION + "mid/";
		}

		/// <summary>
		/// ライトのパワーを下げる.
		/// </summary>
		/// <param name="obj">Object.</param>
		private void LightDown( UnityEngine.GameObject obj ) {
			// Each light under the course has its range divided by eight and its intensity set to
			// 1.5; for example, range 40 becomes 5.
			UnityEngine.Light[]	ls	= obj.GetComponentsInChildren<UnityEngine.Light>();
			foreach( UnityEngine.Light l in ls ) {
				l.range	/= 8;
				l.intensity	= 1.5f;
			}
		}


		/// <summary>
		/// Loaded prefab pair for one parts row, plus how many road copies Make places for it: 1,
		/// or 2 when the background is doubled.
		/// </summary>
		private class cPrefab {
			//	道のプレファブ
			public UnityEngine.GameObject road	{
				get {
					return m_road;
				}
				set {
					m_road	= value;
				}
			}
			//	背景のプレファブ
			public UnityEngine.GameObject bg	{
				get {
					return m_bg;
				}
				set {
					m_bg	= value;
				}
			}
			//	2重になった背景があるかの判定
			public int	road_num = 1;
			

			//	以降内部使用
			private UnityEngine.GameObject m_road;
			private UnityEngine.GameObject m_bg;
		}
	}
}
