/*
 * Draws wireframe outlines of the enabled sphere, capsule and box colliders on this GameObject,
 * plus an optional torus, as immediate-mode GL lines after rendering. Start must run first: it
 * finds the map, picks the camera, chooses a colour from the layer unless the shape is a torus,
 * and creates m_Lines. Each frame OnRenderObject clears m_Lines, then DrawLine, DrawSphere,
 * DrawTorus and the box loop add world-space segment pairs to it. Each segment is first passed
 * through LineClip against the near plane and the viewport rectangle, and only segments it returns
 * 0 for are kept. The kept pairs are converted to viewport points and emitted with GL.LINES, using
 * the material built in Awake and tinted with m_Color.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Sys;

/// <summary>
/// 追い掛け鬼ごっこのギミックの判定をGLで表示
/// </summary>
public class mbChaseDispCollider : MonoBehaviour {

	/// <summary>
	/// Nudges clipped endpoints just inside the near plane or a viewport edge, so the recomputed
	/// point does not sit exactly on the boundary and get flagged outside again.
	/// </summary>
	const float SMALL_NUM = 0.0001f;
	const int CIRCLE_DIVISION = 24;
	/// <summary>
	/// DIVISION0 sets how many cross-section rings a torus arc gets, DIVISION1 how many segments
	/// each outline arc gets, and DIVISION2 how many segments each cross-section circle gets.
	/// </summary>
	const int TORUS_DIVISION0 = 8;
	const int TORUS_DIVISION1 = 24;
	const int TORUS_DIVISION2 = 12;

	/// <summary>
	/// 表示タイプ
	/// </summary>
	public enum eShapeType
	{
		/// <summary>
		/// NORMAL draws the colliders in a layer colour, NONE makes OnRenderObject skip drawing,
		/// and TORUS also draws the torus and keeps the inspector colour.
		/// </summary>
		NORMAL,
		NONE,
		TORUS,
	}
	public eShapeType m_Shape;

	/// <summary>
	/// Compared against the viewport depth and viewport x of the object's origin; if either falls
	/// outside, nothing is drawn that frame.
	/// </summary>
	public float m_DispRange = 200f;
	public Color m_Color = new Color(1f, 0f, 0f, 0.3f);
	/// <summary>
	/// The torus values are in local space: r1 is the ring radius, r2 is the tube radius, and the
	/// angles are in degrees.
	/// </summary>
	public Vector3 m_TorusCenter = Vector3.zero;
	public float m_TorusR1 = 3f;
	public float m_TorusR2 = 1f;
	public float m_TorusAng1 = 0f;
	public float m_TorusAng2 = 360f;
	/// <summary>
	/// NoScale1 divides the ring radius by lossyScale and NoScale2 divides the tube radius, so each
	/// can keep its world size whatever the scale.
	/// </summary>
	public bool m_NoScale1 = false;
	public bool m_NoScale2 = true;

	/// <summary>
	/// Holds world-space endpoints in pairs, where entries 2k and 2k+1 form one segment; it is
	/// refilled every frame.
	/// </summary>
	List<Vector3> m_Lines;
	GameObject m_MakeMapObject;
	cMakeMap m_MakeMap;
	Camera m_c1;
	Material m_LineMaterial;

	/// <summary>
	/// 線分題材作成
	/// </summary>
	Material createLineMaterial(Color color)
	{
		// Builds the material from inline ShaderLab with alpha blending and lighting off; the
		// colour argument only seeds _Color, because OnRenderObject overwrites it.
		return new Material("Shader \"Lines/Background\" { Properties { _Color (\"Main Color\", Color) = (" + color.r + "," + color.g + "," + color.b + "," + color.a + ") } SubShader { Pass { ZWrite on Blend SrcAlpha OneMinusSrcAlpha Colormask RGBA Lighting Off Offset 1, 1 Color[_Color] }}}");
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		m_LineMaterial = createLineMaterial(Color.white);
	}

	void Start()
	{
		// Without a map root Start returns before m_MakeMap, m_c1 and m_Lines are set, so the
		// m_MakeMap check in OnRenderObject blocks all drawing.
		m_MakeMapObject = cMakeMap.MapRoot;
		if (m_MakeMapObject == null) {
			return;
		}
		m_MakeMap = m_MakeMapObject.GetComponentInChildren<cMakeMap>();

		if (cChaseCamera.TrueCamera != null) {
			m_c1 = cChaseCamera.TrueCamera.camera;
		} else {
			m_c1 = Camera.main;
		}

		// A torus keeps its inspector m_Color; other shapes get a colour by layer index, and any
		// unlisted layer gets grey.
		if (m_Shape == eShapeType.TORUS) {
		
		} else {
		switch(gameObject.layer) {
		case 10:
			m_Color = new Color(0.5f, 0f, 0f, 0.3f);
			break;
		case 11:
			m_Color = new Color(1f, 0f, 0f, 0.3f);
			break;
		case 12:
			m_Color = new Color(1f, 1f, 0f, 0.3f);
			break;
		case 13:
			m_Color = new Color(1f, 0.5f, 0f, 0.3f);
			break;
		case 14:
			m_Color = new Color(0f, 1f, 0f, 0.3f);
			break;
		case 24:
			m_Color = new Color(0.0f, 0.5f, 0.5f, 0.3f);
			break;
		default:
			m_Color = new Color(0.5f, 0.5f, 0.5f, 0.3f);
			break;
		}
		}

		m_Lines = new List<Vector3>();
	}

	/// <summary>
	/// Viewポートコード計算
	/// </summary>
	int GetCode(Vector3 v)
	{
		// Outcode of a viewport point: bit0 means x<0, bit1 x>1, bit2 y<0 and bit3 y>1, and 0
		// means inside; for example (1.2, -0.1) gives 2|4 = 6.
		int ocode;
		ocode = 0;
		if (v.x < 0)	ocode |= (1<<0);
		if (v.x > 1)	ocode |= (1<<1);
		if (v.y < 0)	ocode |= (1<<2);
		if (v.y > 1)	ocode |= (1<<3);

		return ocode;
	}

	/// <summary>
	/// Intersects segments AB and CD. It returns k1, the fraction along AB, when both parameters
	/// lie in [0,1] within e, and -1 otherwise or when they are parallel. For A(0,0), B(2,0),
	/// C(1,-1), D(1,1): d=4 and k1=k2=0.5.
	/// </summary>
	float CalcLineCross(Vector2 va, Vector2 vb, Vector2 vc, Vector2 vd)
	{
		float e = 0.0000001f;
		float k1 = 0f;
		float k2 = 0f;
		int no_cross = -1;
	
		float d = (vb.x  - va.x)*(vd.y - vc.y) - (vb.y - va.y)*(vd.x - vc.x);
		float dd = Mathf.Abs(d);
		if ( dd > e ) {
			Vector2 v_a2c = vc - va;
			float dx = 1f/d;
			k1 = ((vd.y - vc.y)*v_a2c.x - (vd.x - vc.x)*v_a2c.y)*dx;
			k2 = ((vb.y - va.y)*v_a2c.x - (vb.x - va.x)*v_a2c.y)*dx;
	
			if ( k1 > -e && k1 < 1d+e && k2 > -e && k2 < 1d+e) {
				return k1;
			}
		}
	
		return no_cross;
	}

	/// <summary>
	/// ImageEffectでの線分のクリッピング
	/// </summary>
	int LineClip(ref Vector3 v1, ref Vector3 v2)
	{
		// Returns 1 when the segment is hidden and 0 when it is kept, having moved v1 and v2 in
		// place onto the visible part in world space.
		Camera c1 = m_c1.camera;

		float cnear = m_c1.nearClipPlane;
		Vector3 p1 = c1.WorldToViewportPoint(v1);
		Vector3 p2 = c1.WorldToViewportPoint(v2);

		if (p1.z < cnear && p2.z < cnear) {
			return 1;
		}

		// When only one end is nearer than cnear, that end slides to depth cnear+SMALL_NUM; for
		// example p1.z=-1, p2.z=9 and cnear=0.3 give t≈0.13.
		if (p1.z < cnear) {
			float t = (cnear+SMALL_NUM - p1.z)/(p2.z - p1.z);
			v1 = Vector3.Lerp(v1, v2, t);
			p1 = c1.WorldToViewportPoint(v1);
		} else if (p2.z < cnear) {
			float t = (cnear+SMALL_NUM - p2.z)/(p1.z - p2.z);
			v2 = Vector3.Lerp(v2, v1, t);
			p2 = c1.WorldToViewportPoint(v2);
		}

		int loop = 0;
		int ocode1 = 0, ocode2 = 0;
		float t2 = 0;
		// Rejects when both ends share an outside bit and accepts when both are inside; otherwise
		// it moves one outside end to one edge and tests again.
		while(true) {
			ocode1 = GetCode(p1);
			ocode2 = GetCode(p2);
			if ((ocode1 & ocode2) != 0) {
				return 1;
			} else if (ocode1 == 0 && ocode2 == 0) {
				return 0;
			} else {
				// Swaps so that v1/p1 is always the outside end that gets moved.
				if (ocode1 == 0) {
					ocode1 = ocode2;
					Vector3 v3 = v1; v1 = v2; v2 = v3;
					v3 = p1; p1 = p2; p2 = v3;
				}
				bool out_cullings = false;
				bool xy = false;
				// Edges are tried in the order top, bottom, right, left, one per pass. For top
				// with p1.y=1.5 and p2.y=0.5, t2=0.5001, which lands at y=0.9999.
				if ((ocode1 & (1<<3)) != 0) {
					t2 = 1 - ((1-SMALL_NUM)-p2.y)/(p1.y-p2.y);
					out_cullings = true;
					xy = true;
				} else if ((ocode1 & (1<<2)) != 0) {
					t2 = (0+SMALL_NUM-p1.y)/(p2.y-p1.y);
					out_cullings = true;
					xy = true;
				} else if ((ocode1 & (1<<1)) != 0) {
					t2 = 1 - ((1-SMALL_NUM)-p2.x)/(p1.x-p2.x);
					out_cullings = true;
				} else if ((ocode1 & (1<<0)) != 0) {
					t2 = (0+SMALL_NUM-p1.x)/(p2.x-p1.x);
					out_cullings = true;
				}
			
				if (out_cullings) {
					// The viewport crossing becomes a world ray from the near plane to depth
					// vs.z+1. The world segment is crossed with it in the YZ plane for top/bottom
					// or the XZ plane for left/right. A -1 result is clamped by Lerp to 0, leaving
					// v1 where it was.
					Vector3 vs = Vector3.Lerp(p1, p2, t2);
					Vector3 v11 = c1.ViewportToWorldPoint(new Vector3(vs.x, vs.y, cnear));
					Vector3 v12 = c1.ViewportToWorldPoint(new Vector3(vs.x, vs.y, vs.z+1f));
					float d = 0f;
					if (xy) {
						d = CalcLineCross(new Vector2(v1.y, v1.z), new Vector2(v2.y, v2.z), new Vector2(v12.y, v12.z), new Vector2(v11.y, v11.z));
					} else {
						d = CalcLineCross(new Vector2(v1.x, v1.z), new Vector2(v2.x, v2.z), new Vector2(v12.x, v12.z), new Vector2(v11.x, v11.z));
					}
					v1 = Vector3.Lerp(v1, v2, d);
					p1 = c1.WorldToViewportPoint(v1);
					p2 = c1.WorldToViewportPoint(v2);
				}
			}
			loop++;
			// After 17 passes the loop stops and the segment counts as visible.
			if (loop > 16) {
				break;
			}
		}
		return 0;
	}

	/// <summary>
	/// Converts local endpoints to world space, then clips and stores them.
	/// </summary>
	void DrawLine(Vector3 v1, Vector3 v2)
	{
		Vector3 a = transform.TransformPoint(v1);
		Vector3 b = transform.TransformPoint(v2);
		int r = LineClip(ref a, ref b);
		if (r > 0) {
			return;
		} else if (r == 0) {
			m_Lines.Add(a);
			m_Lines.Add(b);
		}
	}
	/// <summary>
	/// Draws three circles of radius r around v1 in the local XY, YZ and XZ planes, each made of 24
	/// steps of 15°. Each circle starts at angle 0, so the step at 360° closes it.
	/// </summary>
	void DrawSphere(Vector3 v1, float r)
	{
		int division = 15;
		Vector3 a1, a2;

		Vector3 v5 = transform.TransformPoint(v1 + Vector3.right * r);
		Vector3 v6 = transform.TransformPoint(v1 + Vector3.up * r);
		Vector3 v7 = transform.TransformPoint(v1 + Vector3.forward * r);
		for (int i=division ; i<=360 ; i+=division) {
			float f1 = Mathf.Cos(i * Mathf.Deg2Rad)*r;
			float f2 = Mathf.Sin(i * Mathf.Deg2Rad)*r;

			Vector3 v8 = transform.TransformPoint(new Vector3(v1.x + f1, v1.y + f2, v1.z));
			a1 = v5; a2 = v8;
			if (LineClip(ref a1, ref a2) == 0) {
				m_Lines.Add(a1);
				m_Lines.Add(a2);
			}
			v5 = v8;

			Vector3 v9 = transform.TransformPoint(new Vector3(v1.x, v1.y + f1, v1.z + f2));
			a1 = v6; a2 = v9;
			if (LineClip(ref a1, ref a2) == 0) {
				m_Lines.Add(a1);
				m_Lines.Add(a2);
			}
			v6 = v9;

			Vector3 vA = transform.TransformPoint(new Vector3(v1.x + f2, v1.y, v1.z + f1));
			a1 = v7; a2 = vA;
			if (LineClip(ref a1, ref a2) == 0) {
				m_Lines.Add(a1);
				m_Lines.Add(a2);
			}
			v7 = vA;
		}

	}

	void DrawTorus(Vector3 v1, float r1, float r2, bool NoScale1, bool NoScale2, float startAngle, float endAngle)
	{
		// Step along the arc; 0 to 360 gives 15° and 0 to 90 gives 3.75°.
		float division = (endAngle-startAngle)/TORUS_DIVISION1;
		Vector3 a1, a2;

		Vector3 ofsp1 = Vector3.zero;
		Vector3 ofsp2 = Vector3.zero;

		float fangle = Mathf.Cos(startAngle * Mathf.Deg2Rad);
		float fangle2 = Mathf.Sin(startAngle * Mathf.Deg2Rad);

		// The reciprocal scale cancels the transform's scale: with scale 2, a radius of 3 becomes
		// 1.5 locally and 3 again in the world.
		Vector3 scale = transform.lossyScale;
		Vector3 invScale = Vector3.one;
		Vector3 invcScale = Vector3.one;
		if (NoScale1) {
			invScale = new Vector3(1f/scale.x, 1f/scale.y, 1f/scale.z);
		}
		if (NoScale2) {
			invcScale = new Vector3(1f/scale.x, 1f/scale.y, 1f/scale.z);
		}
		Vector3 o2 = new Vector3(invScale.x * r1 * fangle, 0f, invScale.z * r1 * fangle2);

		// The first loop draws four outline arcs in the local XZ plane: the inner edge at r1-r2,
		// the outer edge at r1+r2, and two more at ±r2 in y. The 0.01 tolerance keeps float drift
		// from dropping the last step.
		for (float i=startAngle+division ; i<=endAngle+0.01f ; i+=division) {
			float fangle0 = Mathf.Cos(i * Mathf.Deg2Rad);
			float fangle1 = Mathf.Sin(i * Mathf.Deg2Rad);

			Vector3 o1 = new Vector3(invScale.x * r1 * fangle0, 0f, invScale.z * r1 * fangle1);

// 横線
			ofsp1 = transform.TransformPoint(new Vector3(v1.x+o2.x - r2 * invcScale.x * fangle,
														 v1.y,
														 v1.z+o2.z - r2 * invcScale.z * fangle2));
			ofsp2 = transform.TransformPoint(new Vector3(v1.x+o1.x - r2 * invcScale.x * fangle0, 
														 v1.y,
														 v1.z+o1.z - r2 * invcScale.z * fangle1));
			a1 = ofsp1; a2 = ofsp2;
			if (LineClip(ref a1, ref a2) == 0) {
				m_Lines.Add(a1);
				m_Lines.Add(a2);
			}

			ofsp1 = transform.TransformPoint(new Vector3(v1.x+o2.x + r2 * invcScale.x * fangle, 
														 v1.y, 
														 v1.z+o2.z + r2 * invcScale.z * fangle2));
			ofsp2 = transform.TransformPoint(new Vector3(v1.x+o1.x + r2 * invcScale.x * fangle0, 
														 v1.y, 
														 v1.z+o1.z + r2 * invcScale.z * fangle1));
			a1 = ofsp1; a2 = ofsp2;
			if (LineClip(ref a1, ref a2) == 0) {
				m_Lines.Add(a1);
				m_Lines.Add(a2);
			}

// 縦線
			ofsp1 = transform.TransformPoint(new Vector3(v1.x+o2.x, 
														 v1.y + r2*invcScale.y,
														 v1.z+o2.z));
			ofsp2 = transform.TransformPoint(new Vector3(v1.x+o1.x, 
														 v1.y + r2*invcScale.y,
														 v1.z+o1.z));
			a1 = ofsp1; a2 = ofsp2;
			if (LineClip(ref a1, ref a2) == 0) {
				m_Lines.Add(a1);
				m_Lines.Add(a2);
			}
			ofsp1 = transform.TransformPoint(new Vector3(v1.x+o2.x, 
														 v1.y - r2*invcScale.y,
														 v1.z+o2.z));
			ofsp2 = transform.TransformPoint(new Vector3(v1.x+o1.x, 
														 v1.y - r2*invcScale.y,
														 v1.z+o1.z));
			a1 = ofsp1; a2 = ofsp2;
			if (LineClip(ref a1, ref a2) == 0) {
				m_Lines.Add(a1);
				m_Lines.Add(a2);
			}
			
			fangle = fangle0;
			fangle2 = fangle1;
			o2 = o1;
		}

		// 輪切り
		division = (endAngle-startAngle)/TORUS_DIVISION0;
		float division2 = 360f/TORUS_DIVISION2;
		// For a full circle the loop stops before 360 so the 0° slice is not repeated, giving 8
		// slices at 45° steps; 0 to 180 gives 9 slices at 22.5° steps.
		float endLimit = (endAngle - startAngle == 360f) ? 360f : endAngle + 0.01f;
		for (float angle=startAngle ; angle<endLimit ; angle+=division) {
			fangle = Mathf.Cos(angle * Mathf.Deg2Rad);
			fangle2 = Mathf.Sin(angle * Mathf.Deg2Rad);
			
			Vector3 o3 = new Vector3(invScale.x * r1 * fangle, 0f, invScale.z * r1 * fangle2);

			// sa1 and sa2 are the cosine and sine of the previous tube angle, starting at angle 0.
			// The tube angle's cosine scales the radial XZ direction and its sine sets y.
			float sa1 = 1f;
			float sa2 = 0f;
			for (float i=division2 ; i<=360.001f ; i+=division2) {
				float fangle4 = Mathf.Cos(i * Mathf.Deg2Rad);
				float fangle3 = Mathf.Sin(i * Mathf.Deg2Rad);

				Vector3 ofsp3 = transform.TransformPoint(new Vector3(v1.x+o3.x + r2 * sa1 * fangle * invcScale.x, 
															  v1.y + r2 * sa2 * invcScale.y, 
															  v1.z+o3.z + r2 * sa1 * fangle2 * invcScale.z));
				Vector3 ofsp4 = transform.TransformPoint(new Vector3(v1.x+o3.x + r2 * fangle4 * fangle * invcScale.x, 
															  v1.y + r2 * fangle3 * invcScale.y, 
															  v1.z+o3.z + r2 * fangle4 * fangle2 * invcScale.z));
				a1 = ofsp3; a2 = ofsp4;
				if (LineClip(ref a1, ref a2) == 0) {
					m_Lines.Add(a1);
					m_Lines.Add(a2);
				}
			
				sa1 = fangle4;
				sa2 = fangle3;
			}
		}
	}

	/// <summary>
	/// カリング
	/// </summary>
	void OnRenderObject()
	{
		// Guards run in this order: no map, map update count 0 to 2, no camera, then the origin
		// out of range or shape NONE.
		if (m_MakeMap == null) {
			return;
		} 
		int update_count = m_MakeMap.updateCount;
		if (update_count >= 0 && update_count <= 2) {
			return;
		}

		if (m_c1 == null) {
			return;
		}

		// A disabled chase camera is replaced by Camera.main for all later frames.
		if (!m_c1.enabled) {
			m_c1 = Camera.main;
		}

		Vector3 v0 = m_c1.WorldToViewportPoint(transform.position);
		if (v0.z < 0 || v0.z > m_DispRange || v0.x > m_DispRange || v0.x < -m_DispRange) {
			return;
		}

		if (m_Shape == eShapeType.NONE) {
			return;
		}

		m_Lines.Clear();
		GL.PushMatrix();
		// LoadOrtho maps 0 to 1 onto the screen, so viewport x and y are used directly as
		// vertices, with z set to the near clip distance.
		GL.LoadOrtho();
		m_LineMaterial.color = m_Color;
		m_LineMaterial.SetPass(0);

		float cnear = m_c1.nearClipPlane;

		SphereCollider[] sc = GetComponents<SphereCollider>();
		Gizmos.color = Color.red;
		Transform t0 = transform;
		Transform tc = m_c1.transform;
		foreach(SphereCollider s in sc) {
			if (!s.enabled) {
				continue;
			}
			DrawSphere(s.center, s.radius);
		}

// 0:x=1 1:y=1 2:Z=1

		CapsuleCollider[] cc = GetComponents<CapsuleCollider>();
		foreach(CapsuleCollider c in cc) {
			if (!c.enabled) {
				continue;
			}
			// Half the straight part between the two hemisphere centres; for height 4 and radius 1
			// the centres sit 1 unit either side of center.
			float lh = c.height * 0.5f - c.radius;
	
			Vector3 v1 = Vector3.right;
			Vector3 v2 = Vector3.up;
			Vector3 vd= Vector3.forward;
			// Picks the axis vd and two perpendicular offsets v1 and v2 for the four side lines: x
			// gives back/up, y gives right/back and z gives right/up.
			switch(c.direction) {
			case 0:		// x
				vd = Vector3.right;
				v1 = Vector3.back;
				break;

			case 1:		// y
				vd = Vector3.up;
				v2 = Vector3.back;
				break;

			default:	// z
				break;
			}
			int division = (int)(c.height/c.radius);
			if (division < 1) 	division = 1;

			Vector3 vs = c.center - vd * lh;
			Vector3 ve = c.center + vd * lh;
	
			DrawLine(vs + v1 * c.radius, ve + v1 * c.radius);
			DrawLine(vs - v1 * c.radius, ve - v1 * c.radius);

			DrawLine(vs + v2 * c.radius, ve + v2 * c.radius);
			DrawLine(vs - v2 * c.radius, ve - v2 * c.radius);

			// Both end caps are drawn as full spheres at the hemisphere centres.
			DrawSphere(vs, c.radius);
			DrawSphere(ve, c.radius);
		}

		// Twelve box edges as corner pairs; bit0 of a corner index means +x, bit1 +y and bit2 +z,
		// so each row joins corners differing in one bit.
		int[] dirtbl = 
		{
			0,1,	2,3,	4,5,	6,7,
			0,2,	1,3,	4,6,	5,7,
			0,4,	1,5,	2,6,	3,7
		};

		BoxCollider[] box = GetComponents<BoxCollider>();
		if (box != null && box.Length > 0) {
			Vector3[] vs = new Vector3[8];
			foreach(BoxCollider box1 in box) {
				if (!box1.enabled) {
					continue;
				}
	
				for (int i=0 ; i<8 ; i++) {
					// For example corner 5 (bits 0 and 2) is center + (x/2, -y/2, z/2) before
					// transforming.
					vs[i] = t0.TransformPoint(new Vector3(box1.center.x + (((i&1)==0) ? -box1.size.x : box1.size.x)*0.5f, 
															 box1.center.y + (((i&2)==0) ? -box1.size.y : box1.size.y)*0.5f, 
															 box1.center.z + (((i&4)==0) ? -box1.size.z : box1.size.z)*0.5f));
				}

				for (int i=0 ; i<12*2 ; i+=2) {
					Vector3 v1 = vs[dirtbl[i+0]];
					Vector3 v2 = vs[dirtbl[i+1]];
					if (LineClip(ref v1, ref v2) == 0) {
						m_Lines.Add(v1);
						m_Lines.Add(v2);
					}
				}
			}
			vs = null;
		}

		if (m_Shape == eShapeType.TORUS) {
			DrawTorus(m_TorusCenter, m_TorusR1, m_TorusR2, m_NoScale1, m_NoScale2, m_TorusAng1, m_TorusAng2);
		}

		if (m_Lines.Count >= 2) {
			GL.Begin(GL.LINES);
			// Sends each stored pair as one line, and the Count-1 bound keeps i0+1 in range.
			for (int i0=0 ; i0<m_Lines.Count-1 ; i0+=2) {
				Vector3 v2 = m_c1.WorldToViewportPoint(m_Lines[i0+0]);
				GL.Vertex3(v2.x, v2.y, cnear);
				v2 = m_c1.WorldToViewportPoint(m_Lines[i0+1]);
				GL.Vertex3(v2.x, v2.y, cnear);
			}
			GL.End();
		}
		GL.PopMatrix();
	}
}
