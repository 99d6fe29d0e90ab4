/*
 * Plays a timed demo sequence under this object. Start instantiates character and particle prefabs
 * as children, resolves named objects for visibility switching and reparenting, and hides the
 * particles. Update advances a lap clock in 60ths of a second and applies each m_Disp entry, in
 * array order, once its Time is reached. Private methods ParticlePlay, SePlay, SeRandomCount and
 * SeRandomPlay activate particles, mark the end and play sound effects by index. Prepare runs the
 * same setup on demand; m_InitDone makes instantiation happen once, while the clocks reset on
 * every call.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// デモ用アニメーション再生
/// </summary>
public class cDemoAnim : MonoBehaviour
{
	public bool		OldStyle;
	/// <summary>
	/// Index of the next m_Disp entry not yet applied; VisibilityCheck only moves it forward.
	/// </summary>
	private int		m_DispIdx;
	public bool		m_IsEnd;
	public float	m_FrameTime;
	public float	m_StartDamage;
	/// <summary>
	/// While true, Update returns at once, so the clock, the visibility switches and the one-time
	/// attach pass all wait.
	/// </summary>
	public bool		m_Sleep;
	public bool		m_UseAudioClip;
	private cChaseAudioClip	m_AudioClip;
	/// <summary>
	/// Elapsed time in 60ths of a second since Start, so one second of play adds 60.
	/// </summary>
	private float	m_LapTime;
	/// <summary>
	/// Set at the end of Start; later Start or Prepare calls reset the clocks but skip
	/// instantiation.
	/// </summary>
	private bool	m_InitDone;
	/// <summary>
	/// Set after the first non-sleeping Update retries the unresolved display and attach lookups;
	/// they are not retried again.
	/// </summary>
	private bool	m_AttachDone;
	/// <summary>
	/// Number of consecutive entries SeRandomPlay picks from, set by SeRandomCount.
	/// </summary>
	private int		m_SeCount;

	public GameObject[]				m_Characters	= new GameObject[0];
	public cObject[]				m_Particle		= new cObject[0];
	public Rebirth1.Sys.eSeId[]		m_Se			= new Rebirth1.Sys.eSeId[0];
	public cAttach[]				m_Attach		= new cAttach[0];
	public cDisp[]					m_Disp			= new cDisp[0];

	/// <summary>
	/// One entry per m_Characters index, null where the prefab slot is empty, so indices stay
	/// aligned.
	/// </summary>
	private ArrayList	m_ObjA			= new ArrayList();
	/// <summary>
	/// One entry per m_Particle index, null for empty slots, so a ParticleId value is an index into
	/// it.
	/// </summary>
	private ArrayList	m_ObjB			= new ArrayList();
	/// <summary>
	/// Attach children and parents resolved per m_Attach index, null where no match was found.
	/// </summary>
	private ArrayList	m_ObjAttach1	= new ArrayList();
	private ArrayList	m_ObjAttach2	= new ArrayList();
	/// <summary>
	/// One entry per m_Disp index, holding a GameObject, a Transform, or null.
	/// </summary>
	private ArrayList	m_ObjDisp		= new ArrayList();

	/// <summary>
	/// Values index m_ObjB; ALL_END is not a particle and sets m_IsEnd instead.
	/// </summary>
	private enum ParticleId : int {
		PTCL00_PLAY = 0,
		PTCL01_PLAY = 1,
		PTCL02_PLAY = 2,
		PTCL03_PLAY = 3,
		PTCL04_PLAY = 4,
		PTCL05_PLAY = 5,
		PTCL06_PLAY = 6,
		PTCL07_PLAY = 7,
		PTCL08_PLAY = 8,
		PTCL09_PLAY = 9,
		PTCL10_PLAY = 10,
		PTCL11_PLAY = 11,
		PTCL12_PLAY = 12,
		PTCL13_PLAY = 13,
		PTCL14_PLAY = 14,
		PTCL15_PLAY = 15,
		ALL_END = 16,
	}

	/// <summary>
	/// Values index m_Se, or the clip array when audio clips are used.
	/// </summary>
	private enum SeId : int {
		SE00_PLAY = 0,
		SE01_PLAY = 1,
		SE02_PLAY = 2,
		SE03_PLAY = 3,
		SE04_PLAY = 4,
		SE05_PLAY = 5,
		SE06_PLAY = 6,
		SE07_PLAY = 7,
		SE08_PLAY = 8,
		SE09_PLAY = 9,
		SE10_PLAY = 10,
		SE11_PLAY = 11,
		SE12_PLAY = 12,
		SE13_PLAY = 13,
		SE14_PLAY = 14,
		SE15_PLAY = 15,
		SE16_PLAY = 16,
		SE17_PLAY = 17,
		SE18_PLAY = 18,
		SE19_PLAY = 19,
		SE20_PLAY = 20,
		SE21_PLAY = 21,
		SE22_PLAY = 22,
		SE23_PLAY = 23,
		SE24_PLAY = 24,
		SE25_PLAY = 25,
		SE26_PLAY = 26,
		SE27_PLAY = 27,
		SE28_PLAY = 28,
		SE29_PLAY = 29,
		SE30_PLAY = 30,
		SE31_PLAY = 31,
		SE32_PLAY = 32,
		SE33_PLAY = 33,
		SE34_PLAY = 34,
		SE35_PLAY = 35,
		SE36_PLAY = 36,
		SE37_PLAY = 37,
		SE38_PLAY = 38,
		SE39_PLAY = 39,
		SE40_PLAY = 40,
		SE41_PLAY = 41,
		SE42_PLAY = 42,
		SE43_PLAY = 43,
		SE44_PLAY = 44,
		SE45_PLAY = 45,
		SE46_PLAY = 46,
		SE47_PLAY = 47,
		SE48_PLAY = 48,
		SE49_PLAY = 49,
	}

	/// <summary>
	/// 表示切替
	/// </summary>
	private void VisibilityCheck() {
		// Entries must be sorted by ascending Time: the loop stops at the first entry still in the
		// future, and m_DispIdx moves past each applied entry so it is never applied twice.
		for ( int dispIdx = m_DispIdx; dispIdx < m_Disp.Length; dispIdx++ ) {
			float time = m_Disp[dispIdx].Time;
			if ( time <= m_LapTime ) {
				// Each switch entry applies only to the display object named by that entry.
				int objIdx = dispIdx;
				if ( objIdx < m_ObjDisp.Count ) {
					GameObject obj = m_ObjDisp[objIdx] as GameObject;
					if ( obj != null ) {
						obj.SetActive( m_Disp[dispIdx].DispOn );
					} else {
						// A Transform entry came from a name match inside an instantiated
						// hierarchy; its renderers are toggled instead of deactivating the object,
						// so its scripts and children stay active.
						Transform trans = m_ObjDisp[objIdx] as Transform;
						if ( trans ) {
							Transform[] children = trans.GetComponentsInChildren<Transform>();
							foreach ( Transform child in children ) {
								Renderer[] renderers = child.GetComponentsInChildren<Renderer>();
								foreach ( Renderer rend in renderers ) {
									rend.enabled = m_Disp[dispIdx].DispOn;
								}
							}
						}
					}
				}
				m_DispIdx++;
			} else {
				break;
			}
		}
	}

	/// <summary>
	/// Returns the first Transform under any object in the list whose name equals name or name plus
	/// "(Clone)", the suffix Instantiate adds; the search includes each root itself and skips null
	/// slots.
	/// </summary>
	private Transform FindTransform1( ArrayList ObjArray, string name ) {
		for ( int idx = 0; idx < ObjArray.Count; idx++ ) {
			GameObject obj = ObjArray[idx] as GameObject;
			if ( obj == null ) {
				continue;
			}
			Transform[] children = obj.GetComponentsInChildren<Transform>();
			foreach ( Transform child in children ) {
				if ( child.name == name ) {
					return child;
				}
				if ( child.name == name + "(Clone)" ) {
					return child;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Characters are searched before particles, so a name present in both resolves to the
	/// character.
	/// </summary>
	private Transform FindTransform( string name ) {
		Transform trans = FindTransform1( m_ObjA, name );
		if ( trans == null ) {
			trans = FindTransform1( m_ObjB, name );
		}
		return trans;
	}

	private void SetAnimationSpeed( GameObject obj, float val ) {
		if ( obj != null ) {
			Logger.info( "SET ANIMATION SPEED: " + obj.name + " " + val.ToString() );
			Animation[] anims = obj.GetComponentsInChildren<Animation>();
			Logger.info( "ANIM NUM: " + anims.Length.ToString() );
			foreach ( Animation anim in anims ) {
				Logger.info( "ANIM: " + anim.gameObject.name );
				foreach ( AnimationState state in anim.animation ) {
					state.speed = val;
				}
			}
			Transform[] children = obj.GetComponentsInChildren<Transform>();
			foreach ( Transform child in children ) {
				Logger.info( "TRANS: " + child.gameObject.name );
			}
		}
	}

	/// <summary>
	/// Keeps instantiated particle animations from starting on their own; they run when
	/// ParticlePlay calls SetPlay.
	/// </summary>
	private void SetPlayAutomatically( GameObject obj, bool val ) {
		if ( obj != null ) {
			Animation[] anims = obj.GetComponentsInChildren<Animation>();
			foreach ( Animation anim in anims ) {
				anim.playAutomatically = false;
			}
		}
	}

	private void SetPlay( GameObject obj ) {
		if ( obj != null ) {
			Animation[] anims = obj.GetComponentsInChildren<Animation>();
			foreach ( Animation anim in anims ) {
				anim.Play();
			}
		}
	}

	/// <summary>
	/// Clocks and flags reset on every call, before the m_InitDone guard, so Prepare can restart
	/// the sequence without instantiating again.
	/// </summary>
	private void Start() {
		m_AudioClip = GetComponent<cChaseAudioClip>();
		m_IsEnd = false;
		m_Sleep = false;
		m_FrameTime = 0f;
		m_LapTime = 0f;
		m_DispIdx = 0;
		if ( m_InitDone ) {
			return;
		}
		for ( int idx = 0; idx < m_Characters.Length; idx++ ) {
			if ( m_Characters[idx] ) {
				// Instantiated at this object's pose, then parented and given the prefab's own
				// local pose.
				GameObject obj = Instantiate( m_Characters[idx], transform.position, transform.rotation ) as GameObject;
				obj.transform.parent = transform;
				obj.transform.localPosition = m_Characters[idx].transform.localPosition;
				obj.transform.localEulerAngles = m_Characters[idx].transform.localEulerAngles;
				m_ObjA.Add( obj );
			} else {
				m_ObjA.Add( null );
			}
		}
		for ( int idx = 0; idx < m_Particle.Length; idx++ ) {
			if ( m_Particle[idx].Object ) {
				GameObject obj = Instantiate( m_Particle[idx].Object, transform.position, transform.rotation ) as GameObject;
				obj.transform.parent = transform;
				obj.transform.localPosition = m_Particle[idx].Position;
				obj.transform.localEulerAngles = m_Particle[idx].Rotation;
				SetPlayAutomatically( obj, false );
				m_ObjB.Add( obj );
			} else {
				m_ObjB.Add( null );
			}
		}
		// Each m_Disp entry adds exactly one m_ObjDisp entry: a character root, else a particle
		// root, else a Transform found by name inside either, else null for Update to retry.
		for ( int dispIdx = 0; dispIdx < m_Disp.Length; dispIdx++ ) {
			bool found = false;
			for ( int idx = 0; idx < m_ObjA.Count; idx++ ) {
				GameObject obj = m_ObjA[idx] as GameObject;
				if ( obj != null ) {
					if ( obj.name == m_Disp[dispIdx].Name || obj.name == m_Disp[dispIdx].Name + "(Clone)" ) {
						m_ObjDisp.Add( obj );
						found = true;
						break;
					}
				}
			}
			if ( found ) {
				continue;
			}
			for ( int idx = 0; idx < m_ObjB.Count; idx++ ) {
				GameObject obj = m_ObjB[idx] as GameObject;
				if ( obj != null ) {
					if ( obj.name == m_Disp[dispIdx].Name || obj.name == m_Disp[dispIdx].Name + "(Clone)" ) {
						m_ObjDisp.Add( obj );
						found = true;
						break;
					}
				}
			}
			if ( found ) {
				continue;
			}
			m_ObjDisp.Add( FindTransform( m_Disp[dispIdx].Name ) );
		}
		for ( int idx = 0; idx < m_Attach.Length; idx++ ) {
			Transform child = FindTransform( m_Attach[idx].Name );
			m_ObjAttach1.Add( child );
			Transform parent = FindTransform( m_Attach[idx].ParentName );
			m_ObjAttach2.Add( parent );
			// With no parent found, the child is detached to the scene root, so Position and
			// Rotation act as world values.
			if ( parent == null ) {
				if ( child == null ) {
					continue;
				}
				child.parent = null;
				child.localPosition = m_Attach[idx].Position;
				child.localEulerAngles = m_Attach[idx].Rotation;
			} else if ( child ) {
				child.parent = parent.transform;
				child.localPosition = m_Attach[idx].Position;
				child.localEulerAngles = m_Attach[idx].Rotation;
			}
		}
		// Particles are hidden only after the attach lookups, since GetComponentsInChildren skips
		// inactive objects and would no longer find their children.
		for ( int idx = 0; idx < m_Particle.Length; idx++ ) {
			GameObject obj = m_ObjB[idx] as GameObject;
			if ( obj ) {
				obj.SetActive( false );
			}
		}
		// Applies entries with Time at or below zero at once, so the first rendered frame already
		// has the right visibility.
		VisibilityCheck();
		m_InitDone = true;
	}

	public void Prepare() {
		Start();
	}

	/// <summary>
	/// Does nothing while sleeping; the first active call retries lookups that failed in Start,
	/// then every call advances the clock.
	/// </summary>
	private void Update() {
		if ( m_Sleep ) {
			return;
		}
		if ( !m_AttachDone ) {
			for ( int idx = 0; idx < m_Disp.Length; idx++ ) {
				GameObject obj = m_ObjDisp[idx] as GameObject;
				if ( obj == null ) {
					// GameObject.Find returns only active objects matched by exact name, without
					// the "(Clone)" fallback.
					GameObject found = GameObject.Find( m_Disp[idx].Name );
					if ( found && m_ObjDisp[idx] == null ) {
						// Found objects are stored at idx, replacing the null entry, so
						// VisibilityCheck toggles them with their own entry.
						m_ObjDisp[idx] = found;
					}
				}
			}
			for ( int idx = 0; idx < m_Attach.Length; idx++ ) {
				Transform child = m_ObjAttach1[idx] as Transform;
				Transform parent = m_ObjAttach2[idx] as Transform;
				// For an entry missing its child, only the child is looked up again; the parent is
				// retried only when the child is already known, and the reparent happens once both
				// exist.
				if ( child == null ) {
					child = FindTransform( m_Attach[idx].Name );
					m_ObjAttach1[idx] = child;
				} else if ( parent == null ) {
					parent = FindTransform( m_Attach[idx].ParentName );
					m_ObjAttach2[idx] = parent;
				} else {
					continue;
				}
				if ( child && parent ) {
					child.parent = parent;
					child.localPosition = m_Attach[idx].Position;
					child.localEulerAngles = m_Attach[idx].Rotation;
				}
			}
			m_AttachDone = true;
		}
		m_LapTime += Time.deltaTime * 60f;
		// Truncates to tenths, e.g. m_LapTime 12.37 gives (int)123.7 = 123, so m_FrameTime is
		// 12.3.
		m_FrameTime = 0.1f * (int)( m_LapTime * 10f );
		VisibilityCheck();
	}

	private void ParticlePlay( ParticleId id ) {
		if ( id == ParticleId.ALL_END ) {
			m_IsEnd = true;
			return;
		}
		// Indices beyond m_ObjB are ignored, and an empty slot is skipped.
		int idx = (int)id;
		if ( idx < m_ObjB.Count ) {
			GameObject obj = m_ObjB[idx] as GameObject;
			if ( obj ) {
				obj.SetActive( true );
				SetPlay( obj );
			}
		}
	}

	private void SePlay( SeId id ) {
		// The bound is m_Se's length even when the clip array supplies the sound.
		if ( m_Se.Length <= (int)id ) {
			Logger.info( "SePlay out of range " + id.ToString() );
			return;
		}
		if ( m_UseAudioClip && m_AudioClip != null ) {
			// cChaseSe is used whenever its m_MakeMap is set; otherwise Rebirth1.Sys.cSe plays the
			// sound.
			if ( cChaseSe.m_MakeMap != null ) {
				cChaseSe.PlayAtObj( gameObject, m_AudioClip.m_AudioClip[(int)id], false, false );
			} else {
				Rebirth1.Sys.cSe.PlayAtObj( gameObject, m_AudioClip.m_AudioClip[(int)id], false, 1f );
			}
		} else if ( cChaseSe.m_MakeMap != null ) {
			cChaseSe.PlayAtObj( gameObject, m_Se[(int)id], false );
		} else {
			Rebirth1.Sys.cSe.PlayAtObj( gameObject, m_Se[(int)id], false, 1f );
		}
	}

	private void SeRandomCount( int count ) {
		m_SeCount = count;
	}

	private void SeRandomPlay( SeId idx ) {
		int start = (int)idx;
		// Picks one of m_SeCount consecutive entries starting at idx: with idx 10 and count 3,
		// Random.value in [0,1] gives 10 plus up to 2.99, truncated to 10, 11 or 12; a count of 1
		// always gives idx.
		int seIdx = (int)( start + Random.value * ( m_SeCount - 0.01f ) );
		if ( m_UseAudioClip && m_AudioClip != null ) {
			if ( cChaseSe.m_MakeMap != null ) {
				cChaseSe.PlayAtObj( gameObject, m_AudioClip.m_AudioClip[seIdx], false, false );
			} else {
				Rebirth1.Sys.cSe.PlayAtObj( gameObject, m_AudioClip.m_AudioClip[seIdx], false, 1f );
			}
		} else if ( cChaseSe.m_MakeMap != null ) {
			cChaseSe.PlayAtObj( gameObject, m_Se[seIdx], false );
		} else {
			Rebirth1.Sys.cSe.PlayAtObj( gameObject, m_Se[seIdx], false, 1f );
		}
	}
}
