/*
 * Thin facade over an mbAtlas component: every member forwards to it, and the manager holds no
 * state besides that reference. It can be built from a prefab path, which is loaded with
 * cMisc.LoadPrefab and searched for the component, or it can be handed an existing component.
 * Callers use it to read the atlas material and entry list and to build GameObjects, meshes and
 * materials from named entries. The GenerateObj, GenerateMesh, ModifyMesh and makeMesh overload
 * families mirror the cAtlasMeshSpec constructors, taking either loose arguments or prepared
 * specs.
 */
using UnityEngine;

namespace Rebirth1.Sys {
public class cAtlasManager {
	private mbAtlas m_script;

	public cAtlasManager(string prefabPath) {
		// GetComponent looks only on that object itself, not its children.
		var obj = cMisc.LoadPrefab(prefabPath);
		m_script = obj.GetComponent<mbAtlas>();
	}
	public cAtlasManager(mbAtlas script) {
		m_script = script;
	}

	public Material material {
		get { return m_script.material; }
	}
	public cAtlasInfo[] info {
		get { return m_script.info; }
	}
	/// <summary>
	/// These are the component's own values; GetTexWid and GetTexHei below read one entry's
	/// cAtlasInfo instead, which records the size of the texture it was made from.
	/// </summary>
	public int texWid {
		get { return m_script.texWid; }
	}
	public int texHei {
		get { return m_script.texHei; }
	}

	public GameObject GenerateObj(string name, Color color, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0, bool tile = false) {
		return m_script.GenerateObj(name, color, org, originIs, wid, hei, tile);
	}

	public GameObject GenerateObj(string name, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0, bool tile = false) {
		return m_script.GenerateObj(name, org, originIs, wid, hei, tile);
	}

	public GameObject GenerateObj(string name, Color color, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0, bool tile = false) {
		return m_script.GenerateObj(name, color, originIs, wid, hei,  tile);
	}
	public GameObject GenerateObj(string name, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0, bool tile = false) {
		return m_script.GenerateObj(name, originIs, wid, hei,  tile);
	}
	public GameObject GenerateObj(string name, float wid, float hei, bool tile = false) {
		return m_script.GenerateObj(name, wid, hei, tile);
	}
	public GameObject GenerateObj(cAtlasMeshSpec[] specs) {
		return m_script.GenerateObj(specs);
	}
	public GameObject GenerateObj(cAtlasMeshSpec spec) {
		return m_script.GenerateObj(spec);
	}
	public GameObject GenerateObj(string name, Mesh mesh) {
		return m_script.GenerateObj(name, mesh);
	}

	/// <summary>
	/// The mesh overloads take no tile flag and always pass false, so tiling is reachable here only
	/// through a cAtlasMeshSpec or makeTileMesh.
	/// </summary>
	public Mesh GenerateMesh(string name, Color color, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0) {
		return m_script.GenerateMesh(name, color, org, originIs, wid, hei ,false);
	}

	public Mesh GenerateMesh(string name, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0) {
		return m_script.GenerateMesh(name, org, originIs, wid, hei, false);
	}

	public Mesh GenerateMesh(string name, Color color, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0) {
		return m_script.GenerateMesh(name, color, originIs, wid, hei,  false);
	}
	public Mesh GenerateMesh(string name, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0) {
		return m_script.GenerateMesh(name, originIs, wid, hei,  false);
	}
	public Mesh GenerateMesh(string name, float wid, float hei) {
		return m_script.GenerateMesh(name, wid, hei, false);
	}
	public Mesh GenerateMesh(cAtlasMeshSpec[] specs) {
		return m_script.GenerateMesh(specs);
	}
	public Mesh GenerateMesh(cAtlasMeshSpec spec) {
		return m_script.GenerateMesh(spec);
	}

	public Material GenerateMaterial(string name) {
		return m_script.GenerateMaterial(name);
	}

	public cAtlasInfo GetInfo(string name) {
		return m_script.GetInfo(name);
	}
	public int GetTexWid(string name) {
		// Reads texWid from the named entry's cAtlasInfo, the width of its source texture.
		return m_script.GetInfo(name).texWid;
	}
	public int GetTexHei(string name) {
		return m_script.GetInfo(name).texHei;
	}

	/// <summary>
	/// Works on an existing mesh instead of creating one; the returned Mesh is whatever the
	/// component gives back.
	/// </summary>
	public Mesh ModifyMesh(Mesh mesh, cAtlasMeshSpec[] specs) {
		return m_script.ModifyMesh( mesh, specs );
	}
	public Mesh ModifyMesh(Mesh mesh, cAtlasMeshSpec spec) {
		return m_script.ModifyMesh( mesh, spec );
	}
	/// <summary>
	/// These forward to the component's step-by-step mesh building; the manager adds no ordering of
	/// its own, so callers must follow the component's.
	/// </summary>
	public void initMakeMesh() {
		m_script.initMakeMesh();
	}
	public Mesh updateMakeMesh(Mesh mesh) {
		return m_script.updateMakeMesh(mesh);
	}
	public void makeMesh(cAtlasMeshSpec spec) {
		m_script.makeMesh(spec);
	}
	public void makeMesh(cAtlasInfo info, cAtlasMeshSpec spec) {
		m_script.makeMesh(info, spec);
	}
	public void makeMesh(cAtlasInfo info, float wid, float hei, Vector3 org, eOriginIs originIs, Color color) {
		m_script.makeMesh(info, wid, hei, org ,originIs, color);
	}
	public void makeTileMesh(cAtlasInfo info, float wid, float hei, Vector3 org, eOriginIs originIs, Color color) {
		m_script.makeTileMesh(info, wid, hei, org ,originIs, color);
	}
}
}
