/*
 * Builds quad, tiled and fan-shaped meshes from named images in one atlas texture, and wraps them
 * in GameObjects that use the atlas material. Every convenience overload packs its arguments into
 * a cAtlasMeshSpec and funnels into ModifyMesh, which resets the single shared cMeshMaker, appends
 * geometry for each spec through makeMesh, and passes the accumulated data to
 * cMeshUtil.UpdateMesh. Because that maker is one reused field, initMakeMesh must come before any
 * makeMesh calls and updateMakeMesh after them, with no other build interleaved. Image regions
 * live in cAtlasInfo as normalized UV rects plus a pixel size, and SetBorder trims those records
 * in place, so later meshes see the trimmed region.
 */
using UnityEngine;
using System.Collections.Generic;

using Rebirth1.Sys;
using Rebirth1_Debug;

using BorderFlag = Rebirth1.Sys.eBorderFlag;


/// <summary>
/// Rebirth1/Atlasをゲームからむ関数を盛り込んだコンポーネント
/// 
/// アトラスの幅などの情報やメッシュ生成
/// 
/// このスクリプトでも修正している Rebirth1/Sys/ObjUtil.cs などは、エディタと共有しているので、複雑な処理をいれると他に影響してしまう。
/// 
/// 原則は、AtlasEditor上で確認できるものを作ること。
/// 
/// </summary>
public class mbAtlas : MonoBehaviour {
	/** テクスチャーが設定されたマテリアル */
	public Material m_material;
	
	/** アトラス情報 */
	public List<cAtlasInfo> m_info;
	/** テクスチャーの幅 */
	public int m_texWid;
	/** テクスチャーの高さ */
	public int m_texHei;
	
	/** メッシュ作成用 */
	cMeshMaker m_maker;
	
	//####

	/** プロパティ */
	public Material material{ get{ return m_material; } }
	/** プロパティ */
	public cAtlasInfo[] info{ get{ return m_info.ToArray(); } }
	/** プロパティ */
	public int texWid{ get{ return m_texWid; } }
	/** プロパティ */
	public int texHei{ get{ return m_texHei; } }
	
	//####
	
	//==================================
	// 生成関連
	//==================================
	
