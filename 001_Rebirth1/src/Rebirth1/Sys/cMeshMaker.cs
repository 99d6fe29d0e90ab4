/*
 * Accumulates vertex, UV, colour and index lists for a mesh to be built by cMeshUtil.UpdateMesh.
 * The three per-vertex lists must stay the same length. Rectangle helpers add four entries per
 * call in a shared corner order, and AddRectTriangles indexes that order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rebirth1.Sys {
    public class cMeshMaker {
			private List<Vector3> p_vertices;
			private List<Vector2> p_uv;
			private List<int> p_triangles;
			private List<Color> p_colors;

			public cMeshMaker () {
				p_vertices = new List<Vector3>();
				p_uv = new List<Vector2>();
				p_triangles =  new List<int>();
				p_colors = new List<Color>();
			}
			public List<Vector3> vertices {
				get{return p_vertices;}
				set{p_vertices = value;}
			}
			public List<Vector2> uv {
				get{return p_uv;}
				set{p_uv = value;}
			}
			public List<int> triangles {
				get{return p_triangles;}
				set{p_triangles = value;}
			}
			public List<Color> colors {
				get{return p_colors;}
				set{p_colors = value;}
			}
			public void Clear () {
				p_vertices.Clear();
				p_uv.Clear();
				p_triangles.Clear();
				p_colors.Clear();
			}
			/// <summary>
			/// Adds corners in the order (x0,y0), (x1,y0), (x1,y1), (x0,y1); AddRectUv and
			/// AddRectColors follow the same order.
			/// </summary>
			public void AddRectVertices (float x0, float y0, float x1, float y1, float z) {
				var p = new Vector3();
				p.z = z;
				p.x = x0;
				p.y = y0;
				p_vertices.Add(p);
				p.x = x1;
				p_vertices.Add(p);
				p.y = y1;
				p_vertices.Add(p);
				p.x = x0;
				p_vertices.Add(p);
			}
			public void AddRectUv (float u0, float v0, float u1, float v1) {
				var t = new Vector2();
				t.x = u0;
				t.y = v0;
				p_uv.Add(t);
				t.x = u1;
				p_uv.Add(t);
				t.y = v1;
				p_uv.Add(t);
				t.x = u0;
				p_uv.Add(t);
			}
			/// <summary>
			/// idx is the list index of the rectangle's first vertex. For example, a second
			/// rectangle uses idx = 4, giving triangles 4,5,7 and 7,5,6.
			/// </summary>
			public void AddRectTriangles (int idx) {
				p_triangles.Add(idx + 0);
				p_triangles.Add(idx + 1);
				p_triangles.Add(idx + 3);
				
				p_triangles.Add(idx + 3);
				p_triangles.Add(idx + 1);
				p_triangles.Add(idx + 2);
			}
			public void AddRectColors (Color color) {
				p_colors.Add(color);
				p_colors.Add(color);
				p_colors.Add(color);
				p_colors.Add(color);
			}
			/// <summary>
			/// Adds one entry to each per-vertex list but no indices; AddTriangles supplies those
			/// separately.
			/// </summary>
			public void AddVert(Vector3 p, Vector2 t, Color col)
	    {
	        p_vertices.Add(p);
	        p_uv.Add(t);
	        p_colors.Add(col);
	    }
			public void AddTriangles(int idx0, int idx1, int idx2)
	    {
	        p_triangles.Add(idx0);
	        p_triangles.Add(idx1);
	        p_triangles.Add(idx2);
	   		}
    }
}
