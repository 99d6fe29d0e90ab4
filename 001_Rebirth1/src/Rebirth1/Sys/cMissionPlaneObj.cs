/*
 * Draws one or more textured quads as a single GUI3D mesh, each showing one pixel rectangle of a
 * shared texture. init stores the rectangles and the inverse texture size. SetupUv picks a
 * rectangle per quad, builds UVs and resets colors, and must run before GenerateObj because it
 * sets the vertex count. GenMesh and UpdateMesh copy positions and sizes, and GenMeshSub turns
 * them into vertices and triangles using the origins saved by GenMesh.
 */
using UnityEngine;
using Rebirth1_Debug;

namespace Rebirth1.Sys {
    public class cMissionPlaneObj {
        
		private const int   VERT_H_COUNT=2;
		private const int	VERT_V_COUNT=2;
		private const int	VERT_COUNT=(VERT_V_COUNT)*(VERT_H_COUNT);
		private const int	TRI_VERT_COUNT=6;

		private const string	RES_LOCATION="Sys/";

		private Texture		m_texture;
		private Vector2[]	m_uv;

        private eOriginIs[]   m_OriginIs;

        private Vector3[]		m_Vertices;

        private Vector3[]       m_Position;
        private Vector2[]		m_Size;

		private Rect[]		m_Area;
		private int[]		m_AreaIdx;
		private int			m_VertexNum;

		private float		m_rw;
		private float		m_rh;

		private Material	m_material;

		private int[]		m_Triangles;

		private Color[]		m_Colors=	{
								Color.white,
								Color.white,
								Color.white,
								Color.white
							};

		/// <summary>
		/// Covers one quad: vertex 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right.
		/// GenMeshSub offsets it by four per quad, so quad 2 gets 8,9,10,10,9,11.
		/// </summary>
		private int[] TRIANGLES={
								0,1,2,
								2,1,3
							};

		public cMissionPlaneObj()
		{
			Texture tex=Resources.Load(RES_LOCATION+"cm_win") as Texture;
			init(tex,new Rect[]{new Rect(0,0,1,1)});
		}

		public cMissionPlaneObj(Texture tex)
		{
			init(tex,new Rect[]{new Rect(0,0,tex.width,tex.height)});
		}

		public cMissionPlaneObj(Texture tex,Rect r)
		{
			init(tex,new Rect[]{r});
		}

		public cMissionPlaneObj(Texture tex,Rect[] r)
		{
			init(tex,r);
		}

		/// <summary>
		/// id is the quad number. Each quad owns four consecutive entries, in the vertex corner
		/// order.
		/// </summary>
		public void SetColor(int id,Color c1,Color c2,Color c3,Color c4)
		{
			m_Colors[id*4]=c1;
			m_Colors[id*4+1]=c2;
			m_Colors[id*4+2]=c3;
			m_Colors[id*4+3]=c4;
		}

		public void SetColors(Color c1,Color c2,Color c3,Color c4)
		{
			for(int i=0;i<m_VertexNum;i+=4)
			{
				m_Colors[i]=c1;
				m_Colors[i+1]=c2;
				m_Colors[i+2]=c3;
				m_Colors[i+3]=c4;
			}
		}

		/// <summary>
		/// Resets every color to white, so colors set before this call are lost. The number of
		/// indices must equal the number of quads generated later.
		/// </summary>
		public void SetupUv(int[] idx)
		{
			int num=idx.Length;
			m_AreaIdx=new int[num];
			for(int i=0;i<num;i++)
			{
				m_AreaIdx[i]=idx[i];
			}
		
			m_VertexNum=VERT_COUNT*num;
 			m_uv=new Vector2[m_VertexNum];
  			m_Colors=new Color[m_VertexNum];

			int vidx=0;
			int cidx=0;
			for(int p=0;p<num;p++)
			{
				// The rect is in pixels, measured from the top of the texture. For example,
				// (64,32,64,32) on a 256 by 128 texture gives u 0.25 to 0.5, and v 0.75 at the top
				// to 0.5 at the bottom.
				Rect r=m_Area[idx[p]];
				float x=r.x*m_rw;
				float y=r.y*m_rh;
				float w=r.width*m_rw;
				float h=r.height*m_rh;

				float[] posheri={x,x+w};
				float[] posvert={(1-y),(1-y-h)};

				for(int i=0;i<VERT_V_COUNT;i++)
				{
					for(int j=0;j<VERT_H_COUNT;j++)
					{
 						m_uv[vidx++]=new Vector2(posheri[j],posvert[i]);
					}
				}

				for(int i=0;i<VERT_COUNT;i++)
				{
					m_Colors[cidx++]=Color.white;
				}
			}
		}

		public void SetupUv(int idx)
		{
			SetupUv(new int[]{idx});
		}

		private void init(Texture tex,Rect[] r)
		{
			int num=r.Length;
			m_Area=new Rect[num];
			for(int i=0;i<num;i++)
			{
				m_Area[i]=r[i];
			}
			
			m_texture=tex;
			m_rw=1.0f/tex.width;
			m_rh=1.0f/tex.height;

			Shader sdr=Shader.Find("GUI3D/Alpha Blend Back");
			cDebug.Assert(sdr!=null,"no shader");
		
			m_material=new Material(sdr);
			m_material.color=Color.white;
			m_material.mainTexture=m_texture;
		}

