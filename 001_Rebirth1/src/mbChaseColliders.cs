/*
 * Keeps a chain of sphere colliders attached to points on other objects. It finds where that chain
 * crosses a set height above this object, and draws a flat shadow strip under the raised part.
 * Start adds one SphereCollider for each entry that has an object, and may create the shadow mesh.
 * LateUpdate moves each sphere to its offset point and places m_Target and m_Land at the points it
 * finds. It then rebuilds the shadow mesh in two passes over the same walk. OnDisable destroys the
 * mesh, and LateUpdate makes a new one when it is missing.
 */
using UnityEngine;

[System.Serializable]
public class mbChaseColliders:MonoBehaviour {
	/// <summary>
	/// Multiplies each entry's m_Offset before it is turned into a world point, in Start and in
	/// every LateUpdate.
	/// </summary>
	public float m_OffsetScale = 0.033333335f;
	public float m_RadiusScale = 1.0f;
	/// <summary>
	/// Height above this object's y at which LateUpdate looks for the place where the chain
	/// crosses.
	/// </summary>
	public float m_TargetY = 1.0f;
	/// <summary>
	/// Height above this object's y given to m_Land when two neighbouring points are both below the
	/// crossing height.
	/// </summary>
	public float m_TargetY2 = 0.6f;
	public float m_ShadowY = 0.1f;
	/// <summary>
	/// Shadow widening per unit of height above the shadow plane, so a point 5 units up gets a
	/// stamp 1 + 0.02 * 5 = 1.1 times wider.
	/// </summary>
	private float m_ShadowRateY = 0.02f;
	/// <summary>
	/// Scales the center vertex's v coordinate after it is divided by the widening factor.
	/// </summary>
	private float m_ShadowRate = 0.5f;
	/// <summary>
	/// Spacing between shadow stamps, as a fraction of the local radius.
	/// </summary>
	private float m_MoveRate = 0.5f;

	public cChaseObjOfsRadius[]	m_Colliders;
	public GameObject	m_Target;
	public GameObject	m_Land;
	/// <summary>
	/// Nonzero makes LateUpdate scan the entries from last to first when placing m_Target and
	/// m_Land; the shadow pass still walks in array order.
	/// </summary>
	public int	m_Type;
	/// <summary>
	/// Set to the entry index of the crossing, plus 0.5 when the crossing lies between two entries,
	/// or 0 when the first scanned point is already above.
	/// </summary>
	public float	m_TargetIdx;
	/// <summary>
	/// Eight triangles fanned around vertex 4, the center of a 3x3 grid of stamp vertices.
	/// </summary>
	private int[] triXOX = new int[] {
		0, 4, 1,//row0.
		0, 3, 4,
		1, 4, 2,

		2, 4, 5,//row1.
		3, 6, 4,
		4, 6, 7,

		4, 7, 8,//row2.
		4, 8, 5
	};

	/// <summary>
	/// Every rim vertex has v = 0 and the center has v = 0.5 before LateUpdate scales it.
	/// </summary>
	private Vector2[] uvXOX = new Vector2[] {
		new Vector2(0.5f, 0.0f),//row0.
		new Vector2(0.5f, 0.0f),
		new Vector2(0.5f, 0.0f),
		
		new Vector2(0.5f, 0.0f),//row1.
		new Vector2(0.5f, 0.5f),
		new Vector2(0.5f, 0.0f),
		
		new Vector2(0.5f, 0.0f),//row2.
		new Vector2(0.5f, 0.0f),
		new Vector2(0.5f, 0.0f)
	};
	
	private cMakeMap m_MakeMap;
	public GameObject	m_BaseObject;
	public GameObject	m_ShadowObject;
	private Mesh _trailMesh;

