namespace Rebirth1.Common {
	/// <summary>
	/// 枠処理用基底.
	/// </summary>
	public abstract class cPanelBase {


		public class cRectSpec {
			public short	u;
			public short	v;
			public short	w;
			public short	h;

			public cRectSpec(short u, short v, short w, short h) {
				this.u	= u;
				this.v	= v;
				this.w	= w;
				this.h	= h;
			}
		}

		protected delegate UnityEngine.Mesh dGenMesh();


		/// <summary>
		/// マテリアル.
		/// </summary>
		protected UnityEngine.Material	m_material;
		/// <summary>
		/// テクスチャサイズ.
		/// </summary>
		protected float	m_texWid,	m_texHei;

		private cRectSpec[]	m_rectSpec;

		// モデル用
		/// <summary>
		/// The p_vertices.
		/// </summary>
		protected System.Collections.Generic.List<UnityEngine.Vector3>	p_vertices;
		/// <summary>
		/// The p_uv.
		/// </summary>
		protected System.Collections.Generic.List<UnityEngine.Vector2>	p_uv;
		/// <summary>
		/// The p_triangles.
		/// </summary>
		protected System.Collections.Generic.List<int>		p_triangles;
		/// <summary>
		/// The p_colors.
		/// </summary>
		protected System.Collections.Generic.List<UnityEngine.Color>	p_colors;
		/// <summary>
		/// The p_v0.
		/// </summary>
		protected UnityEngine.Vector3	p_v0;
		/// <summary>
		/// The p_v1.
		/// </summary>
		protected UnityEngine.Vector3	p_v1;
		/// <summary>
		/// The p_v2.
		/// </summary>
		protected UnityEngine.Vector3	p_v2;
		/// <summary>
		/// The p_v3.
		/// </summary>
		protected UnityEngine.Vector3	p_v3;
		/// <summary>
		/// The p_u0.
		/// </summary>
		protected UnityEngine.Vector2	p_u0;
		/// <summary>
		/// The p_u1.
		/// </summary>
		protected UnityEngine.Vector2	p_u1;
		/// <summary>
		/// The p_u2.
		/// </summary>
		protected UnityEngine.Vector2	p_u2;
		/// <summary>
		/// The p_u3.
		/// </summary>
		protected UnityEngine.Vector2	p_u3;

		//============================================
		//	CircleGauge用
		//============================================
		/// <summary>
		/// The m_circle gauge div.
		/// </summary>
		protected int				m_circleGaugeDiv;

		/// <summary>
		/// The m_circle gauge r.
		/// </summary>
		protected float				m_circleGaugeR;

		/// <summary>
		/// The m_circle gauge top.
		/// </summary>
		protected float				m_circleGaugeTop;
		

		/// <summary>
		/// Initializes a new instance of the <see cref="Common.cPanelBase"/> class.
		/// </summary>
		/// <param name="rectSpec">Rect spec.</param>
		/// <param name="texPath">Tex path.</param>
		/// <param name="texWid">Tex wid.</param>
		/// <param name="texHei">Tex hei.</param>
		protected cPanelBase( cRectSpec[] rectSpec, string texPath, int texWid, int texHei ) {
			m_texWid	= texWid;
			m_texHei	= texHei;
			if( texPath != null ) {
				setupMaterial( texPath );
			}
			m_rectSpec	= rectSpec;

			p_vertices	= new System.Collections.Generic.List<UnityEngine.Vector3>();
			p_uv		= new System.Collections.Generic.List<UnityEngine.Vector2>();
			p_triangles	= new System.Collections.Generic.List<int>();
			p_colors	= null;
		}

		/// <summary>
		/// Gets the rect spec.
		/// </summary>
		/// <returns>The rect spec.</returns>
		/// <param name="r">Index.</param>
		protected cRectSpec getRectSpec(int r) {
			// Range check: asserts 0 <= r < m_rectSpec.Length.
			Rebirth1_Debug.cDebug.Assert( !( r < 0 || !( r < m_rectSpec.Length ) ) , "out of range" );
			return m_rectSpec[r];
		}

