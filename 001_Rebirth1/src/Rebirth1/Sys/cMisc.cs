/*
 * Collects static helpers for Unity objects: transform resets, recursive layer, active, color and
 * renderer changes over a hierarchy, mesh and material lookups, prefab loading and replacement,
 * tolerant number and enum parsing, and a few screen and camera settings. Plane generation is
 * forwarded to cObjUtil, which in turn calls GetLeft and GetTop here to place vertices relative to
 * an origin. Two pieces of static state are kept. One is the UI camera depth saved by
 * setUICommonCameraDepth and written back by resetUICommonCameraDepth, which must be called in
 * that order. The other is a flag that lets halfResolution act only once.
 */
using System;
using System.IO;
using UnityEngine;
using Rebirth1;
using Rebirth1_Debug;

namespace Rebirth1.Sys
{
  /**
   * 雑多なユーティリティ
   */
  public class cMisc
  {
    /** Documentsへのパスを得る. */
    public static string GetDocumentsPath() {
      return Application.persistentDataPath;
    }

    /**
     * trans を 回転・平行移動・拡大縮小無しの状態にする
     */
    public static void RegulateTransform( Transform t )
    {
      // Position and scale are reset in the parent's space, but rotation is set in world space, so
      // under a rotated parent the local rotation becomes the inverse of the parent's.
      t.localPosition = Vector3.zero;
      t.rotation = Quaternion.identity;
      t.localScale = Vector3.one;
    }

    /**
     * obj以下のすべてのGameObjectをlayerの値に書き換える
     */
    public static void SetLayerRecursively( GameObject obj, int layer )
    {
      // includeInactive finds inactive descendants too, even when obj itself is inactive. The line
      // after the loop still sets obj.
      Component[] coms = obj.GetComponentsInChildren<Transform>( true );
      foreach ( Component com in coms )
      {
        com.gameObject.layer = layer;
      }
      obj.layer = layer;
    }

    /**
     * obj以下のすべてのGameObjectをfの値に書き換える
     */
    public static void SetActiveRecursively( GameObject obj, bool f )
    {
      // Inactive descendants are found too, so with f true every child is switched on along with
      // obj.
      Component[] coms = obj.GetComponentsInChildren<Transform>( true );
      foreach ( Component com in coms )
      {
        com.gameObject.SetActive( f );
      }
      obj.SetActive( f );
    }

    /**
     * obj以下のすべてのGameObjectのMaterial.colorをcolorの値に書き換える
     */
    public static void SetMaterialColor( GameObject obj, Color color )
    {
      // Reading Renderer.materials gives each renderer its own material instances, so only this
      // object's renderers change color; without the true argument, renderers on inactive children
      // are skipped.
      Renderer[] coms = obj.GetComponentsInChildren<Renderer>();
      foreach ( Renderer com in coms )
      {
        foreach( Material m in com.materials ) {
          m.color = color;
        }
      }
    }

    /**
     * obj以下のすべてのGameObjectのMaterial.colorをcolorの値に書き換える
     */
    public static void SetSharedMaterialColor( GameObject obj, Color color )
    {
      Renderer[] coms = obj.GetComponentsInChildren<Renderer>( true );
      foreach ( Renderer com in coms ) {
        // sharedMaterials are the material assets themselves, so the color changes for every
        // renderer using the same material, including inactive ones found through the true
        // argument.
        foreach( Material m in com.sharedMaterials ) {
            m.color = color;
        }
      }
    }
    
    /**
     * objのメッシュの色を書き換える
     */
    public static void SetMeshColor( GameObject obj, Color col )
    {
      // GetMesh reads MeshFilter.mesh, which gives this object its own mesh instance, so the
      // vertex colors written through cMeshUtil do not reach other objects sharing that mesh; a
      // missing object or MeshFilter changes nothing.
      Mesh mesh = GetMesh( obj );
      if( mesh != null ) {
        cMeshUtil.SetColor( mesh, col );
      }
    }