	private void Start () {
		GameObject wk = cMakeMap.MapRoot;
		if (wk != null) {
			m_MakeMap = wk.GetComponent<cMakeMap>();
			if (m_MakeMap != null) {
				m_BaseObject = m_MakeMap.GetPlayer();
			}
		}
		if (m_Colliders == null) {
			return;
		}
		if (m_Colliders.Length < 1) {
			return;
		}
		for(int i=0;i<m_Colliders.Length;++i) {
			GameObject wk_go = m_Colliders[i].m_Object;
			// Entries without an object get no sphere, and LateUpdate skips them.
			if (!wk_go) {
				m_Colliders[ i].m_Sphere = null;
				continue;
			}
			// All spheres sit on this GameObject, so each center is the offset point converted
			// into this object's local space.
			m_Colliders[i].m_Sphere = base.gameObject.AddComponent<SphereCollider> ();
			Vector3 wk_pos = wk_go.transform.TransformPoint(m_Colliders[i].m_Offset*m_OffsetScale);
			// m_Target and m_Land start on the first entry's point.
			if (i == 0) {
				if (m_Target) {
					m_Target.transform.position = wk_pos;
				}
				if (m_Land) {
					m_Land.transform.position = wk_pos;
				}
			}
			Vector3 wk2 = base.transform.InverseTransformPoint(wk_pos);
			m_Colliders[i].m_Sphere.center = wk2;
			m_Colliders[i].m_Sphere.radius = m_Colliders[i].m_Radius*m_RadiusScale;
			m_Colliders[i].m_Sphere.enabled = true;
		}
		if (m_ShadowObject) {
			_trailMesh = new Mesh();
			_trailMesh.name = name + "TrailMesh";
			m_ShadowObject.GetComponent<MeshFilter>().mesh = _trailMesh;
		}
	}

