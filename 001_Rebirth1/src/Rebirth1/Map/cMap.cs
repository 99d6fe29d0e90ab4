/*
 * Holds the active map's location and time-of-day condition, read from cMapDB, and puts that map's
 * reflection cubemap onto objects. A single instance sits in a static slot that Setup fills and
 * Remove empties. The static SetReflection(GameObject) forwards to that instance and does nothing
 * while the slot is empty. The cubemap is loaded on the first setReflection call and then reused
 * by later calls.
 */
using System;
using Rebirth1.Sys;
using Rebirth1_Debug;
using UnityEngine;

namespace Rebirth1.Map
{
	public class cMap {
		const string SHADER_PATH = "BRASALIO/Rebirth/Char/BikeReflSpecBump";
		
		private eMap	m_id;
		private int 	m_location;
		private eMapCondition m_condition;
		Cubemap	m_cubemap;
		private Shader            m_shader;

		public cMap(eMap mapId)
		{
			m_id = mapId;
			m_location = cMapDB.getLocation(mapId);
			m_condition = (eMapCondition)cMapDB.getCondition(mapId);
			
			m_cubemap = null;
			m_shader = Shader.Find(SHADER_PATH);
			cDebug.Assert(m_shader != null, "not found shader");
		}
	
		static cMap s_inst = null;
		public void setReflection(GameObject obj) {
			if (obj == null) {
				return;
			}
			if (m_cubemap == null) {
				string path = getCubeMapAssetPath(m_id);
				m_cubemap = cResources.Load(path) as Cubemap;
				cDebug.Assert(m_cubemap != null, "no cubemap:" + path);
			}
			SetReflection(obj, m_cubemap, m_shader);
		}
		public eMapCondition condition {
			get{ return(m_condition);}
		}
		public int location {
			get{ return(m_location);}
		}
		
		static public void Setup(eMap id) {
			s_inst = new cMap(id);
		}
		static public void Remove() {
			s_inst = null;
		}
		static public cMap instance {
			get{ return(s_inst);}
		}
		static public void SetReflection(GameObject obj) {
			if (s_inst != null) {
				s_inst.setReflection(obj);
			}
		}
		static public void SetReflection(GameObject obj, Cubemap cubemap, Shader shader = null)
		{
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
			
			foreach (Renderer renderer in renderers) {
				Material[] mts = renderer.materials;
				foreach (Material mt in mts) {
					// Renderer.materials returns per-renderer copies whose names end in "
					// (Instance)", so this matches only materials whose source name ends in
					// "_ref".
					if (mt.name.EndsWith("_ref (Instance)")) {
						mt.SetTexture("_Cube", cubemap);
					}
				}
			}
		}
		static public string getCubeMapAssetPath( eMap id ) {
			// Both placeholders take the enum member name, so a member named X gives
			// "Assets/Fixdata/map/parts/X/Materials/X_CubeMap.cubemap".
			return(string.Format( "Assets/Fixdata/map/parts/{0}/Materials/{0}_CubeMap.cubemap", id.ToString() ));
		}
	}
}