    /**
     * obj以下のすべてのRendererの有効・無効化
     */
    public static void SetEnableRenderer( GameObject obj, bool f )
    {
      // Inactive children are not included, so their renderers keep their enabled state.
      Renderer[] coms = obj.GetComponentsInChildren<Renderer>();
      foreach ( Renderer com in coms )
      {
        com.enabled = f;
      }
    }


    /// <summary>
    /// Forwards to cObjUtil; the plane's edges relative to its origin come from GetLeft and GetTop
    /// below.
    /// </summary>
    public static GameObject GenerateColorPlane( float wid, float hei, eOriginIs originIs ) {
      return cObjUtil.GenerateColorPlane( wid, hei, originIs );
    }

    public static GameObject GenerateSimplePlane( 
          Shader shader,
          float wid,
          float hei,
          Color[] vertColors,
          eOriginIs originIs
          ) {
      return cObjUtil.GenerateSimplePlane( shader, wid, hei, vertColors, originIs );
    }

    public static Mesh GenMeshSimplePlane(
          float wid, float hei, Color[] vertColors, eOriginIs originIs 
        ) {
      return cObjUtil.GenMeshSimplePlane( wid, hei, vertColors, originIs );
    }

    /// <summary>
    /// Returns null when obj or its MeshFilter is missing; unlike GetSharedMesh, reading .mesh
    /// makes a per-object copy of a shared mesh.
    /// </summary>
    public static Mesh GetMesh( GameObject obj ) {
      Mesh mesh = null;
      if( obj != null ) {
        MeshFilter meshFilt = obj.GetComponent< MeshFilter >();
        if( meshFilt != null ) {
          mesh = meshFilt.mesh;
        }
      }
      return mesh; 
    }

    /// <summary>
    /// Returns the MeshFilter's mesh asset without copying, so edits to it reach every object using
    /// that mesh.
    /// </summary>
    public static Mesh GetSharedMesh( GameObject obj ) {
      Mesh mesh = null;
      if( obj != null ) {
        MeshFilter meshFilt = obj.GetComponent< MeshFilter >();
        if( meshFilt != null ) {
          mesh = meshFilt.sharedMesh;
        }
      }
      return mesh; 
    }

    /// <summary>
    /// Renderer.material gives a per-renderer instance; null comes back when obj or its Renderer is
    /// missing.
    /// </summary>
    public static Material GetMaterial( GameObject obj ) {
      Material mat = null;
      if( obj != null ) {
        Renderer rend = obj.GetComponent< Renderer >();
        if( rend != null ) {
          mat = rend.material;
        }
      }
      return mat;
    }

    public static Renderer GetRenderer( GameObject obj ) {
      Renderer rend = null;
      if( obj != null ) {
        rend = obj.GetComponent< Renderer >();
      }
      return rend;
    }

    public static void PlayAnimation( GameObject obj )
    {
      // Only active children are searched; each enabled Animation plays its default clip by name,
      // and components with no clip are skipped.
      Animation[] anims = obj.GetComponentsInChildren< Animation >();
      foreach( Animation anim in anims ) {
        if( anim.enabled ) {
          AnimationClip clip = anim.clip;
          if( clip != null ) {
            anim.Play( clip.name );
          }
        }
      }
    }

    /// <summary>
    /// Camera depth saved by setUICommonCameraDepth and restored by resetUICommonCameraDepth; it
    /// starts at 0.
    /// </summary>
    private static float w_cameraDepth = 0;
    public static float GetLeft( float wid, eOriginIs originIs ) {
      // Masking with Right keeps only the horizontal part of originIs, and a masked value matching
      // no case is treated as Left. The result is the left edge relative to the origin: wid 100
      // with Center gives -50, with Right gives -100.
      switch( originIs & eOriginIs.Right )
      {
      default:
      case eOriginIs.Left:            return 0;
      case eOriginIs.Right:           return -wid;
      case eOriginIs.Center:          return -wid/2;
      }
    }

