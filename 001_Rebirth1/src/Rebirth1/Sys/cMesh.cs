/*
 * Holds editable copies of a mesh's vertex, UV, triangle and colour arrays. Changes to these
 * arrays reach the mesh only when Update writes them all back through cMeshUtil.UpdateMesh.
 */
using UnityEngine;

namespace Rebirth1.Sys {
    public class cMesh {

	   		private Mesh p_mesh;
			private Vector3[] p_vertices;
			private Vector2[] p_uv;
			private int[] p_triangles;
			private Color[] p_colors;

			public cMesh (Mesh mesh) {
				init(mesh);
			}
			public Mesh mesh {
				get{return p_mesh;}
				// Assigning a mesh re-reads all arrays and discards any unapplied edits.
				set{init(value);}
			}
			public Vector3[] vertices {
				get{return p_vertices;}
				set{p_vertices = value;}
			}
			public Vector2[] uv {
				get{return p_uv;}
				set{p_uv = value;}
			}
			public int[] triangles {
				get{return p_triangles;}
				set{p_triangles = value;}
			}
			public Color[] colors {
				get{return p_colors;}
				set{p_colors = value;}
			}
			private void init (Mesh mesh) {
				p_mesh = mesh;
				p_vertices = mesh.vertices;
				p_uv = mesh.uv;
				p_triangles = mesh.triangles;
				p_colors = mesh.colors;
				// A mesh without colours gets one white colour per vertex, so SetColor and
				// SetAlpha always have an entry per vertex.
				if(p_colors == null || p_colors.Length == 0){
					p_colors = new Color[p_vertices.Length];
					SetColor(Color.white);
				}
			}
			public void SetColor (Color color) {
				for (int i = 0; i < p_colors.Length; i++) {
					p_colors[i] = color;
				}
			}
			public void SetAlpha (float alpha) {
				// The alpha is clamped to 0..1, while RGB is kept.
				alpha = Mathf.Clamp01(alpha);
				for (int i = 0; i < p_colors.Length; i++) {
		            p_colors[i].a = alpha;
		        }
			}
			public void Update () {
				cMeshUtil.UpdateMesh(p_mesh, p_vertices, p_uv, p_triangles , p_colors);
			}
    }
}
