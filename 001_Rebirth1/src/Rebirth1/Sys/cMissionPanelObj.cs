/*
 * Builds a bordered panel mesh on the GUI3D layer as one 36-vertex mesh: corner and edge quads for
 * a frame, an inner quad with its own colors, and a shadow strip along the right and bottom. init
 * works out the texture coordinates once from pixel margins and makes the material. GenerateObj
 * calls GenMesh to place vertices for a size and origin, and UpdateMesh later resizes using the
 * origin stored by GenMesh. A static default instance made by Setup serves Generate.
 */
using UnityEngine;
using Rebirth1_Debug;

namespace Rebirth1.Sys {
    public class cMissionPanelObj {
		/// <summary>
		/// Vertices used only by the inner quad: 16 top-left, 17 top-right, 18 bottom-left, 19
		/// bottom-right. SetInnerColor gives each its own color and the quad blends between them.
		/// </summary>
		public const int	INNER_COL_1=16;     
        public const int    INNER_COL_2=17;     
        public const int    INNER_COL_3=18;     
        public const int    INNER_COL_4=19;     

        /// <summary>
        /// First vertex of each frame corner quad, whose other corners are at +1, +4 and +5: 0
        /// top-left, 2 top-right, 8 bottom-left, 10 bottom-right.
        /// </summary>
        public const int    OUTER_COL_1=0;     
        public const int    OUTER_COL_2=2;     
        public const int    OUTER_COL_3=8;     
        public const int    OUTER_COL_4=10;     

        private const int   VERT_H_COUNT=5;
		private const int	VERT_V_COUNT=5;
		private const int	VERT_COUNT=36;

		private const string	RES_LOCATION="Sys/";

		private int[]		m_tmargin;
		private int[]		m_vmargin;

		private Texture		m_texture;
		private Vector2[]	m_uv;

        private eOriginIs   m_OriginIs;
		private float 		m_PanelWidth;
		private float 		m_PanelHeight;

		private Material	m_material;

		private Color[]		COLORS=	{
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white,
								Color.white
							};

		/// <summary>
		/// Shared by every instance. Frame quads use vertices 0-15, the inner quad 16-19, and
		/// shadow quads 20-35, so shadow colors stay apart from frame colors. Every quad is two
		/// triangles in top-left, top-right, bottom-left / bottom-left, top-right, bottom-right
		/// order.
		/// </summary>
		private static int[] TRIANGLES={
								/*	up  */
								0,1,4,
								4,1,5,
								1,2,5,
								5,2,6,
								2,3,6,
								6,3,7,
								/*  shadow  */
								20,21,22,
								22,21,23,
								/*  left  */
								4,5,8,
								8,5,9,
								16,17,18,
								18,17,19,
								/*  right  */
								6,7,10,
								10,7,11,
								22,23,24,
								24,23,25,
								/*  down  */
								8,9,12,
								12,9,13,
								9,10,13,
								13,10,14,
								10,11,14,
								14,11,15,
								/*  shadow  */
								24,25,29,
								29,25,30,
								26,27,31,
								31,27,32,
								27,28,32,
								32,28,33,
								28,29,33,
								33,29,34,
								29,30,34,
								34,30,35
							};

		public void SetInnerColor(Color c1,Color c2,Color c3,Color c4)
		{
			COLORS[INNER_COL_1]=c1;
			COLORS[INNER_COL_2]=c2;
			COLORS[INNER_COL_3]=c3;
			COLORS[INNER_COL_4]=c4;
		}