    public static float GetRight( float wid, eOriginIs originIs ) {
      // Right edge relative to the origin, always GetLeft plus wid, e.g. wid 100 with Center gives
      // 50.
      switch( originIs & eOriginIs.Right )
      {
      default:
      case eOriginIs.Left:            return wid;
      case eOriginIs.Right:           return 0;
      case eOriginIs.Center:          return wid/2;
      }
    }

    public static float GetCenter( float wid, eOriginIs originIs ) {
      // Horizontal center relative to the origin, e.g. wid 100 with a Left origin gives 50.
      switch( originIs & eOriginIs.Right )
      {
      default:
      case eOriginIs.Left:            return wid/2;
      case eOriginIs.Right:           return -wid/2;
      case eOriginIs.Center:          return 0;
      }
    }

    public static float GetTop( float hei, eOriginIs originIs ) {
      // Masking with Bottom keeps only the vertical part, and unmatched values act as Top. Y grows
      // upward, so the top edge is 0 for Top, hei for Bottom and hei/2 for Middle, e.g. hei 40
      // with Middle gives 20.
      switch( originIs & eOriginIs.Bottom )
      {
      default:
      case eOriginIs.Top:             return 0;
      case eOriginIs.Bottom:          return hei;
      case eOriginIs.Middle:          return hei/2;
      }
    }

    public static float GetBottom( float hei, eOriginIs originIs ) {
      // Bottom edge, always GetTop minus hei, e.g. hei 40 with Top gives -40.
      switch( originIs & eOriginIs.Bottom )
      {
      default:
      case eOriginIs.Top:             return -hei;
      case eOriginIs.Bottom:          return 0;
      case eOriginIs.Middle:          return -hei/2;
      }
    }

    public static float GetMiddle( float hei, eOriginIs originIs ) {
      // Vertical middle relative to the origin, e.g. hei 40 with a Bottom origin gives 20.
      switch( originIs & eOriginIs.Bottom )
      {
      default:
      case eOriginIs.Top:             return -hei/2;
      case eOriginIs.Bottom:          return hei/2;
      case eOriginIs.Middle:          return 0;
      }
    }


    public static string GetCurrentAnimation( Animator anim ) {
      if( anim == null )
      {
        return null;
      }
      string name = null;
      // Starting at 0 with a strict greater-than test means zero-weight states are ignored and
      // ties keep the earlier state; null comes back when no state on layer 0 has positive weight.
      Single max = 0;
      AnimationInfo[] a_infos = anim.GetCurrentAnimationClipState( 0 );
      foreach( AnimationInfo info in a_infos )
      {
        if( info.weight > max )
        {
          max = info.weight;
          name = info.clip.name;
        }
      }
      return name;
    }


    public static GameObject FindGameObjectIn( GameObject obj, string name ) {
      // GetComponentsInChildren includes obj itself and skips inactive descendants, so the first
      // active match in that order is returned, possibly obj.
      Transform[] a_trans = obj.GetComponentsInChildren< Transform >();

      foreach( Transform trans in a_trans )
      {
        if( trans.name == name )
        {
          return trans.gameObject;
        }
      }
      return null;
    }

    public static bool TryParse<enumType>(string value, out enumType result)
    {
      try
      {
        // Enum.Parse throws for null, empty or unknown names; every exception becomes false, with
        // result set to the type's default.
        result = (enumType)Enum.Parse(typeof(enumType), value);
        return true;
      }
      catch (Exception)
      {
        result = default(enumType);
        return false;
      }
    }

    public static bool IsAssetPath( string path ) {
      if( path == null ) {
        return false;
      }
      // Case-sensitive prefix test: "Assets/UI/a.prefab" gives true, while "UI/a" and "assets/x"
      // give false.
      return path.IndexOf( "Assets/" ) == 0;
    }

    public static Shader GetGUIShader() {
      // A missing shader is logged, and null is returned to the caller.
      Shader shader = Shader.Find( "GUI3D/Alpha Blend Back" );
      if( shader == null )
      {
        Logger.error( "no shader" );
      }
      return shader;
    }