	private void LateUpdate() {
		if (m_Colliders == null) {
			return;
		}
		Vector3 p0 = base.transform.position;
		Vector3 wk_prev = Vector3.zero;
		Vector3 wk0 = Vector3.zero;
		Vector3 wk2 = Vector3.zero;
		float target_y0 = p0.y + m_TargetY;
		float dist0 = 10000.0f;
		float dist1 = 10000.0f;
		// Entry idx is stored at idx + 1, with index 0 and index Length + 1 as padding; entries
		// skipped below keep false.
		bool[] isHigh = new bool[m_Colliders.Length+2];
		isHigh[0] = false;
		isHigh[m_Colliders.Length+1] = false;
		int min0 = 10000;
		int max0 = -10000;
		int col_count= 0;
		Vector3 p0h = p0;
		if (m_BaseObject != null) {
			p0h = m_BaseObject.transform.position;
		}
		SphereCollider sp0;
		for(int i=0;i<m_Colliders.Length;++i) {
			int idx = i;
			if (m_Type != 0) {
				idx = m_Colliders.Length -1 - i;
			}
			GameObject wk_go = m_Colliders[idx].m_Object;
			sp0 = m_Colliders[idx].m_Sphere;
			if (sp0 == null) {
				continue;
			}
			Vector3 wk0i = wk_go.transform.TransformPoint(m_Colliders[idx].m_Offset*m_OffsetScale);
			Vector3 wk0l = base.transform.InverseTransformPoint(wk0i);
			sp0.center = wk0l;
			
			// Without m_Target only the sphere centers are updated, so isHigh stays all false and
			// the shadow is hidden.
			if (!m_Target) {
				continue;
			}
			// Only spheres above this object's y stay enabled and count toward the shadow.
			if (wk0i.y > p0.y) {
				col_count++;
				isHigh[idx+1] = true;
				sp0.enabled = true;
				if (min0 > idx) {
					min0 = idx;
				}
				if (max0 < idx) {
					max0 = idx;
				}
			}else{
				isHigh[idx+1] = false;
				sp0.enabled = false;
			}
			// A first point already above the target height becomes m_Target, and setting dist1 to
			// 0 stops later crossings from replacing it.
			if (i == 0) {
				if (wk0i.y > target_y0) {
					dist1 = 0.0f;
					wk0 = wk0i;
					m_TargetIdx = 0.0f;
				}
				wk2 = wk0i;
			}
			else if (wk_prev.y > target_y0 && wk0i.y > target_y0) {
				if (wk_prev.y > wk0i.y) {
					float wk_f = wk0i.y - target_y0;
					if (wk_f<dist0&& dist0>0.0f) {
						dist0 = wk_f;
						wk2 = wk0i;
					}
				}else{
					float wk_f = wk_prev.y - target_y0;
					if (wk_f<dist0&& dist0>0.0f) {
						dist0 = wk_f;
						wk2 = wk_prev;
					}
				}
			}
			else if (wk_prev.y < target_y0 && wk0i.y < target_y0) {
				if (wk_prev.y < wk0i.y) {
					float wk_f = target_y0 - wk0i.y;
					if (wk_f<dist0&& dist0>0.0f) {
						dist0 = wk_f;
						wk2 = new Vector3(wk0i.x,p0.y + m_TargetY2,wk0i.z);
					}
				}else{
					float wk_f = target_y0 - wk_prev.y;
					if (wk_f<dist0&& dist0>0.0f) {
						dist0 = wk_f;
						wk2 = new Vector3(wk_prev.x,p0.y + m_TargetY2,wk_prev.z);
					}
				}
			}else {
				// rate2 is how far from the current point toward the previous one the height is
				// met: previous y 3, current y 1 and target 2 give 0.5, the midpoint. The first
				// crossing sets m_Land, and m_Target takes it only while dist1 is above 0.1.
				float rate2 = (target_y0 - wk0i.y)/(wk_prev.y - wk0i.y);
				Vector3 wk3 = Vector3.Lerp(wk0i,wk_prev,rate2);
				if (dist0>0.0f) {
					wk2 = wk3;
					dist0 = 0.0f;
				}
				if (0.1f < dist1) {
					dist1 = 0.1f;
					wk0 = wk3;
					m_TargetIdx = 0.5f + (float)idx;
				}
			}
			wk_prev = wk0i;
		}
		// If no point was chosen, m_Target goes to the world origin.
		if (m_Target) {
			m_Target.transform.position = wk0;
		}
		if (m_Land) {
			m_Land.transform.position = wk2;
		}
		if (!m_ShadowObject) {
			return;
		}
		MeshRenderer ms = m_ShadowObject.GetComponent<MeshRenderer>();
		if (ms == null) {
			return;
		}
		if (col_count == 0) {
			ms.enabled = false;
			return;
		}
		int xo_vtx_count = 0;
		int xo_polygon_count = 0;
		Vector3 wk_p0,wk_p1;
		float wk_pr;
		float start_radi,next_radi;
		float next_dist = 0.0f;
		float wk_s;
		// This pass only counts stamps so the arrays can be sized, so it must walk exactly like
		// the second pass. A segment runs from entry i to entry i+1 and is drawn only when entry i
		// is high. Segment length 2, radius 1 and m_MoveRate 0.5 give stamps at 0, 0.5, 1 and 1.5,
		// and carry 0 into the next segment.
		for(int i=0;i<m_Colliders.Length-1;++i) {
			if (!isHigh[i+1]) {
				continue;
			}
			wk_p0 = m_Colliders[i].m_Sphere.center;
			wk_p1 = m_Colliders[i+1].m_Sphere.center;
			float pp_dist = Vector3.Distance(wk_p0,wk_p1);
			start_radi = m_Colliders[i].m_Sphere.radius;
			next_radi = m_Colliders[i+1].m_Sphere.radius;
			
			while(next_dist<pp_dist) {
				wk_pr = next_dist/pp_dist;
				wk_s = Mathf.Lerp(start_radi,next_radi,wk_pr);
				// Each stamp adds 9 vertices and 8 triangles, which is 24 indices.
				xo_vtx_count += 3*3;
				xo_polygon_count += 2*4*3;
				next_dist += wk_s*m_MoveRate;
			}
			next_dist -= pp_dist;
		}
		Vector3[]	vertices0 = new Vector3[xo_vtx_count];
		Vector2[]	uv0 = new Vector2[xo_vtx_count];
		Color[]	cl0 = new Color[xo_vtx_count];
		int[] tris0 = new int[xo_polygon_count];
		ms.enabled = true;
		int vtx0 = 0;
		int tri0 = 0;
		float base_y = p0.y + m_ShadowY;
		// Close to 1/√2, so the diagonal vertices lie on the circle of radius wk_c.
		float rate0 = 0.707f;
		next_dist = 0.0f;
		float sh_h;

		for(int i=0;i<m_Colliders.Length-1;++i) {
			if (!isHigh[i+1]) {
				continue;
			}
			wk_p0 = m_Colliders[i].m_Sphere.center;
			wk_p1 = m_Colliders[i+1].m_Sphere.center;
			float pp_dist = Vector3.Distance(wk_p0,wk_p1);
			start_radi = m_Colliders[i].m_Sphere.radius;
			next_radi = m_Colliders[i+1].m_Sphere.radius;
			
			while(next_dist<pp_dist) {
				// Keeps writes inside the arrays sized by the counting pass.
				if (vtx0 >= xo_vtx_count) {
					break;
				}
				wk_pr = next_dist/pp_dist;
				wk2 = Vector3.Lerp(wk_p0,wk_p1,wk_pr);
				wk_s = Mathf.Lerp(start_radi,next_radi,wk_pr);

				// A point 5 above base_y with radius 1 gives sh_h 1.1, so wk_c is 1.1, wk_d is
				// about 0.78, and the center's v is 0.5 / 1.1 * 0.5, about 0.23.
				sh_h = 1.0f + m_ShadowRateY*Mathf.Max(wk2.y - base_y,0.0f);
				float wk_c = wk_s * sh_h;
				float wk_d = wk_c*rate0;
				float rate2 = m_ShadowRate/sh_h;
				vertices0[vtx0+0] = new Vector3(wk2.x-wk_d,base_y,wk2.z+wk_d);
				vertices0[vtx0+1] = new Vector3(wk2.x-wk_c,base_y,wk2.z);
				vertices0[vtx0+2] = new Vector3(wk2.x-wk_d,base_y,wk2.z-wk_d);
				vertices0[vtx0+3] = new Vector3(wk2.x     ,base_y,wk2.z+wk_c);
				vertices0[vtx0+4] = new Vector3(wk2.x     ,base_y,wk2.z);
				vertices0[vtx0+5] = new Vector3(wk2.x     ,base_y,wk2.z-wk_c);
				vertices0[vtx0+6] = new Vector3(wk2.x+wk_d,base_y,wk2.z+wk_d);
				vertices0[vtx0+7] = new Vector3(wk2.x+wk_c,base_y,wk2.z);
				vertices0[vtx0+8] = new Vector3(wk2.x+wk_d,base_y,wk2.z-wk_d);
				for(int k=0;k<2*4*3;++k) {
					tris0[tri0+k] = vtx0+triXOX[k];
				}
				for(int k=0;k<9;++k) {
					cl0[vtx0+k] = Color.white;
					uv0[vtx0+k] = new Vector2(uvXOX[k].x,uvXOX[k].y*rate2);
				}
				vtx0 += 3*3;
				tri0 += 2*4*3;
				next_dist += wk_s*m_MoveRate;
			}
			next_dist -= pp_dist;
		}
		if (_trailMesh == null) {
			_trailMesh = new Mesh();
			_trailMesh.name = name + "TrailMesh";
			m_ShadowObject.GetComponent<MeshFilter>().mesh = _trailMesh;
		}
		// Clearing first stops old triangles from indexing past a shorter new vertex array when it
		// is assigned.
		_trailMesh.Clear();
		_trailMesh.vertices = vertices0;
		_trailMesh.colors = cl0;
		_trailMesh.uv = uv0;
		_trailMesh.triangles = tris0;
	}

	/// <summary>
	/// The trail mesh is created in Start and destroyed here; LateUpdate recreates it after
	/// re-enabling.
	/// </summary>
	private void OnDisable() {
		DestroyTrailObject();
	}

	/// <summary>
	/// Meshes created at runtime are not freed with the GameObject, so Destroy releases this one.
	/// </summary>
	private void DestroyTrailObject() {
		if (_trailMesh != null) {
			_trailMesh.Clear();
			Destroy(_trailMesh);
			_trailMesh = null;
		}
	}
}