		/// <summary>
		/// Paints all four vertices of each corner quad. Edge quads share vertices with two
		/// corners, so each edge fades from one corner color to the next.
		/// </summary>
		public void SetOuterColor(Color c1,Color c2,Color c3,Color c4)
		{
            COLORS[OUTER_COL_1]=c1;
			COLORS[0+1]=c1;
			COLORS[0+4]=c1;
			COLORS[0+5]=c1;

            COLORS[OUTER_COL_2]=c2;
			COLORS[2+1]=c2;
			COLORS[2+4]=c2;
			COLORS[2+5]=c2;
					
            COLORS[OUTER_COL_3]=c3;
			COLORS[8+1]=c3;
			COLORS[8+4]=c3;
			COLORS[8+5]=c3;

            COLORS[OUTER_COL_4]=c4;
			COLORS[10+1]=c4;
			COLORS[10+4]=c4;
			COLORS[10+5]=c4;
		}

		/// <summary>
		/// c2 fills the shadow quad beside the top-right corner (20-23) and c3 the one under the
		/// bottom-left corner (26, 27, 31, 32). c4 takes every other shadow vertex, so both strips
		/// fade into c4 toward the bottom-right.
		/// </summary>
		public void SetShadowColor(Color c2,Color c3,Color c4)
		{
			COLORS[20]=c2;
			COLORS[20+1]=c2;
			COLORS[20+2]=c2;
			COLORS[20+3]=c2;

			COLORS[20+6]=c3;
			COLORS[20+7]=c3;
			COLORS[20+11]=c3;
			COLORS[20+12]=c3;

			COLORS[20+4]=c4;
			COLORS[20+5]=c4;
			COLORS[20+8]=c4;
			COLORS[20+9]=c4;
			COLORS[20+10]=c4;
			COLORS[20+13]=c4;
			COLORS[20+14]=c4;
			COLORS[20+15]=c4;
		}
	
		public cMissionPanelObj()
		{
			Texture tex=Resources.Load(RES_LOCATION+"cm_win") as Texture;
			// Order, as init and GenMesh read it: left border, right border, top border, bottom
			// border, right shadow width, bottom shadow height. Both texture and position margins
			// get these values, so borders keep their pixel size in world units.
			int[] margin={	24,12,
							24,12,
							12,12
						};
			init(tex,margin,margin);
		}

		public cMissionPanelObj(Texture tex,int[] margin)
		{
			init(tex,margin,margin);
		}

		public cMissionPanelObj(Texture tex,int[] tmargin,int[] vmargin)
		{
			init(tex,tmargin,vmargin);
		}

		/// <summary>
		/// Keeps the margin arrays by reference. Later edits to them change the next GenMesh or
		/// UpdateMesh layout but not the texture coordinates computed here. Each array needs six
		/// entries.
		/// </summary>
		private void init(Texture tex,int[] tmargin,int[] vmargin)
		{
			m_texture=tex;
			m_tmargin=tmargin;
			m_vmargin=vmargin;

			float tw=tex.width;
			float th=tex.height;

			// u at the five column edges. For example, a 64-pixel-wide texture with the default
			// margins gives 0, 0.375, 0.625, 0.8125, 1.
			float[] posheri={
						0.0f,
						m_tmargin[0]/tw,
						(tw-m_tmargin[1]-m_tmargin[4])/tw,
						(tw-m_tmargin[4])/tw,
						1.0f	};
			
			float[] posvert={
						1.0f,
						(th-m_tmargin[2])/th,
						(m_tmargin[3]+m_tmargin[5])/th,
						(m_tmargin[5])/th,
						0	};

			m_uv=new Vector2[VERT_COUNT];

			int idx=0;	// from up to down left to right

			// Order of vertices: the 4x4 frame grid (index y*4+x), then the inner 2x2, then
			// columns 3-4 of rows 0-2, then all five columns of rows 3-4. GenMesh and UpdateMesh
			// emit positions in this same order, so TRIANGLES and COLORS line up.
			for(int y=0;y<(VERT_V_COUNT-1);y++)
			{
				for(int x=0;x<(VERT_H_COUNT-1);x++)	
				{
					m_uv[idx++]=new Vector2(posheri[x],posvert[y]);    
				}
			}	

			for(int y=1;y<(VERT_V_COUNT-2);y++)
			{
				for(int x=1;x<(VERT_H_COUNT-2);x++)	
				{
					m_uv[idx++]=new Vector2(posheri[x],posvert[y]);    
				}
			}	
	
			for(int y=0;y<(VERT_V_COUNT-2);y++)
			{
				for(int x=(VERT_H_COUNT-2);x<VERT_H_COUNT;x++)	
				{
					m_uv[idx++]=new Vector2(posheri[x],posvert[y]);    
				}
			}

			for(int y=(VERT_V_COUNT-2);y<VERT_V_COUNT;y++)
			{
				for(int x=0;x<(VERT_H_COUNT);x++)	
				{
					m_uv[idx++]=new Vector2(posheri[x],posvert[y]);    
				}
			}

			Shader sdr=Shader.Find("GUI3D/Alpha Blend Back");
			cDebug.Assert(sdr!=null,"no shader");
		
			m_material=new Material(sdr);
			m_material.color=Color.white;
			m_material.mainTexture=m_texture;
		}

