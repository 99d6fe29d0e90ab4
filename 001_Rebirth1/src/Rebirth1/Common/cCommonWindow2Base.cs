/*
 * Builds a resizable window mesh from nine atlas parts laid out as a 3x3 grid; corners keep their
 * size while the edges and centre stretch to the requested width and height. The constructor reads
 * each part's atlas info once and derives the natural corner sizes and the minimum size.
 * generateObj computes each cell's centre, stretch length and texture size, feeds the nine cells
 * in row-major order to the shared cCommonAtlas between initMakeMesh and updateMakeMesh, and wraps
 * the resulting mesh in a GameObject.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cCommonWindow2Base
	{
		// tl tc tr
		// ml mc mr
		// bl bc br

		private	const	int		LT	= 0;
		private	const	int		CT	= 1;
		private	const	int		RT	= 2;
		private	const	int		LM	= 3;
		private	const	int		CM	= 4;
		private	const	int		RM	= 5;
		private	const	int		LB	= 6;
		private	const	int		CB	= 7;
		private	const	int		RB	= 8;

		private	cCommonAtlas	m_atlas;
		private	string			m_objName;
		private	cAtlasInfo[]	m_info;			// original atlas info
		private	int[]			o_texWid;
		private	int[]			o_texHei;		// original texture wid and hei
		private	int				m_minWid;
		private	int				m_minHei;		// minimum wid and hei
		private	int[]			t_texWid;
		private	int[]			t_texHei;		// target texture wid and hei
		private	float[]			p_xPos;			// horizontal position {L, C, R}
		private	float[]			p_yPos;			// vertical position {T, M, B}
		private	float[]			p_wid;			// horizontal stretch length {L, C, R}
		private	float[]			p_hei;			// vertical stretch length {T, M, B}

		/// <summary>
		/// Part names are the body with 0 to 8 appended, e.g. "win_t0" for top-left through
		/// "win_t8" for bottom-right.
		/// </summary>
		public cCommonWindow2Base(string objName,  string texNameBody)	// a tile made of 9 parts
		{
			string[]	texName = new string[9];
			for(int i=0; i<9; i++){
				texName[i] = string.Format("{0}{1}", texNameBody, i);
			}

			init(objName, texName);
		}

		/// <summary>
		/// Expects nine names, ordered like the LT..RB indices.
		/// </summary>
		public cCommonWindow2Base(string objName, string[] texName)	// each part has dofferent texture	
		{
			init(objName, texName);
		}

		private void init(string objName, string[] texName)
		{
			m_objName	= objName;
			m_atlas		= cCommonAtlas.instance;
			m_info		= new cAtlasInfo[9];
			for(int i=0; i<9; i++){
				cAtlasInfo	inf;
				inf	= m_atlas.GetInfo(texName[i]);
				m_info[i] = new cAtlasInfo(inf);
			}

			// Natural column widths come from the top row and row heights from the left column;
			// they are kept here because generateObj overwrites the sizes stored in m_info.
			o_texWid	= new int[]{m_info[LT].texWid, m_info[CT].texWid, m_info[RT].texWid}; 
			o_texHei	= new int[]{m_info[LT].texHei, m_info[LM].texHei, m_info[LB].texHei};
			m_minWid	= o_texWid[0] + o_texWid[1] + o_texWid[2];
			m_minHei	= o_texHei[0] + o_texHei[1] + o_texHei[2];
			t_texWid	= new int[3];
			t_texHei	= new int[3];
			p_xPos		= new float[3];
			p_yPos		= new float[3];
			p_wid		= new float[3];
			p_hei		= new float[3];
		}

		public GameObject generateObj(float wid, float hei, eOriginIs originIs)
		{
			int[]	tWid	= o_texWid;
			int[]	tHei	= o_texHei;
			// Only the centre column and middle row get a stretch length; the other entries stay
			// 0, so corners never stretch and each edge stretches only along its length.
			p_wid[CT]		= wid - tWid[LT] - tWid[RT];
			p_hei[1]		= hei - tHei[0] - tHei[2];

			// Below the natural width, the side columns shrink by wid/m_minWid to at least 1 pixel
			// and the centre gets the rest with no stretch: sides of 16 and 16 with a centre of 8
			// (minimum 40) become 8, 8 and 4 at width 20.
			if(wid < m_minWid){
				// Too small width
				float	rate	= wid / m_minWid;
				tWid			= t_texWid;
				int	w			= (int)(o_texWid[LT] * rate);
				if(w == 0){		w = 1;		}
				tWid[LT]		= w;
				w				= (int)(o_texWid[RT] * rate);
				if(w == 0){		w = 1;		}
				tWid[RT]		= w;
				tWid[CT]		= (int)(wid - tWid[0] - tWid[2]);
				p_wid[CT]		= 0;
			}

			if(hei < m_minHei){
				// Too small height
				float	rate	= hei / m_minHei;
				tHei			= t_texHei;
				int	h			= (int)(o_texHei[0] * rate);
				if(h == 0){		h = 1;			}
				tHei[0]			= h;
				h				= (int)(o_texHei[2] * rate);
				if(h == 0){		h = 1;			}
				tHei[2]			= h;
				tHei[1]			= (int)(hei - tHei[0] - tHei[2]);
				p_hei[1]		= 0;
			}


			// Cell centres, measured from the window's left and top edges.
			p_xPos[LT]	= tWid[LT] * 0.5f;
			p_xPos[CT]	= wid * 0.5f;
			p_xPos[RT]	= wid - (tWid[RT] * 0.5f);
			p_yPos[0]	= tHei[0] * 0.5f;
			p_yPos[1]	= hei * 0.5f;
			p_yPos[2]	= hei - (tHei[2] * 0.5f);

			cAtlasMeshSpec	spec = new cAtlasMeshSpec(string.Empty, eOriginIs.CENTER, 0f, 0f, false);

			float	left	= cMisc.GetLeft(wid, originIs);
			float	top		= cMisc.GetTop(hei, originIs);
			Vector3	org		= Vector2.zero;

			int		iInf	= 0;	// information index

			m_atlas.initMakeMesh();

			for(int y=0; y<3; y++){
				org.y		= top - p_yPos[y];
				spec.hei	= p_hei[y];
				int	texHei	= tHei[y];

				for(int x=0; x<3; x++){
					org.x		= left + p_xPos[x];
					spec.org	= org;
					spec.wid	= p_wid[x];
					// Only cells with some stretch are marked to tile.
					spec.tile	= ((spec.wid != 0) || (spec.hei != 0));

					cAtlasInfo	inf	= m_info[iInf];
					// The part's size is set to this build's column width and row height before
					// makeMesh.
					inf.texHei		= texHei;
					inf.texWid		= tWid[x];

					m_atlas.makeMesh(inf, spec);

					iInf++;
				}
			}

			Mesh	mesh	= m_atlas.updateMakeMesh(null);
			Material	mat	= m_atlas.material;

			GameObject ret	= cObjUtil.GenerateObj(m_objName, mat, mesh);
			if(Rebirth1_Debug.cDebugSetting.isMenuItem == false){
				ret.AddComponent<mbCommonWindow>();
			}
			return ret;
		}
	}

}
