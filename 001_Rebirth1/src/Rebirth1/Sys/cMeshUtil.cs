/*
 * Writes vertex data into Unity meshes, either from a cMeshMaker or from raw arrays. SetColor and
 * SetAlpha copy the mesh's arrays into a cMesh, change the colours, and write everything back.
 */
using UnityEngine;

namespace Rebirth1.Sys {
	public static class cMeshUtil {
		public static void SetColor (Mesh mesh, Color color) {
			cMesh msh = new cMesh(mesh);
			msh.SetColor(color);
			msh.Update();
		}
		public static void SetAlpha (Mesh mesh, float alpha) {
			cMesh msh = new cMesh(mesh);
			msh.SetAlpha(alpha);
			msh.Update();
		}
		public static Mesh UpdateMesh (
			Mesh mesh, 
			Vector3[] vertices, 
			Vector2[] uv, 
			int[] triangles , 
			Color[] colors) {
			// A null mesh yields a new one, so callers must use the return value. Clearing first
			// lets vertices be assigned without old triangles referencing a changed vertex count.
			// Triangles are set after vertices because Unity checks their indices against the
			// vertex array.
			if(mesh == null){
				mesh = new Mesh();
			}else{
				mesh.Clear();
			}
			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.triangles = triangles;
			mesh.colors = colors;
			mesh.RecalculateBounds();
			mesh.Optimize();
			return mesh;
		}
		public static Mesh UpdateMesh (
			Mesh mesh, 
			cMeshMaker maker) {
				
			Vector3[] vertices = maker.vertices.ToArray();
			Vector2[] uv = maker.uv.ToArray();
			int[] triangles = maker.triangles.ToArray();
			Color[] colors = maker.colors.ToArray();
			return UpdateMesh (mesh,  vertices, uv, triangles, colors);
		}
	}
}