		public GameObject GenerateObj(float wid,float hei,eOriginIs originIs)
		{
			GameObject obj=new GameObject();
			obj.layer=eLayer.GUI3D;

			MeshFilter meshFilter=obj.AddComponent<MeshFilter>();
			meshFilter.sharedMesh=GenMesh(wid,hei,originIs);
			MeshRenderer renderer=obj.AddComponent<MeshRenderer>();

			renderer.sharedMaterial=m_material;
			renderer.castShadows=false;
			renderer.receiveShadows=false;	
			return obj;
		}

        /// <summary>
        /// Records the origin and size. UpdateMesh reuses this origin, so with several objects from
        /// one instance it follows the one generated last.
        /// </summary>
        private Mesh GenMesh(float wid,float hei,eOriginIs originIs)
		{
			Vector3[] position=new Vector3[VERT_COUNT];

            m_OriginIs=originIs;
            m_PanelWidth=wid;
            m_PanelHeight=hei;

            float left=cMisc.GetLeft(wid,originIs);
            float right=left+wid;
            float top=cMisc.GetTop(hei,originIs);
            float bottom=top-hei;

			// With the default margins and wid 200, columns sit at left, left+24, left+176,
			// left+188 and left+200. A width below vmargin[0]+vmargin[1]+vmargin[4] makes the
			// middle columns cross.
			float[] posheri={
						left,
						left+m_vmargin[0],
						right-m_vmargin[1]-m_vmargin[4],
						right-m_vmargin[4],
						right	};
			
			float[] posvert={
						top,
						top-m_vmargin[2],
						bottom+m_vmargin[3]+m_vmargin[5],
						bottom+m_vmargin[5],
						bottom	};

			int idx=0;

			for(int y=0;y<(VERT_V_COUNT-1);y++)
			{
				for(int x=0;x<(VERT_H_COUNT-1);x++)
				{
					position[idx++]=new Vector3(posheri[x],posvert[y]); 
				}
			}		

			for(int y=1;y<(VERT_V_COUNT-2);y++)
			{
				for(int x=1;x<(VERT_H_COUNT-2);x++)	
				{
					position[idx++]=new Vector3(posheri[x],posvert[y]);
				}
			}	
	
			for(int y=0;y<(VERT_V_COUNT-2);y++)
			{
				for(int x=(VERT_H_COUNT-2);x<VERT_H_COUNT;x++)	
				{
					position[idx++]=new Vector3(posheri[x],posvert[y]);   
				}
			}

			for(int y=(VERT_V_COUNT-2);y<VERT_V_COUNT;y++)
			{
				for(int x=0;x<(VERT_H_COUNT);x++)	
				{
					position[idx++]=new Vector3(posheri[x],posvert[y]);    
				}
			}

			Mesh mesh=new Mesh();
			mesh.vertices=position;
			mesh.uv=m_uv;
			mesh.colors=COLORS;
			mesh.triangles=TRIANGLES;

			mesh.RecalculateBounds();
			mesh.Optimize();
			return mesh;
		}