		public GameObject GenerateObj(Vector3[] p,Vector2[] s,eOriginIs[] originIs)
		{	
			GameObject obj=new GameObject();
			obj.layer=eLayer.GUI3D;

			MeshFilter meshFilter=obj.AddComponent<MeshFilter>();
			meshFilter.sharedMesh=GenMesh(p,s,originIs);
			MeshRenderer renderer=obj.AddComponent<MeshRenderer>();

			renderer.sharedMaterial=m_material;
			renderer.castShadows=false;
			renderer.receiveShadows=false;	
			return obj;
		}

		public GameObject GenerateObj(Vector3 p,Vector2 s,eOriginIs originIs)
		{
			return GenerateObj(new Vector3[]{p},new Vector2[]{s},new eOriginIs[]{originIs});
		}

		private void MeshInfoCopy(Vector3[] p,Vector2[] s)
		{
            m_Position=new Vector3[p.Length];
			for(int i=0;i<p.Length;i++)
			{
				m_Position[i]=p[i];
			}

            m_Size=new Vector2[s.Length];
			for(int i=0;i<p.Length;i++)
			{
				m_Size[i]=s[i];
			}
		}

		/// <summary>
		/// Places each quad at its position plus the box cMisc gives for its size and origin, with
		/// z taken from the position. Quad p uses vertices 4p to 4p+3.
		/// </summary>
		private void GenMeshSub()
		{
			int num=m_Position.Length;

 			m_Vertices=new Vector3[m_VertexNum];
			m_Triangles=new int[num*TRI_VERT_COUNT];

			int vidx=0;
			int tidx=0;

			for(int p=0;p<num;p++)
			{
 				// m_OriginIs is set only by GenMesh, so UpdateMesh cannot pass more quads than
 				// GenMesh did.
 				float left=cMisc.GetLeft(m_Size[p].x,m_OriginIs[p]);
				float right=left+m_Size[p].x;
            	float top=cMisc.GetTop(m_Size[p].y,m_OriginIs[p]);
            	float bottom=top-m_Size[p].y;

				float[] posheri={m_Position[p].x+left,m_Position[p].x+right};
				float[] posvert={m_Position[p].y+top,m_Position[p].y+bottom};

				for(int i=0;i<VERT_V_COUNT;i++)
				{
					for(int j=0;j<VERT_H_COUNT;j++)	
					{
						m_Vertices[vidx++]=new Vector3(posheri[j],posvert[i],m_Position[p].z);	
					}
				}

				for(int i=0;i<TRI_VERT_COUNT;i++)
				{
					m_Triangles[tidx++]=TRIANGLES[i]+p*VERT_COUNT;
				}
			}	
		}

        private Mesh GenMesh(Vector3[] p,Vector2[] s,eOriginIs[] originIs)
		{
			int num=originIs.Length;
			m_OriginIs=new eOriginIs[num];
			for(int i=0;i<num;i++)
			{
				m_OriginIs[i]=originIs[i];
			}

			MeshInfoCopy(p,s);
			GenMeshSub();

			Mesh mesh=new Mesh();
			mesh.vertices=m_Vertices;
			mesh.uv=m_uv;
			mesh.colors=m_Colors;
			mesh.triangles=m_Triangles;

			mesh.RecalculateBounds();
			mesh.Optimize();
			return mesh;
		}

		public void UpdateMesh(GameObject obj,Vector3[] p,Vector2[] s)
		{
			MeshInfoCopy(p,s);
			GenMeshSub();
			
			MeshFilter meshFilter=(MeshFilter)obj.GetComponent(typeof(MeshFilter));
			
  			meshFilter.mesh.Clear();
            meshFilter.mesh.vertices=m_Vertices;
  			meshFilter.mesh.uv=m_uv;
   			meshFilter.mesh.colors=m_Colors;
  			meshFilter.mesh.triangles=m_Triangles;

			meshFilter.mesh.RecalculateBounds();
 			meshFilter.mesh.Optimize();
		}

		/// <summary>
		/// Rebuilds from the stored positions and sizes after UV or color changes. Editing the
		/// arrays returned by Positions or Sizes and then calling this moves the quads.
		/// </summary>
		public void UpdateMesh(GameObject obj)
		{
			GenMeshSub();
			
			MeshFilter meshFilter=(MeshFilter)obj.GetComponent(typeof(MeshFilter));
			
  			meshFilter.mesh.Clear();
            meshFilter.mesh.vertices=m_Vertices;
  			meshFilter.mesh.uv=m_uv;
   			meshFilter.mesh.colors=m_Colors;
  			meshFilter.mesh.triangles=m_Triangles;

			meshFilter.mesh.RecalculateBounds();
 			meshFilter.mesh.Optimize();
		}

		// Accessor *************************************************

		public Texture texture
		{
			get
			{
				return m_texture;
			}
			// Swaps only the material texture. UVs keep using the size taken in init.
			set
			{
				m_texture=value;
				m_material.mainTexture=m_texture;
			}
		}

		public Vector2[] Sizes
		{
			get
			{
				return m_Size;
			}
		}

		public Vector3[] Positions
		{
			get
			{
				return m_Position;
			}
		}

		public Color[] colors
		{
			get
			{
				return m_Colors;
			}
		}

		private static cMissionPlaneObj	s_default;
	
		public static void Setup()
		{
			s_default=new cMissionPlaneObj();
		}

		public static void Remove()
		{
			Resources.UnloadAsset(s_default.texture);
			s_default=null;
		}
	}
}