		/// <summary>
		/// Setups the material.
		/// </summary>
		/// <param name="texPath">Tex path.</param>
		protected void setupMaterial( string texPath ) {
			// A .mat path is loaded as a material. A texture is wrapped in a new material with the
			// GUI shader and a white tint.
			if( System.IO.Path.GetExtension( texPath ) == ".mat" ) {

				// Materialの場合

				if( !Rebirth1.Sys.cMisc.IsAssetPath( texPath ) ) {
					// ".mat" を除外
					texPath	= texPath.Substring( 0, texPath.Length-4 );
				}
	
				m_material	= Rebirth1.Sys.cResources.Load
							( texPath, typeof(UnityEngine.Material) ) as UnityEngine.Material;
			} else {
				// Textureの場合

				// Load
				UnityEngine.Texture	tex	= Rebirth1.Sys.cResources.Load
									( texPath, typeof(UnityEngine.Texture2D) ) as UnityEngine.Texture;
				Rebirth1_Debug.cDebug.Assert( tex != null , "no texture" );

				UnityEngine.Shader	shader	= Rebirth1.Sys.cMisc.GetGUIShader();

				m_material	= new UnityEngine.Material( shader );
				m_material.mainTexture	= tex;
				m_material.color	= UnityEngine.Color.white;
			}
		}

		/// <summary>
		/// モデル用パラメータ初期化.
		/// </summary>
		protected void iniMesh() {
			p_vertices.Clear();
			p_uv.Clear();
			p_triangles.Clear();
			if( p_colors != null ) {
				p_colors.Clear();
			}
		}

		/// <summary>
		/// Ends the mesh.
		/// </summary>
		/// <param name="mesh">Mesh.</param>
		protected void endMesh( UnityEngine.Mesh mesh ) {
		}


		/// <summary>
		/// モデル作成.
		/// </summary>
		/// <returns>The mesh.</returns>
		/// <param name="mesh">Mesh.</param>
		protected UnityEngine.Mesh updateMesh( UnityEngine.Mesh mesh ) {
			UnityEngine.Vector3[]	vertices	= p_vertices.ToArray();
			UnityEngine.Vector2[]	uv			= p_uv.ToArray();
			int[]					triangles	= p_triangles.ToArray();
			int						size		= vertices.Length;
			// Every vertex gets white, so p_colors is never used when this overload builds the
			// mesh.
			UnityEngine.Color[] colors	= new UnityEngine.Color[size];
			for( int i = 0; i < size; ++i ) {
				colors[i]	= UnityEngine.Color.white;
			}
			return updateMesh( mesh, vertices, uv, triangles, colors );
		}
		/// <summary>
		/// モデル作成.
		/// </summary>
		/// <returns>The mesh.</returns>
		/// <param name="mesh">Mesh.</param>
		/// <param name="vertices">Vertices.</param>
		/// <param name="uv">U.</param>
		/// <param name="triangles">Triangles.</param>
		/// <param name="colors">Colors.</param>
		protected UnityEngine.Mesh updateMesh( UnityEngine.Mesh mesh,
											UnityEngine.Vector3[] vertices,
											UnityEngine.Vector2[] uv,
											int[] triangles,
											UnityEngine.Color[] colors ) {
			return Rebirth1.Sys.cMisc.updateMesh( mesh, vertices, uv, triangles, colors );
		}

		/// <summary>
		/// 数字用モデル作成.
		/// </summary>
		/// <returns>The mesh number.</returns>
		/// <param name="str">String.</param>
		/// <param name="numTbl">Number tbl.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		protected float makeMeshNum( string str, short[] numTbl, float x, float y, float z ) {
			UnityEngine.Vector3	v;
			v.x	= x;
			v.y	= y;
			v.z	= z;
			return makeMeshNum( str, numTbl, v );
		}
		/// <summary>
		/// 数字用モデル作成.
		/// </summary>
		/// <returns>The mesh number.</returns>
		/// <param name="str">String.</param>
		/// <param name="numTbl">Number tbl.</param>
		/// <param name="p">Position.</param>
		protected float makeMeshNum( string str, short[] numTbl, UnityEngine.Vector3 p ) {
			for( int i = 0; i < str.Length; ++i ) {
				short		idx;
				char		c	= str[i];
				// A space takes numTbl[0]'s width but adds no quad. Any non-digit other than a
				// space uses numTbl[10]. numTbl needs at least 11 entries.
				if( c	== ' ' ) {
					idx	= numTbl[0];
				} else {
					int		n	= c - '0';
					if( n >= 0 && n < 10 ) {
						idx	= numTbl[n];
					} else {
						idx	= numTbl[10];
					}
					makeMesh( idx, p );
				}
				cRectSpec	sp	= getRectSpec( idx );
				p.x	+= sp.w;
			}
			// Returns the x just past the last character, so a caller can continue drawing from
			// there.
			return p.x;
		}

		/// <summary>
		/// モデル作成.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		protected void makeMesh( int index, float x, float y, float z ) {
			cRectSpec	spec	= getRectSpec( index );
			UnityEngine.Vector3	p;
			p.x	= x;	p.y	= y;	p.z	= z;