		/// <summary>
		/// Recomputes positions for a new size with the stored origin. Color setter changes made
		/// since the last build are sent too. obj must carry a MeshFilter.
		/// </summary>
		public void UpdateMesh(GameObject obj,float wid,float hei)
		{
			Vector3[] position=new Vector3[VERT_COUNT];

            m_PanelWidth=wid;
            m_PanelHeight=hei;

            float left=cMisc.GetLeft(wid,m_OriginIs);
            float right=left+wid;
            float top=cMisc.GetTop(hei,m_OriginIs);
            float bottom=top-hei;

			float[] posheri={
						left,
						left+m_vmargin[0],
						right-m_vmargin[1]-m_vmargin[4],
						right-m_vmargin[4],
						right	};
			
			float[] posvert={
						top,
						top-m_vmargin[2],
						bottom+m_vmargin[3]+m_vmargin[5],
						bottom+m_vmargin[5],
						bottom	};

			int idx=0;

			for(int y=0;y<(VERT_V_COUNT-1);y++)
			{
				for(int x=0;x<(VERT_H_COUNT-1);x++)
				{
					position[idx++]=new Vector3(posheri[x],posvert[y]); 
				}
			}		

			for(int y=1;y<(VERT_V_COUNT-2);y++)
			{
				for(int x=1;x<(VERT_H_COUNT-2);x++)	
				{
					position[idx++]=new Vector3(posheri[x],posvert[y]);
				}
			}	
	
			for(int y=0;y<(VERT_V_COUNT-2);y++)
			{
				for(int x=(VERT_H_COUNT-2);x<VERT_H_COUNT;x++)	
				{
					position[idx++]=new Vector3(posheri[x],posvert[y]);   
				}
			}

			for(int y=(VERT_V_COUNT-2);y<VERT_V_COUNT;y++)
			{
				for(int x=0;x<(VERT_H_COUNT);x++)	
				{
					position[idx++]=new Vector3(posheri[x],posvert[y]);    
				}
			}

			MeshFilter meshFilter=(MeshFilter)obj.GetComponent(typeof(MeshFilter));
			
  			meshFilter.mesh.Clear();
            meshFilter.mesh.vertices=position;
  			meshFilter.mesh.uv=m_uv;
   			meshFilter.mesh.colors=COLORS;
  			meshFilter.mesh.triangles=TRIANGLES;

			meshFilter.mesh.RecalculateBounds();
 			meshFilter.mesh.Optimize();
		}

		// Accessor ***********************************************

		public Texture texture
		{
			get
			{
				return m_texture;
			}
		}

		public int[] margin
		{
			get
			{
				return m_tmargin;
			}
		}

		public int[] vmargin
		{
			get
			{
				return m_vmargin;
			}
		}
		
		public float Width
		{
			get
			{
				return m_PanelWidth;
			}
		}

		public float Height
		{
			get
			{
				return m_PanelHeight;
			}
		}

		public Color[] colors
		{
			get
			{
				return COLORS;
			}
		}
			
		public Color	InnerColor
		{
			get
			{
				return COLORS[INNER_COL_1];
			}
		}

		public Color	OuterColor
		{
			get
			{
				return COLORS[OUTER_COL_1];
			}
		}

		private static cMissionPanelObj	s_default;
	
		/// <summary>
		/// Generate needs Setup first. Remove unloads the texture and clears the instance, so
		/// Generate then fails until Setup runs again.
		/// </summary>
		public static void Setup()
		{
			s_default=new cMissionPanelObj();
		}

		public static void Remove()
		{
			Resources.UnloadAsset(s_default.texture);
			s_default=null;
		}

		public static GameObject Generate(float wid,float hei,eOriginIs originIs)
		{
			return s_default.GenerateObj(wid,hei,originIs);
		}
	}
}
