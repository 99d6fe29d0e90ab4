/*
 * Builds single-quad meshes and wraps them in GameObjects on the GUI3D layer. GenerateColorPlane
 * and GenerateSimplePlane make a new material, get the mesh from GenMeshSimplePlane, then assemble
 * the object in GenerateObj. GenMeshSimplePlane takes corner positions from
 * GetVerticesSimplePlane, which asks cMisc.GetLeft and GetTop for the edges. It pairs them with
 * static UV, triangle and white color arrays that are built once and handed to every plane mesh.
 * Vertices are ordered top-left, top-right, bottom-left, bottom-right, and the UV and triangle
 * helpers rely on that order.
 */
using UnityEngine;
using Rebirth1;
using Rebirth1_Debug;

namespace Rebirth1.Sys
{
  /**
   * Object用のユーティリティ
   */
  public class cObjUtil
  {
    static int[] s_simplePlaneTriangles = GetTrianglesSimplePlane(0);
    static Color[] s_simplePlaneColors = GetColorsSimplePlane( Color.white );
    static Vector2[] s_simplePlaneUv = GetUvSimplePlane( 0,0, 1,1 );

    /** assetBundle化対象ではないObject生成 */
    public static GameObject GenerateObj( string name, Material mat, Mesh mesh ) {
      // Each call makes a new GameObject. A MeshFilter is added only when a mesh is given, and a
      // MeshRenderer only when a material is given. An unnamed mesh is named after the object,
      // e.g. "ColorPlane_mesh".
      GameObject obj = new GameObject( name );
      obj.layer = eLayer.GUI3D;
      if( mesh!=null ) {
        MeshFilter meshFilt = obj.AddComponent<MeshFilter>();
        meshFilt.sharedMesh = mesh;
        if( string.IsNullOrEmpty( mesh.name ) ) {
          mesh.name = name + "_mesh";
        }
      }
      if( mat != null ) {
        MeshRenderer meshRend = obj.AddComponent<MeshRenderer>();
        meshRend.sharedMaterial = mat;
      }
      return obj;
    }

    /** 単色の板を生成する */
    public static GameObject GenerateColorPlane( float wid, float hei, eOriginIs originIs ) {
      Shader shader  = Shader.Find( "GUI3D/Solid Color" );
      Material mat = new Material( shader );
      Mesh mesh = GenMeshSimplePlane( wid, hei, null, originIs );
      return GenerateObj( "ColorPlane", mat, mesh );
    }

    /**
     * シンプルな矩形(Plane)のメッシュを生成する
     */
    public static GameObject GenerateSimplePlane( 
          Shader shader,
          float wid,
          float hei,
          Color[] vertColors,
          eOriginIs originIs
          ) {
      Material mat = new Material( shader );
      Mesh mesh = GenMeshSimplePlane( wid, hei, vertColors, originIs );
      return GenerateObj( "SimplePlane", mat, mesh );
    }

    /**
     * シンプルな矩形(Plane)のメッシュを生成する
     */
    public static Mesh GenMeshSimplePlane(
          float wid, float hei, Color[] vertColors, eOriginIs originIs 
        ) {
      Vector3[] vertices  = GetVerticesSimplePlane( wid, hei, originIs );

      // Null colors fall back to the shared all-white array; a supplied array needs four entries,
      // one per corner.
      if( vertColors == null ) {
        vertColors = s_simplePlaneColors;
      }

      Mesh mesh = new Mesh();
      return cMeshUtil.UpdateMesh( mesh,
          vertices, s_simplePlaneUv, s_simplePlaneTriangles, vertColors
          );
    }

    /** Plainの頂点座標を配列で返す */
    public static Vector3[] GetVerticesSimplePlane( 
          float wid, float hei, eOriginIs originIs
          ) {
      float left    = cMisc.GetLeft( wid, originIs );
      float right   = left + wid;
      float top     = cMisc.GetTop( hei, originIs );
      // Example with wid 100, hei 40 and a Center and Middle origin: left -50, right 50, top 20,
      // bottom -20.
      float bottom  = top - hei;
      Vector3[] vertices = new Vector3[] {
        new Vector3( left,  top,    0),
        new Vector3( right, top,    0),
        new Vector3( left,  bottom, 0),
        new Vector3( right, bottom, 0)
      };
      return vertices;
    }

    /** Plainのuvの座標を配列で返す */
    public static Vector2[] GetUvSimplePlane( 
          float x, float y, float width, float height
          ) {
      float left    = x;
      float right   = x + width;
      float bottom  = y + height;
      float top     = y;
      // With (0,0,1,1), the top vertices get v 1 and the bottom ones get v 0, so the texture
      // appears upright.
      Vector2[] ret = new Vector2[] {
        new Vector2( left,  bottom ),
        new Vector2( right, bottom ),
        new Vector2( left,  top ),
        new Vector2( right, top )
      };
      return ret;
    }

    public static Color[] GetColorsSimplePlane( Color color ) {
      Color[] ret = new Color[4] { color, color, color, color };
      return ret;
    }

    public static int[] GetTrianglesSimplePlane( int index ) {
      // Two triangles, 0,1,2 and 2,1,3, cover the vertex order above; index offsets them for a
      // quad stored later in a shared buffer, e.g. 4 gives 4,5,6,6,5,7.
      int[] triangles = new int[6] {
          index + 0, index + 1, index + 2, index + 2, index + 1, index + 3
        };
      return triangles;
    }
  }
}