			makeMesh( spec, p, spec.w, spec.h );
		}
		/// <summary>
		/// モデル作成.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="p">Position.</param>
		protected void makeMesh( int index, UnityEngine.Vector3 p ) {
			cRectSpec	spec	= getRectSpec( index );
			makeMesh( spec, p, spec.w, spec.h );
		}
		/// <summary>
		/// モデル作成.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="p">Position.</param>
		/// <param name="w">The width.</param>
		/// <param name="h">The height.</param>
		protected void makeMesh( int index, UnityEngine.Vector3 p, float w, float h ) {
			cRectSpec	spec	= getRectSpec( index );
			makeMesh( spec, p, w, h );
		}

		protected void makeMesh(cRectSpec spec, UnityEngine.Vector3 p, float w, float h ) {
			float	ltx	= p.x;
			// Panel y grows downward while the mesh y grows upward, hence the negation.
			float	lty	= -p.y;
			float	rbx	= ltx + w;
			float	rby	= lty - h;

			int	index	= p_vertices.Count;
			p_vertices.Add( new UnityEngine.Vector3( ltx, lty, p.z ) );
			p_vertices.Add( new UnityEngine.Vector3( rbx, lty, p.z ) );
			p_vertices.Add( new UnityEngine.Vector3( ltx, rby, p.z ) );
			p_vertices.Add( new UnityEngine.Vector3( rbx, rby, p.z ) );

			float	u0	= spec.u	/ m_texWid;
			// V is flipped because spec.v counts from the top of the texture and UV counts from
			// the bottom.
			float	v0	= 1.0f		- spec.v / m_texHei;
			float	u1	= u0			+ spec.w / m_texWid;
			float	v1	= v0			- spec.h / m_texHei;

			p_uv.Add( new UnityEngine.Vector2( u0, v0 ) );
			p_uv.Add( new UnityEngine.Vector2( u1, v0 ) );
			p_uv.Add( new UnityEngine.Vector2( u0, v1 ) );
			p_uv.Add( new UnityEngine.Vector2( u1, v1 ) );

			// Two triangles per quad over vertices in the order top-left, top-right, bottom-left,
			// bottom-right.
			p_triangles.Add( index );
			p_triangles.Add( index + 1 );
			p_triangles.Add( index + 2 );
			p_triangles.Add( index + 2 );
			p_triangles.Add( index + 1 );
			p_triangles.Add( index + 3 );
		}

		/// <summary>
		/// Gets the mesh.
		/// </summary>
		/// <returns>The mesh.</returns>
		/// <param name="obj">Object.</param>
		protected UnityEngine.Mesh getMesh( UnityEngine.GameObject obj ) {
			return Rebirth1.Sys.cMisc.GetMesh( obj );
		}

		/// <summary>
		/// Gets the material.
		/// </summary>
		/// <returns>The material.</returns>
		/// <param name="obj">Object.</param>
		protected UnityEngine.Material getMaterial( UnityEngine.GameObject obj ) {
			return Rebirth1.Sys.cMisc.GetMaterial( obj );
		}

		/// <summary>
		/// Sets the child.
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <param name="ox">The x coordinate.</param>
		/// <param name="oy">The y coordinate.</param>
		/// <param name="oz">The z coordinate.</param>
		/// <param name="parent">Parent.</param>
		public static void setChild(UnityEngine.GameObject obj,
								float ox, float oy, float oz,
								UnityEngine.GameObject parent ) {
			if( obj == null ) {
				return;
			}

			UnityEngine.Transform	t	= obj.transform;
			if( parent == null ) {
				t.parent	= null;
			} else {
				t.parent	= parent.transform;
			}
			// oy is negated for the same downward-y convention as makeMesh; scale is reset to one.
			t.localPosition	= new UnityEngine.Vector3( ox, -oy, oz );
			t.localScale	= UnityEngine.Vector3.one;
		}

		/// <summary>
		/// Generates the object.
		/// </summary>
		/// <returns>The object.</returns>
		/// <param name="name">Name.</param>
		/// <param name="genMesh">Gen mesh.</param>
		protected UnityEngine.GameObject generateObj(string name, dGenMesh genMesh ) {
			UnityEngine.Mesh	mesh	= genMesh();
			UnityEngine.GameObject	obj	= Rebirth1.Sys.cObjUtil.GenerateObj( name, m_material, mesh );
			return obj;
		}


		/// <summary>
		/// モデル作成.
		/// </summary>
		/// <returns>The mesh circle gauge l.</returns>
		/// <param name="mesh">Mesh.</param>
		/// <param name="rate">Rate.</param>
		/// <param name="sp">Sp.</param>
		protected UnityEngine.Mesh genMeshCircleGaugeL( UnityEngine.Mesh mesh,
														float rate,
														cRectSpec sp ) {
			iniMesh();

			float	st	= m_circleGaugeTop;
			// rate 1 is a full turn; e.g. rate 0.5 with 16 divisions gives 9 rim points from top
			// to halfway.
			float	ed	= m_circleGaugeTop + (UnityEngine.Mathf.PI*2) * rate;
			float	ds	= (UnityEngine.Mathf.PI*2) / m_circleGaugeDiv;

			UnityEngine.Vector3		v	= UnityEngine.Vector3.zero;
			UnityEngine.Vector3		v0	= UnityEngine.Vector3.zero;

			p_vertices.Add( v0 );

			UnityEngine.Vector2		uv, uv0;
			// The centre vertex samples the middle of the rect, and rim UVs are offset by the same
			// pixel radius.
			uv0.x	= (sp.u + sp.w/2) / m_texWid;
			uv0.y	= 1.0f - (sp.v + sp.h/2) / m_texHei;
			p_uv.Add( uv0 );

			bool rem = false;
			// The last step is clamped to ed and emitted once, so the fan ends exactly at the rate
			// angle. This needs m_circleGaugeDiv > 0.
			while( true ) {
				

				float	x	= m_circleGaugeR * UnityEngine.Mathf.Cos(st);
				float	y	= m_circleGaugeR * UnityEngine.Mathf.Sin(st);
				v.x	= v0.x + x;
				v.y	= v0.y + y;
				p_vertices.Add( v );

				uv.x	= uv0.x + x / m_texWid;
				uv.y	= uv0.y - y / m_texHei;
				p_uv.Add( uv );

				if( rem ) {
					break;
				}

				st	+= ds;
				if( st >= ed ) {
					st	= ed;
					rem	= true;
				
				}
			}

			// Triangles fan from centre 0. The winding is opposite to the R version because that
			// version mirrors x.
			for( int i = 1, num = p_vertices.Count-1; i < num; ++i ) {
				p_triangles.Add( i );
				p_triangles.Add( 0 );
				p_triangles.Add( i+1 );
			}

			endMesh( mesh );
			mesh	= updateMesh( mesh );

			return mesh;
		}

		/// <summary>
		/// モデル作成.
		/// </summary>
		/// <returns>The mesh circle gauge r.</returns>
		/// <param name="mesh">Mesh.</param>
		/// <param name="rate">Rate.</param>
		/// <param name="sp">Sp.</param>
		protected UnityEngine.Mesh genMeshCircleGaugeR( UnityEngine.Mesh mesh,
														float rate,
														cRectSpec sp ) {
			iniMesh();

			float	st	= m_circleGaugeTop;
			float	ed	= m_circleGaugeTop + (UnityEngine.Mathf.PI*2) * rate;
			float	ds	= (UnityEngine.Mathf.PI*2) / m_circleGaugeDiv;

			UnityEngine.Vector3		v	= UnityEngine.Vector3.zero;
			UnityEngine.Vector3		v0	= UnityEngine.Vector3.zero;

			p_vertices.Add( v0 );

			UnityEngine.Vector2		uv, uv0;
			uv0.x	= (sp.u + sp.w/2) / m_texWid;
			uv0.y	= 1.0f - (sp.v + sp.h/2) / m_texHei;
			p_uv.Add( uv0 );

			bool rem = false;
			while( true ) {
				
				// Mirrored x, so the gauge runs the other way round from the L version.
				float	x	= -m_circleGaugeR * UnityEngine.Mathf.Cos(st);
				float	y	= m_circleGaugeR * UnityEngine.Mathf.Sin(st);
				v.x	= v0.x + x;
				v.y	= v0.y + y;
				p_vertices.Add( v );

				uv.x	= uv0.x + x / m_texWid;
				uv.y	= uv0.y - y / m_texHei;
				p_uv.Add( uv );

				if( rem ) {
					break;
				}

				st	+= ds;
				if( st >= ed ) {
					st	= ed;
					rem	= true;
				
				}
			}

			for( int i = 1, num = p_vertices.Count-1; i < num; ++i ) {
				p_triangles.Add( i );
				p_triangles.Add( i+1 );
				p_triangles.Add( 0 );
			}

			endMesh( mesh );
			mesh	= updateMesh( mesh );

			return mesh;
		}

		/// <summary>
		/// 数値用モデル作成.
		/// </summary>
		/// <returns>The mesh number.</returns>
		/// <param name="mesh">Mesh.</param>
		/// <param name="str">String.</param>
		/// <param name="numTbl">Number tbl.</param>
		/// <param name="p">Position.</param>
		protected UnityEngine.Mesh genMeshNum( UnityEngine.Mesh mesh,
														string str, short[] numTbl, UnityEngine.Vector3 p ) {
			iniMesh();

			makeMeshNum( str, numTbl, p );

			endMesh( mesh );
			return updateMesh( mesh );
		}
	}
		
}