    public static Material GenGUIMaterial( string texPath ) {
      // A missing texture is only logged; the material is still built, with a null main texture.
      Texture tex = cResources.Load( texPath ) as Texture;
      if( tex == null )
      {
        Logger.error( "GenGUIMaterial("+texPath+") no tex" );
      }
      return GenGUIMaterial( tex );
    }

    public static Material GenGUIMaterial( Texture tex ) {
      Shader shader = GetGUIShader();
      // A new material is made on each call, so it is not shared with other callers.
      return new Material( shader ) 
            { mainTexture=tex
            , color=Color.white
            };
    }

    public static Mesh updateMesh(Mesh mesh, Vector3[] vertices, Vector2[] uv, int[] triangles, Color[] colors)
    {
      // The given mesh is reused when present. Clear drops the old data first so that assigning
      // vertices of a different count does not conflict with the previous triangle indices.
      // Vertices are set before triangles because triangle indices are checked against the current
      // vertex count.
      if (mesh == null)
      {
        mesh = new Mesh();
      }
      else
      {
        mesh.Clear();
      }

      mesh.vertices = vertices;
      mesh.uv       = uv;
      mesh.triangles= triangles;
      mesh.colors   = colors;
      
      // Bounds are recomputed from the new vertices so culling uses the new extents.
      mesh.RecalculateBounds();
      mesh.Optimize();
      return mesh;
    }
    
    public static GameObject CreateObj( string prefabPath ) {
      GameObject prefab = LoadPrefab( prefabPath );
      // Each call makes a new instance of the loaded prefab; the prefab itself stays unchanged.
      GameObject obj = UnityEngine.Object.Instantiate( prefab ) as GameObject;
      return obj;
    }
    public static GameObject LoadPrefab( string prefabPath ) {
      GameObject prefab = null;
      // Paths not starting with "Assets/" lose a trailing ".prefab" and are loaded as GameObject,
      // e.g. "UI/Btn.prefab" becomes "UI/Btn"; "Assets/..." paths are passed as given. A failed
      // load is logged and null is returned.
      if( !IsAssetPath( prefabPath ) )
      {
        if( System.IO.Path.GetExtension( prefabPath ) == ".prefab" ) {
          prefabPath = prefabPath.Substring( 0, prefabPath.Length-".prefab".Length );
        }
        prefab = cResources.Load( prefabPath, typeof(GameObject) ) as GameObject;
      }
      else
      {
        prefab = cResources.Load( prefabPath ) as GameObject;
      }

      if( prefab == null ) {
        Logger.error( "no prefab:"+prefabPath );
      }
      return prefab;
    }
    public static void DestroyObj( ref GameObject obj ) {
      if( obj != null ) {
        // Unity's Destroy takes effect at the end of the frame; nulling the ref keeps the caller
        // from using the variable after this call.
        UnityEngine.Object.Destroy( obj );
        obj = null;
      }
    }
    
    public static void SetChild( GameObject obj, float ox, float oy, float oz, GameObject parent ) {
      // The object keeps its own rotation. oy is negated so it counts downward: oy 30 places the
      // object at local y -30, matching the downward layout of GetTop and GetBottom.
      obj.transform.parent = parent.transform;
      obj.transform.localPosition = new Vector3( ox, -oy, oz );
      obj.transform.localScale = Vector3.one;
    }

    public static void ReplaceOld( ref GameObject old_obj, GameObject new_obj ) {
      if( old_obj == null || new_obj == null )
      {
        return;
      }
      // Parent, local position, scale and active state are carried over, but rotation is not.
      // old_obj is then destroyed and the caller's variable refers to new_obj. If either argument
      // is null, nothing happens.
      new_obj.transform.parent        = old_obj.transform.parent;
      new_obj.transform.localPosition = old_obj.transform.localPosition;
      new_obj.transform.localScale    = old_obj.transform.localScale;
      new_obj.SetActive( old_obj.activeSelf );
      UnityEngine.Object.Destroy( old_obj );
      old_obj = new_obj;
    }