	/// <summary>
	/// 単体の画像を描くための新しいMeshを作り、窪みに配置する。
	/// 座標を指定する場合は、特殊な処理はしない（原点がCENTERからと考える）
	/// 色を指定しない場合、白になる。
	/// </summary>
	/// <returns>オブジェクト</returns>
	/// <param name="name">アトラス内の画像名</param>
	/// <param name="color">色</param>
	/// <param name="org">原点座標</param>
	/// <param name="originIs">原点指定</param>
	/// <param name="wid">画像の幅</param>
	/// <param name="hei">画像の高さ</param>
	/// <param name="tile">繰り返し</param>
	public GameObject GenerateObj( string name 
		, Color color, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid = 0, float hei = 0
		, bool tile = false
	) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, color, org, originIs, wid, hei, tile );
		return GenerateObj( spec );
	}
	
	public GameObject GenerateObj( string name 
		, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid = 0, float hei = 0
		, bool tile = false
	) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, org, originIs, wid, hei, tile );
		return GenerateObj( spec );
	}
	
	
	
	public GameObject GenerateObj( string name 
		, Color color, eOriginIs originIs = eOriginIs.CENTER, float wid = 0, float hei = 0
		, bool tile = false
	) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, color, originIs, wid, hei, tile );
		return GenerateObj( spec );
	}
	
	public GameObject GenerateObj( string name 
		, eOriginIs originIs = eOriginIs.CENTER, float wid = 0, float hei = 0
		, bool tile = false
	) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, originIs, wid, hei, tile );
		return GenerateObj( spec );
	}
	
	
	/// <summary>
	/// 単体の画像を描くための新しいMeshを作り、窪みに配置する。
	/// 座標を指定する場合は、特殊な処理はしない（原点がCENTERからと考える）
	/// 色を指定しない場合、白になる。
	/// </summary>
	/// <returns>オブジェクト</returns>
	/// <param name="name">アトラス内の画像名</param>
	/// <param name="wid">幅</param>
	/// <param name="hei">高さ</param>
	/// <param name="tile">繰り返し</param>
	public GameObject GenerateObj( string name, float wid, float hei, bool tile = false ) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, wid, hei, tile );
		return GenerateObj( spec );
	}
	
	//####

	/// <summary>
	/// MeshからObjを生成
	/// この関数も重たい
	/// </summary>
	/// <returns></returns>
	public GameObject GenerateObj( cAtlasMeshSpec[] specs ) {
		// Null or empty input yields no object at all rather than an object with an empty mesh.
		if( specs == null || specs.Length == 0 ){ return null; }
		
		Mesh mesh = GenerateMesh( specs );
		// When several images are merged into one mesh, the object takes its name from the first
		// spec only.
		return GenerateObj( specs[0].name, mesh );
	}
	
	public GameObject GenerateObj( cAtlasMeshSpec spec ) {
		if( spec == null ){ return null; }
		
		// A name missing from the atlas still produces an object, only without geometry, because
		// GetInfo returns null and every builder returns early on null info.
		Mesh mesh = GenerateMesh( spec );
		return GenerateObj( spec.name, mesh );
	}

	public GameObject GenerateObj( string name, Mesh mesh ) {
		GameObject obj = cObjUtil.GenerateObj( name, m_material, mesh );
		
		// AtlasEditorのプレビューでも実行されてしまう→エラー出るのでRuntimeのPrefabじゃないと動作しないようにしておく
		if( !cDebugSetting.isMenuItem ){
			// mbAtlasObj releases the mesh and any per-renderer material copy when the object is
			// destroyed.
			obj.AddComponent< mbAtlasObj >();
		}

		return obj;
	}

	/// <summary>
	/// 単体の画像を描くための新しいMeshを作る
	/// 色を指定しない場合、白になる。
	/// </summary>
	/// <returns>オブジェクト</returns>
	/// <param name="name">アトラス内の画像名</param>
	/// <param name="color">色</param>
	/// <param name="org">原点座標</param>
	/// <param name="originIs">原点指定</param>
	/// <param name="wid">画像の幅</param>
	/// <param name="hei">画像の高さ</param>
	/// <param name="tile">繰り返し</param>
	public Mesh GenerateMesh( string name 
		, Color color, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid = 0, float hei = 0
		, bool tile = false
	) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, color, org, originIs, wid, hei, tile );
		return GenerateMesh( spec );
	}
	
	public Mesh GenerateMesh( string name 
		, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid = 0, float hei = 0
		, bool tile = false
	) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, org, originIs, wid, hei, tile );
		return GenerateMesh( spec );
	}
	
	public Mesh GenerateMesh( string name 
		, Color color, eOriginIs originIs = eOriginIs.CENTER, float wid = 0, float hei = 0
		, bool tile = false
	) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, color, originIs, wid, hei, tile );
		return GenerateMesh( spec );
	}
	
	public Mesh GenerateMesh( string name 
		, eOriginIs originIs = eOriginIs.CENTER, float wid = 0, float hei = 0
		, bool tile = false
	) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, originIs, wid, hei, tile );
		return GenerateMesh( spec );
	}
	
	/// <summary>
	/// 単体の画像を描くための新しいMeshを作る
	/// 色を指定しない場合、白になる。
	/// </summary>
	/// <returns>オブジェクト</returns>
	/// <param name="name">アトラス内の画像名</param>
	/// <param name="wid">幅</param>
	/// <param name="hei">高さ</param>
	/// <param name="tile">繰り返し</param>
	public Mesh GenerateMesh( string name, float wid, float hei, bool tile = false ) {
		cAtlasMeshSpec spec = new cAtlasMeshSpec( name, wid, hei, tile );
		return GenerateMesh( spec );
	}
	
	/// <summary>
	/// 新しいMeshを作る。
	/// </summary>
	/// <returns>オブジェクト</returns>
	public Mesh GenerateMesh( cAtlasMeshSpec[] specs ) {
		// Passing null instead of an existing mesh is the only difference from calling ModifyMesh
		// directly.
		return ModifyMesh( null, specs );
	}
	
	/// <summary>
	/// 新しいMeshを作る。
	/// </summary>
	/// <returns>オブジェクト</returns>
	public Mesh GenerateMesh( cAtlasMeshSpec spec ) {
		return ModifyMesh( null, spec );
	}
	
	//==================================
	// Meshに放り込む
	//==================================
	
	/// <summary>
	/// アトラス内の画像の範囲を設定したマテリアルを作る
	/// </summary>
	public Material GenerateMaterial( string name ) {
		cAtlasInfo info = GetInfo( name );
		if( info == null ){ return null; }
		
		// アトラス用のマテリアルは情報が疎通しないので、Instance化する
		Material mat = new Material( m_material );
		
		// Offset (x,y) and scale (width,height) map a mesh's 0–1 UVs onto just this image; for
		// example x 0.5 with width 0.25 maps U 0–1 to 0.5–0.75.
		Vector2 uvOrg = new Vector2( info.x, info.y );
		Vector2 uvScale = new Vector2( info.width, info.height );
		
		mat.mainTextureOffset = uvOrg;
		mat.mainTextureScale = uvScale;
		// The mask texture gets the same mapping so it stays aligned with the image.
		mat.SetTextureOffset( "_MaskTex", uvOrg );
		mat.SetTextureScale( "_MaskTex", uvScale );
		
		return mat;
	}
	
	/// <summary>
	/// アトラス情報取得
	/// </summary>
	public cAtlasInfo GetInfo( string name ) {
		// Linear search; with duplicate names the first entry wins, and a miss logs a warning and
		// returns null, which the callers here treat as draw nothing.
		foreach( cAtlasInfo info in m_info ){
			if( info.name == name ){ return info; }
		}
		
		Logger.warning( "GetInfo:cannot find:"+name );
		return null;
	}
	

	//##################################
	// ここから下は処理実装部分
	//##################################
	
	//==================================
	// Meshに放り込む
	//==================================
	
	/// <summary>
	/// 既存のMeshを書き換え、特殊なMeshを作る
	/// </summary>
	public Mesh ModifyMesh( Mesh mesh, cAtlasMeshSpec[] specs ) {
		// specs must not be null; each spec appends to the same maker, so all images end up in one
		// mesh in array order.
		initMakeMesh();
		foreach( cAtlasMeshSpec spec in specs ){ makeMesh( spec ); }
		return updateMakeMesh( mesh );
	}
	
	public Mesh ModifyMesh( Mesh mesh, cAtlasMeshSpec spec ) {
		initMakeMesh();
		makeMesh( spec );
		return updateMakeMesh( mesh );
	}
	
	public void initMakeMesh() {
		// The maker is created once and then only cleared, so its buffers are reused between
		// builds.
		if( m_maker == null ){
			m_maker = new cMeshMaker();
		}else {
			m_maker.Clear();
		}
	}
	
	public Mesh updateMakeMesh( Mesh mesh ) {
		// The result is whatever cMeshUtil.UpdateMesh produces from the given mesh and everything
		// added since initMakeMesh.
		Mesh ret = cMeshUtil.UpdateMesh( mesh, m_maker );
		
		return ret;
	}
	
	public void makeMesh( cAtlasMeshSpec spec ) {
		cAtlasInfo info = GetInfo( spec.name );
		makeMesh( info, spec );
	}
	
	/// <summary>
	/// アトラスの名前は、別の関数が担当する。
	/// </summary>
	public void makeMesh( cAtlasInfo info, cAtlasMeshSpec spec ) {
		// Spec types other than RECT, TILE and FAN add nothing to the mesh.
		switch( spec.type ){
		case eMeshType.RECT :	makeMesh( info, spec.wid, spec.hei, spec.org, spec.originIs, spec.color );	break;
		case eMeshType.TILE :	makeTileMesh( info, spec.wid, spec.hei, spec.org, spec.originIs, spec.color );	break;
		case eMeshType.FAN :	makeFanMesh( info, spec.wid, spec.hei, spec.org, spec.originIs, spec.color, spec.fanFrom, spec.fanTo, spec.fanStep );	break;
		}
	}
	
	/// <summary>
	/// アトラス上の四角を作る
	/// </summary>
	public void makeMesh( cAtlasInfo info, float wid, float hei, Vector3 org, eOriginIs originIs, Color color ) {
		if( info == null ){ return; }
		
		// A width or height of zero or less means use the image's own pixel size from info.texWid
		// and info.texHei.
		if( wid <= 0 ){ wid = info.texWid; }
		if( hei <= 0 ){ hei = info.texHei; }
		
		// org is shifted by GetLeft/GetTop for the chosen origin, so the quad is always built from
		// its top-left corner.
		Vector3 leftTop = org;
		leftTop.x += cMisc.GetLeft( wid, originIs );
		leftTop.y += cMisc.GetTop( hei, originIs );
		
		makeMesh( info, wid, hei, leftTop, color );
	}
	
	/// <summary>
	/// アトラス上の四角を作る
	/// </summary>
	public void makeMesh( cAtlasInfo info, float wid, float hei, Vector3 leftTop, Color color ) {
		if( info == null ){ return; }
		
		if( wid <= 0 ){ wid = info.texWid; }
		if( hei <= 0 ){ hei = info.texHei; }
		
		float rightX = leftTop.x + wid;
		// Mesh Y grows upward, so the bottom edge is top minus height; leftTop (0,10) with size
		// 32x16 gives x 0 to 32 and y 10 down to -6.
		float bottonY = leftTop.y - hei;
		
		float uvLeft = info.x;
		float uvTop = info.y;
		float uvRight = uvLeft + info.width;
		float uvBottom = uvTop + info.height;
		
		// New triangle indices are offset from the vertex count before this quad, so several quads
		// can share one maker.
		int vertexBegin = m_maker.vertices.Count;
		
		m_maker.AddRectVertices( leftTop.x, leftTop.y, rightX, bottonY, leftTop.z );
		// uvBottom (info.y + info.height) is passed second, where AddRectVertices takes the top Y,
		// so V rises with mesh Y.
		m_maker.AddRectUv( uvLeft, uvBottom, uvRight, uvTop );
		m_maker.AddRectColors( color );
		m_maker.AddRectTriangles( vertexBegin );
	}
	
	/// <summary>
	/// アトラス上の四角を作る
	/// 画面全体を表示させるとき用。
	/// いくつか四角を作る。
	/// </summary>
	public void makeTileMesh( cAtlasInfo info, float wid, float hei, Vector3 org, eOriginIs originIs, Color color ) {
		if( info == null ){ return; }
		
		if( wid <= 0 ){ wid = info.texWid; }
		if( hei <= 0 ){ hei = info.texHei; }
		
		Vector3 leftTop = org;
		leftTop.x += cMisc.GetLeft( wid, originIs );
		leftTop.y += cMisc.GetTop( hei, originIs );
		
		makeTileMesh( info, wid, hei, leftTop, color );
	}
	
	/// <summary>
	/// アトラス上の四角を作る
	/// 画面全体を表示させるとき用。
	/// いくつか四角を作る。
	/// </summary>
	public void makeTileMesh( cAtlasInfo info, float wid, float hei, Vector3 leftTop, Color color ) {
		if( info == null ){ return; }
		
		if( wid <= 0 ){ wid = info.texWid; }
		if( hei <= 0 ){ hei = info.texHei; }
		
		Vector3 p0 = leftTop;
		// t0 is the image's top-left in UV space; it is never moved, so every row starts from the
		// image's top.
		Vector2 t0 = new Vector2( info.x, info.y+info.height );
		
		// Rows are at most one image height tall: hei 40 with texHei 16 gives rows 16, 16 and 8,
		// the last showing only the image's top half.
		while( hei > 0 ){
			float h = info.texHei;
			if( h > hei ){ h = hei; }
			
			makeTileMesh( info, wid, h, p0,t0, color );
			
			hei -= h;
			p0.y -= h;
		}
		
	}
	
	/// <summary>
	/// 頂点を横につなげていく
	/// </summary>
	private void makeTileMesh( cAtlasInfo info, float wid, float h, Vector3 p0, Vector2 t0, Color color ) {
		float y1 = p0.y -h;
		// v1 shortens the V range in proportion to the row height, so a partial row crops the
		// image instead of squashing it.
		float v1 = t0.y - info.height*h/info.texHei;
		
		// Columns work the same way across: wid 80 with texWid 32 gives columns 32, 32 and 16.
		while( wid > 0 ){
			float w = info.texWid;
			if( w >= wid ){ w = wid; }

			makeTileMesh( info, w, p0, y1, t0, v1, color );

			wid -= w;
			p0.x += w;
		}
	}
	
	/// <summary>
	/// 頂点を横につなげていく
	/// </summary>
	private void makeTileMesh( cAtlasInfo info, float w, Vector3 p0, float y1, Vector2 t0, float v1, Color color ) {
		// Four vertices are added as top-left, top-right, bottom-right, bottom-left with UVs in
		// the same order; colors and triangles then come from the same helpers the plain quad
		// uses.
		List<Vector3> verts = m_maker.vertices;
		List<Vector2> uvs = m_maker.uv;
		
		int vertexBegin = verts.Count;
		
		Vector3 p = p0;
		verts.Add( p );
		
		p.x += w;
		verts.Add( p );
		
		p.y = y1;
		verts.Add( p );
		
		p.x = p0.x;
		verts.Add( p );
		
		Vector2 t = t0;
		// u1 scales the U span by column width, so a 16-pixel column of a 32-pixel image covers
		// half of info.width.
		float u1 = info.width*w/info.texWid;
		
		uvs.Add( t );
		
		t.x += u1;
		uvs.Add( t );
		
		t.y = v1;
		uvs.Add( t );
		
		t.x = t0.x;
		uvs.Add( t );

		m_maker.AddRectColors( color );
		
		m_maker.AddRectTriangles( vertexBegin );
	}
	
	/// <summary>
	/// アトラス上の画像を表示させる。扇型に描画。
	/// </summary>
	public void makeFanMesh( cAtlasInfo info, float wid, float hei, Vector3 org, eOriginIs originIs, Color color
		, float from, float to, float step 
	) {
		if( info == null ){ return; }
		
		// Unlike the rect and tile builders, only exactly zero falls back to the image size; a
		// negative size is used as is and flips the ellipse on that axis while the UVs stay
		// unflipped.
		if( wid == 0 ){ wid = info.texWid; }
		if( hei == 0 ){ hei = info.texHei; }
		
		// The fan is placed by its center, so org is shifted by GetCenter/GetMiddle for the chosen
		// origin.
		Vector3 center = org;
		center.x += cMisc.GetCenter( wid, originIs );
		center.y += cMisc.GetMiddle( hei, originIs );

		makeFanMesh( info, wid, hei, center, color, from, to, step );
	}
	
	/// <summary>
	/// 扇形を描くのには、まず、中心座標が必要。
	/// BORDER_SIZEには特に影響されない。かなり引き算してあるので（座標指定をCENTERにかえても同様）、おススメしない。
	/// center = CENTERにしてもいいかも。
	/// </summary>
	public void makeFanMesh( cAtlasInfo info, float wid, float hei, Vector3 center, Color color, float from, float to, float step ) {
		if( info == null ){ return; }
		if( wid == 0 ){ wid = info.texWid; }
		if( hei == 0 ){ hei = info.texHei; }

		// Angles are radians for Mathf.Cos/Sin; a reversed range is swapped and a negative step
		// made positive, so the sweep always runs upward from the smaller angle.
		if( from > to ){ 
			float t = from;
			from = to;
			to = t;
		}
		if( step < 0 ){ step = -step; }
		
		float halfWid = (float)wid/2;
		float halfHei = (float)hei/2;
		
		float halfUVWid = info.width /2;
		float halfUVHei = info.height/2;
		
		// Outer vertices lie on an ellipse with the given half width and height, and their UVs on
		// the ellipse inscribed in the image's UV rect, so the image is cut like a pie instead of
		// stretched.
		Vector3 outside = new Vector3();
		outside.z = center.z;
		Vector2 inside, insideUV;
		
		inside.x = info.x +halfUVWid;
		inside.y = info.y +halfUVHei;
		
		int vertexBegin = m_maker.vertices.Count;
		
		// The center vertex at vertexBegin takes the image's UV center and is the shared corner of
		// every triangle.
		m_maker.AddVert( center, inside, color );
		
		float arc = from;
		
		bool lastVertex = false;
		// A vertex is added per step and the final angle is clamped to to, so the sweep ends
		// exactly there; from 0, to 1, step 0.5 adds vertices at 0, 0.5 and 1.
		for(;;){
			float cos = Mathf.Cos(arc);
			float sin = Mathf.Sin(arc);
			
			outside.x = center.x + halfWid *cos;
			outside.y = center.y + halfHei *sin;
			
			insideUV.x = inside.x +halfUVWid *cos;
			// V is added so that V rises with the Y axis of the mesh, as in the rect and tile builders.
			insideUV.y = inside.y +halfUVHei *sin;
						
			m_maker.AddVert( outside, insideUV, color );
			
			if( lastVertex ){ break; }
			
			arc += step;
			if( arc >= to ){ 
				arc = to;
				lastVertex = true;
			}
		}
		
		// Each pair of neighbouring outer vertices forms a triangle with the center: n outer
		// vertices give n-1 triangles, two in the example above.
		for( int i=vertexBegin+1; i<m_maker.vertices.Count -1; ++i ){ 
			m_maker.AddTriangles( i, vertexBegin, i+1 );
		}
	}
	
	//==================================
	// 
	//==================================
	
	/// <summary>
	/// border分を切り落とす。
	/// </summary>
	public void SetBorder( string name, BorderFlag border, int size ) {
		cAtlasInfo info = GetInfo( name );
		SetBorder( info, border, size );
	}
	
	/// <summary>
	/// border分を切り落とす。
	/// </summary>
	public void SetBorder( cAtlasInfo info, BorderFlag border, int size ) {
		if( info == null ){ return; }
		
		// The UV rect is converted to pixels of the whole atlas so size can be subtracted in
		// pixels.
		float wid = info.width * m_texWid;
		float hei = info.height * m_texHei;
		
		float left = info.x * m_texWid;
		float top = info.y * m_texHei;
		float right = left + wid;
		float bottom = top + hei;
		
		if( has( border, BorderFlag.LEFT ) ){
			left += size;
		}
		if( has( border, BorderFlag.RIGHT ) ){
			right -= size;
		}
		if( has( border, BorderFlag.TOP ) ){
			// TOP trims the larger-V edge because V rises toward the image's top in the mesh
			// builders; BOTTOM raises info.y instead.
			bottom -= size;
		}
		if( has( border, BorderFlag.BOTTOM ) ){
			top += size;
		}
		
		float newWid = right - left;
		float newHei = bottom - top;
		
		// The trimmed rect is written back into the shared cAtlasInfo, so it affects every later
		// mesh and material for that name, and calling again trims again.
		info.x = left / m_texWid;
		info.y = top / m_texHei;
		info.width = (newWid) / m_texWid;
		info.height = (newHei) / m_texHei;
		
		// The image's pixel size shrinks by the same ratio, truncated to int: a 64-pixel-wide
		// region in a 256-wide atlas trimmed 2 on LEFT and RIGHT becomes 60 wide, and texWid 64
		// becomes 60.
		info.texWid = (int)(info.texWid * (newWid)/wid);
		info.texHei = (int)(info.texHei * (newHei)/hei);
	}
	
	private bool has( BorderFlag border, BorderFlag flag ) {
		// True only when every bit of flag is also set in border.
		return (border & flag) == flag;
	}	

}

/// <summary>
/// Attached to generated objects so their mesh and material copy are released along with them.
/// </summary>
public class mbAtlasObj : MonoBehaviour {
	//==================================
	// コールバック
	//==================================
	
	void OnDestroy() {
		// メッシュデータを破棄する。
		cMisc.DestroyMesh( this );
		
		// Material削除させる
		Renderer rend = renderer;
		// Only a material whose name carries Unity's "(Instance)" suffix for per-renderer copies
		// is destroyed; a shared asset material is left in place.
		if( rend != null && rend.material != null && rend.material.name.EndsWith( "(Instance)" ) ){
			DestroyObject( rend.material );
			rend.material = null;
		}
	}
		
}