    /** str が null や空だったり、intにパースできなかったりしたら def を返す。
        できたら、そのint値を返す。 */
    public static int intParse( string str, int def=-1 )
    {
      // "abc" or the out-of-range "99999999999" throws inside int.Parse and yields def, while "12"
      // yields 12; parsing follows the current culture.
      if( string.IsNullOrEmpty( str ) ) { return def; }

      int val;
      try {
        val = int.Parse( str );
      } catch( Exception ) {
        val=def;
      }
      return val;
    }

    /** str が null や空だったり、floatにパースできなかったりしたら def を返す。
        できたら、そのfloat値を返す。 */
    public static float floatParse( string str, float def=-1 )
    {
      // Same pattern as intParse; float.Parse follows the current culture's decimal separator, so
      // "1.5" can fail and return def where a comma is expected.
      if( string.IsNullOrEmpty( str ) ) { return def; }

      float val;
      try {
        val = float.Parse( str );
      } catch( Exception ) {
        val=def;
      }
      return val;
    }

    public static double doubleParse( string str, double def=-1 )
    {
      // Same null, empty and exception handling as intParse, for double.
      if( string.IsNullOrEmpty( str ) ) { return def; }

      double val;
      try {
        val = double.Parse( str );
      } catch( Exception ) {
        val=def;
      }
      return val;
    }

    public static long longParse( string str, long def=-1 )
    {
      // Same null, empty and exception handling as intParse, for long.
      if( string.IsNullOrEmpty( str ) ) { return def; }

      long val;
      try {
        val = long.Parse( str );
      } catch( Exception ) {
        val=def;
      }
      return val;
    }

    /**
     * Rendererコンポーネントの含まれる Bounds を得る
     *
     * ※注 配下にRendererが無いとき、原点(0,0,0)の値を返す。
     */
    public static Bounds GetRendererBounds( GameObject obj ) {
      // Active renderers only; the world-space bounds grow one renderer at a time from the first.
      Renderer[] rends = obj.GetComponentsInChildren< Renderer >();
      Bounds bounds;
      if( rends.Length == 0 ) {
        bounds = new Bounds( Vector3.zero, Vector3.zero );
      } else {
        bounds = rends[ 0 ].bounds;
        for( int i=1; i < rends.Length; i++ ) {
          bounds.Encapsulate( rends[ i ].bounds );
        }
      }
      return bounds;
    }

    /** comp以下のメッシュを全て削除する. */
    public static void DestroyMesh( Component comp ) {
      MeshFilter[] filters = comp.GetComponentsInChildren< MeshFilter >( true );
      // DestroyImmediate removes the mesh right away, and the filter is then pointed at nothing;
      // any other filter sharing that mesh loses it too.
      foreach( MeshFilter mf in filters ) {
        Mesh mesh = mf.sharedMesh;
        if( mesh != null ) {
          GameObject.DestroyImmediate( mesh );
          mf.sharedMesh = null;
        }
      }
    }

    /** comp以下のマテリアルを全て削除する. */
    public static void DestroyMaterial( Component comp ) {
      Renderer[] coms = comp.GetComponentsInChildren< Renderer >( true );
      // Logs at info level how many renderers were found, inactive ones included.
      Logger.info( "DestroyMaterial("+comp+") coms["+coms.Length+"]" );
      foreach( Renderer r in coms ) {
        if( r != null && r.sharedMaterials != null ) {
          for( int i = 0; i < r.sharedMaterials.Length; i++ ) {
            if( r.sharedMaterials[ i ] != null ) {
            // Each shared material is queued for destruction, which affects every renderer that
            // uses it.
            GameObject.Destroy( r.sharedMaterials[ i ] );
              r.sharedMaterials[ i ] = null;
            }
          }
        }
      }
    }
    
    /** UI_Commonのカメラの前面にする */
    public static void setUICommonCameraDepth()
    {
      // Saves the current depth before raising it to 120; a second call before the reset would
      // save 120 and lose the first value.
      Camera cam = UniqueComponent< UI_Common >.Instance.getCamera();
      if( cam != null ) {
        w_cameraDepth = cam.depth;
        cam.depth = 120;
      }
    }

    /** setUICommonCameraDepth()で変更したデプスを元に戻す */
    public static void resetUICommonCameraDepth()
    {
      Camera cam = UniqueComponent< UI_Common >.Instance.getCamera();
      if( cam != null ) {
        cam.depth = w_cameraDepth;
      }
    }
    
    /**
     * obj 配下の FastBloom を可能ならば有効にする。
     */
    public static void enableFastBloom( GameObject obj ) {
      // Starts from cSysInfo.isFastBloom; the debug setting ON or OFF overrides it, and ORDINARY
      // keeps it.
      bool is_enableFast = cSysInfo.isFastBloom;
      switch( cDebugSetting.fastBloomIs ) {
      case Rebirth1_Debug.eFastBloomIs.ON:  is_enableFast=true;   break;
      case Rebirth1_Debug.eFastBloomIs.OFF: is_enableFast=false;  break;
      case Rebirth1_Debug.eFastBloomIs.ORDINARY: break;
      }
      Shader fastBloomShader = null;
      if( is_enableFast ) {
        // The shader is looked up only when bloom is to be enabled; otherwise each component gets
        // a null shader and is disabled. An unsupported shader is logged but still assigned.
        fastBloomShader = Shader.Find( "Hidden/FastBloom" );
        cDebug.Assert( fastBloomShader != null, "no MobileBloom shader" );
        if( !fastBloomShader.isSupported ) {
          Logger.warning( "fastBloomShader is not Supported" );
        }
      }

      // Only active children are searched.
      FastBloom[] coms = obj.GetComponentsInChildren< FastBloom >( );
      foreach( FastBloom com in coms ) {
        com.fastBloomShader = fastBloomShader;
        com.enabled         = is_enableFast;
      }
      Logger.warning(
              obj.name +": FastBloom is "+ ( is_enableFast? "Enable": "Disable")
            + " coms:" +coms.Length
            );
    }

    public static void RegularRenderer( GameObject obj ) {
      // Inactive renderers are included; shadow casting, shadow receiving and light probes are
      // turned off on each.
      Renderer[] a_rend = obj.GetComponentsInChildren< Renderer >( true );
      foreach( Renderer rend in a_rend )
      {
        rend.castShadows      = false;
        rend.receiveShadows   = false;
        rend.useLightProbes   = false;
      }
    }

    private static bool s_isDoneHalfRes = false;
    public static void halfResolution()
    {
      // The flag makes this act at most once per run of the program; a 1920x1080 display becomes
      // 960x540 fullscreen, and later calls do nothing.
      if( s_isDoneHalfRes == false )
      {
        s_isDoneHalfRes = true;
        Resolution r = Screen.currentResolution;
        Screen.SetResolution( r.width/2, r.height/2, true );
      }
    }

    /**
     * 配下のマテリアルをとりあえず触っておく
     *
     * 不適切なシェーダーを選択しているとエラーになる
     */
    public static void TouchMaterial( GameObject obj )
    {
      // Reading Renderer.materials makes Unity create per-renderer material instances, which is
      // what brings shader errors to light; the loop body is empty.
      Renderer[] a_rend = obj.GetComponentsInChildren< Renderer >();
      foreach( Renderer rend in a_rend ) {
        foreach( Material mat in rend.materials ) {
        }
      }
      return;
    }

    /**
     * スリープしないぜ
     */
    public static void SetNeverSleep( bool f )
    {
      // True keeps the screen from dimming; false hands control back to the system's sleep
      // setting.
      Screen.sleepTimeout = f? SleepTimeout.NeverSleep: SleepTimeout.SystemSetting;
    }
  } // class cMisc

  /** 名前付き Rect
   */
  [Serializable]
  public class cNameRect
  {
    public String name;
    public float x;
    public float y;
    public float width;
    public float height;
    /// <summary>
    /// Copies a Rect's position and size into plain public fields alongside a name.
    /// </summary>
    public cNameRect( string name, Rect r )
    {
      this.name   = name;
      this.x      = r.x;
      this.y      = r.y;
      this.width  = r.width;
      this.height = r.height;
    }
  }
};
