/*
 * Keeps a path-keyed cache of loaded Unity objects with link counts. Entries come either from
 * asset bundles, whose contents are listed in an embedded AssetList, or from editor loads through
 * Resources. Callers queue bundle names with RegistAssetBundleLoad, update() moves queued names
 * into free cWWW slots, and each successful download runs onSuccess. onSuccess registers every
 * listed asset, unloads the bundle container and hands its slot the next queued name.
 * removeAssetBundle and unload decrement link counts and release an object at zero, while a
 * pending UnloadUnusedAssets blocks new downloads; Setup must run before the static methods that
 * do not check for a missing instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Rebirth1.Sys {

public class cResources
{
	// リソースディレクトリ相対パス
	private Dictionary<string,cObjBox> m_entry;
	/// <summary>
	/// Presence of a name here is what marks a bundle as registered; the array is the path list
	/// read from its AssetList, reused on removal.
	/// </summary>
	private Dictionary<string,string[]> m_regist;	// AssetBundleリストのリストを保持
	/// <summary>
	/// Names waiting for a free download slot; registAssetBundleLoad keeps a name from being queued
	/// twice.
	/// </summary>
	private Queue<string> 				m_load;		// AssetBundleのロードキュー
	/// <summary>
	/// A null element is a free slot, and the length is the number of downloads run at once (1 on
	/// low-memory devices, 10 otherwise).
	/// </summary>
	private cWWW[] 						m_www;		// 同時ロード可能なWWWの配列
	/// <summary>
	/// Overwritten by every resourcesLoad call: true only on the editor asset-path branch, and load
	/// caches its result only when true, so plain Resources.Load results never enter m_entry.
	/// </summary>
	private bool						p_cache;
	/// <summary>
	/// Non-null while Resources.UnloadUnusedAssets is running; update clears it once isDone and
	/// starts downloads only while it is null.
	/// </summary>
	private AsyncOperation				m_unloadAsync;

	/// <summary>
	/// A new box starts at link 1 for the owner that created it; later owners only increment it.
	/// </summary>
	private class cObjBox
	{
		public Object	obj;
		public int		link;

		public cObjBox(Object obj)
		{
			this.obj = obj;
			link = 1;
		}
	}

	public cResources()
	{
		m_entry = new Dictionary<string,cObjBox>();
		m_regist = new Dictionary<string, string[]>();
		m_load = new Queue<string>();
		int size = cSysInfo.isLowMemory ? 1 : 10;
		setupSlot(size);
		m_unloadAsync = null;
	}

	static System.Text.StringBuilder ss = new System.Text.StringBuilder();	// デバッグ用

	private static cResources	s_inst = null;

	public static cResources instance { get { return s_inst; } }

	//----------------------------
	// ユーザー公開用メソッド

	public static void Setup()
	{
		s_inst = new cResources();
	}

	public static void Remove()
	{
		s_inst.clear();
		s_inst = null;
	}

	public static Object Load(string resPath)
	{
		return s_inst.load(resPath);
	}

	public static Object Load(string resPath, System.Type systemTypeInstance)
	{
		if(systemTypeInstance == null){
			return s_inst.load(resPath);
		}
		return s_inst.load(resPath, systemTypeInstance);
	}

	public static void RegistAssetBundle(AssetBundle source, string abName)
	{
		if(s_inst != null){
			s_inst.registAssetBundle(source, abName);
		}
	}

	public static void RemoveAssetBundle(string abName)
	{
		if(s_inst != null){
			s_inst.removeAssetBundle(abName);
		}
	}


	// AssetBundleファイル名全てをリストアップして登録する。
	public static void RegistAssetBundleLoad(string[] abList)
	{
		if(s_inst != null){
			foreach(string abName in abList){
				s_inst.registAssetBundleLoad(abName);
			}
		}
	}

	public static void RemoveAssetBundle(string[] abList)
	{
		if(s_inst != null){
			foreach(string abName in abList){
				s_inst.removeAssetBundle(abName);
			}
		}
	}


	public static void RegistAssetBundleLoad(string abName)
	{
		if(s_inst != null){
			s_inst.registAssetBundleLoad(abName);
		}
	}

	public static bool IsLoading()
	{
		if(s_inst != null){
			return s_inst.isLoading();
		}
		return false;
	}

	public static void Unload(Object obj)
	{
		s_inst.unload(obj);
	}

	public static void Unload(string name)
	{
		s_inst.unload(name);
	}

	public static void Clear()
	{
		s_inst.clear();
	}

	public static void Dump()
	{
		foreach(string key in s_inst.m_entry.Keys){
			Logger.info("cResources:" + key);
		}
	}

	/// <summary>
	/// Loads the bundle's "AssetList" text asset and deserializes its bytes into the array of asset
	/// paths that registAssetBundle then loads one by one.
	/// </summary>
	public static string[] GetAssetList(AssetBundle source)
	{
		TextAsset listText = source.Load("AssetList") as TextAsset;
		if(listText == null){
			Logger.error("no TextAsset");
		}
		string[] list = (string[])cSerializeUtil.Load(listText.bytes, false);
		return list;
	}

	public static bool IsRegistAssetBundle(string name)
	{
		if(s_inst == null){
			return false;
		}
		return s_inst.isRegistAssetBundle(name);
	}

	public static void UnloadUnusedAssets()
	{
		if(s_inst != null){
			s_inst.unloadUnusedAssets();
		}
	}

	public static void Update()
	{
		if(s_inst != null){
			s_inst.update();
		}
	}

	public static bool IsUnloadUnusedAssets()
	{
		if(s_inst != null){
			return s_inst.isUnloadUnusedAssets();
		}
		return false;
	}

	// 未ロードの残数
	public static float GetLoadRemain()
	{
		if(s_inst != null){
			return s_inst.getLoadRemain();
		}
		return 0f;
	}

	public static string FindFile(string fname)
	{
		if(s_inst != null){
			return s_inst.findFile(fname);
		}
		return null;
	}

	/// <summary>
	/// Matching must start at index 0: "font_main" counts, "myfont_x" does not; "font24_x" and
	/// "Common" are the exact-name extras.
	/// </summary>
	public static bool IsFontMaterial(string name)
	{
		// テクスチャー名がfont_で始まるとフォント
		if(name.IndexOf("font_") == 0){
			return true;
		}

		if(name == "font24_x"){
			return true;
		}

		return IsCommonMaterial(name);
	}

	public static bool IsCommonMaterial(string name)
	{
		if(name == "Common"){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Walks every MeshRenderer under the object, inactive ones included, and swaps each font or
	/// common shared material for the same-named material loaded from Resources.
	/// </summary>
	private static void ChangeFontMaterial(GameObject go)
	{
		MeshRenderer[] mr_list = go.GetComponentsInChildren<MeshRenderer>(true);
		foreach(MeshRenderer mr in mr_list){
			Material mat = mr.sharedMaterial;
			if(mat != null){
				if(IsFontMaterial(mat.name)){
					mr.sharedMaterial = getChangeFontMaterial(mat.name);
				}
			}
		}
	}

	private static Material getChangeFontMaterial(string name)
	{
		string path = "Font/";
		// "Common" resolves to "Common/Material/Common"; any other font name to "Font/" plus the
		// name.
		if(IsCommonMaterial(name)){
			path = "Common/Material/";
		}
		Material mat = Resources.Load<Material>(path + name);
		return mat;
	}

	private static void repRegist(string abName)
	{
		ss.AppendLine("+" + abName);
	}

	private static void repRemove(string abName)
	{
		ss.AppendLine("-" + abName);
	}

	/// <summary>
	/// Flushes the accumulated "+name"/"-name" lines together with the current entry and bundle
	/// counts to the log, then empties the builder for the next batch.
	/// </summary>
	private static void rep(Dictionary<string,cObjBox> entry, Dictionary<string,string[]> regist)
	{
		ss.AppendLine("entry:" + entry.Count + " regist:" + regist.Count);
		Logger.info(ss.ToString());
		ss.Length = 0;
	}

	private static void LoadInfo(string title, string info)
	{
		Logger.info("[cResources] " + title + " => " + info);
	}

	private static void LoadInfo(string title, string info, string add)
	{
		Logger.info("[cResources] " + title + " => " + info + ", " + add);
	}

	//----------------------------
	// クラス内メソッド

	public void registAssetBundle(AssetBundle source, string abName)
	{
		// Returning early keeps a repeated registration from incrementing link counts a second
		// time for the same bundle.
		if(m_regist.ContainsKey(abName)){
			LoadInfo("Regist Bundle - Already Registed", abName);
			return;
		}

		string[] abList = GetAssetList(source);
		m_regist.Add(abName, abList);
		repRegist(abName);
		LoadInfo("Regist Bundle - Regist", abName);

		foreach(string path in abList){
			cObjBox obox = null;
			// A path already supplied by another bundle keeps its first object; only the owner
			// count grows.
			if(m_entry.TryGetValue(path, out obox)){
				obox.link++;
				LoadInfo("Regist Bundle - Add Link Count", path, obox.link.ToString());
			}else{
				// A missing object is logged and still stored as a box; GameObjects get their font
				// materials swapped before caching.
				Object loadobj = source.Load(path);
				if(loadobj == null){
					Logger.error("no object:" + path);
				}
				GameObject go = loadobj as GameObject;
				if(go != null){
					ChangeFontMaterial(go);
				}
				obox = new cObjBox(loadobj);
				m_entry.Add(path, obox);
				LoadInfo("Regist Bundle - Add Entry", path);
			}
		}
	}

	/// <summary>
	/// Example: a path shared by two bundles has link 2; removing the first leaves 1 and the object
	/// stays, and removing the second reaches 0, destroys the asset with DestroyImmediate(obj,
	/// true) and drops the entry.
	/// </summary>
	public void removeAssetBundle(string abName)
	{
		string[] abList = null;

		if(!m_regist.TryGetValue(abName, out abList)){
			LoadInfo("Remove Bundle - Not Registed", abName);
			return;
		}

		foreach(string path in abList){
			cObjBox obox = null;
			if(!m_entry.TryGetValue(path, out obox)){
				LoadInfo("Remove Bundle - No Entry", abName, path);
				continue;
			}

			obox.link--;
			if(obox.link <= 0){
				LoadInfo("Remove Bundle - Remove", abName, path);
				if(obox.obj is UnityEngine.Object){
					UnityEngine.Object.DestroyImmediate(obox.obj,true);
				}
				obox.obj = null;
				m_entry.Remove(path);
			}
		}

		// Forgetting the bundle only after all its paths are processed lets the same name be
		// registered again later.
		m_regist.Remove(abName);
		repRemove(abName);
	}


	/// <summary>
	/// A cache hit returns the stored object without changing its link count; a miss goes to
	/// resourcesLoad and is cached only when that call set p_cache.
	/// </summary>
	public Object load(string resPath)
	{
		cObjBox obox;
		if(m_entry.TryGetValue(resPath, out obox)){
			LoadInfo("Already Loaded", resPath);
			return obox.obj;
		}

		obox = null;

		Object obj =  resourcesLoad(resPath, null);
		if(obj != null && p_cache && obox == null){
			obox = new cObjBox(obj);
			m_entry.Add(resPath, obox);
		}
		LoadInfo("Load", resPath);
		return obj;
	}

	/// <summary>
	/// A cached path is returned only when the object's runtime type equals the requested type
	/// exactly; a subclass or other type yields null without consulting Resources.
	/// </summary>
	public Object load(string resPath, System.Type systemTypeInstance)
	{
		cObjBox obox;
		if(m_entry.TryGetValue(resPath, out obox)){
			// 同じパスでも、探しているインスタンスが違っている場合は格納しない
			if(obox.obj.GetType() == systemTypeInstance){
				LoadInfo("Already Loaded", resPath, systemTypeInstance.ToString());
				return obox.obj;
			} else {
				return null;
			}
		}

		obox = null;

		Object obj =  resourcesLoad(resPath, systemTypeInstance);
		if(obj != null && p_cache && obox == null){
			obox = new cObjBox(obj);
			m_entry.Add(resPath, obox);
		}
		LoadInfo("Load", resPath, systemTypeInstance.ToString());
		return obj;
	}

	/// <summary>
	/// Linear search by reference; on reaching zero the entry is removed and the asset unloaded,
	/// and breaking right away keeps the loop off the dictionary it just changed.
	/// </summary>
	public void unload(Object obj)
	{
		foreach(KeyValuePair<string,cObjBox> e in m_entry){
			cObjBox obox = e.Value;
			if(obox.obj == obj){
				obox.link--;
				if(obox.link <= 0){
					m_entry.Remove(e.Key);
					Resources.UnloadAsset(obj);
					break;
				}
			}
		}
	}

	public void unload(string name)
	{
		cObjBox obox;
		if(m_entry.TryGetValue(name, out obox)){
			obox.link--;
			if(obox.link <= 0){
				m_entry.Remove(name);
				Resources.UnloadAsset(obox.obj);
			}
		}
	}

	/// <summary>
	/// Drops all cache and bundle bookkeeping without destroying objects or touching counts, then
	/// starts an unused-asset unload so anything no longer referenced can be released.
	/// </summary>
	public void clear()
	{
		m_entry.Clear();
		m_regist.Clear();

		unloadUnusedAssets();
	}

	/// <summary>
	/// In the editor, paths cMisc.IsAssetPath accepts are read straight from the project, after a
	/// warning and mbGameManager.OpenAssetBundleMissing unless bundles are built in (INCLUSION).
	/// </summary>
	Object resourcesLoad(string resPath, System.Type systemTypeInstance)
	{
		Object obj;
		if(Application.isEditor && cMisc.IsAssetPath(resPath)){
			if(Rebirth1_Debug.cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION){
				Logger.warning("AssetBundle missing:" + resPath);
				mbGameManager.OpenAssetBundleMissing(resPath);
			}
			if(systemTypeInstance == null){
				obj = Resources.LoadAssetAtPath(resPath, typeof(Object));
			}else{
				obj = Resources.LoadAssetAtPath(resPath, systemTypeInstance);
			}
			p_cache = true;
		}else{
			if(systemTypeInstance == null){
				obj = Resources.Load(resPath);
			}else{
				obj = Resources.Load(resPath, systemTypeInstance);
			}
			p_cache = false;
		}
		return obj;
	}

	/// <summary>
	/// Stays true while anything is queued or any slot is occupied; because onSuccess frees a slot
	/// only once the queue is empty, this covers the whole batch.
	/// </summary>
	public bool isLoading()
	{
		if(m_load.Count > 0){
			return true;
		}

		for(int i=0; i<m_www.Length; i++){
			if(m_www[i] != null){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Only names not registered, not queued and not downloading in any slot are queued; update
	/// starts them later.
	/// </summary>
	public void registAssetBundleLoad(string abName)
	{
		// ビルド時は作らない。どうせリストを参照しないのでメモリが無駄になる
		if(Rebirth1_Debug.cDebugSetting.assetBundleFrom == Rebirth1_Debug.eAssetBundleFrom.INCLUSION){
			return;
		}

		// 既に登録済みならば弾く
		if(m_regist.ContainsKey(abName)){
			return;
		}

		// ロードキュー内に既に登録済みならば弾く
		if(m_load.Contains(abName)){
			return;
		}

		// ロード実行中ならば弾く
		for(int i=0; i<m_www.Length; i++){
			if(m_www[i] != null && m_www[i].name == abName){
				return;
			}
		}

		m_load.Enqueue(abName);
	}

	void onError(cWWW www)
	{
	}

	/// <summary>
	/// Registers the downloaded contents, then ab.Unload(false) frees the bundle container while
	/// keeping the objects just cached, and the download is disposed.
	/// </summary>
	void onSuccess(cWWW www)
	{
		string abName = www.name;
		AssetBundle ab = www.assetBundle;
		registAssetBundle(ab, abName);
		ab.Unload(false);
		www.Dispose();

		// このWWWのスロットを見つける
		int slot = 0;
		// If the download is not found, slot ends at Length and neither branch below touches the
		// array.
		for(; slot < m_www.Length; slot++){
			if(m_www[slot] == www){
				break;
			}
		}

		// キューが無くなっていれば、プログレスを開放する
		if(m_load.Count <= 0){
			if(slot < m_www.Length){
				m_www[slot] = null;
			}
			rep(m_entry, m_regist);
		}else{
			// Reusing this slot straight away keeps it busy until the queue drains, so isLoading
			// stays true across the batch.
			if(slot < m_www.Length){
				abName = m_load.Dequeue();
				m_www[slot] = new cWWW(abName, true);
				m_www[slot].onSuccess = onSuccess;
			}
		}
	}

	public bool isRegistAssetBundle(string name)
	{
		return m_regist.ContainsKey(name);
	}

	/// <summary>
	/// Only one unload runs at a time; calls while one is pending are ignored.
	/// </summary>
	public void unloadUnusedAssets()
	{
		if(m_unloadAsync == null){
			m_unloadAsync = Resources.UnloadUnusedAssets();
		}
	}

	public bool isUnloadUnusedAssets()
	{
		return m_unloadAsync != null;
	}

	/// <summary>
	/// Each call first retires a finished unload, then, only if none is pending, fills every free
	/// slot from the queue in order.
	/// </summary>
	public void update()
	{
		// 進行中のアンロードの処理
		if(m_unloadAsync != null){
			if(m_unloadAsync.isDone){
				m_unloadAsync = null;
			}
		}

		// アンロード進行中はロードは行わない
		if(m_unloadAsync == null){
			// 空いているスロットにキューイングされているAssetBundleをWWWする
			for(int i=0; i<m_www.Length; i++){
				if(m_www[i] == null && m_load.Count > 0){
					string abName = m_load.Dequeue();
					m_www[i] = new cWWW(abName, true);
					m_www[i].onSuccess = onSuccess;
				}
			}
		}
	}

	/// <summary>
	/// Queued names count 1 each and active downloads their unfinished fraction: 3 queued plus two
	/// at progress 0.25 and 0.5 gives 3 + 0.75 + 0.5 = 4.25.
	/// </summary>
	public float getLoadRemain()
	{
		float sum = m_load.Count;
		for(int i=0; i<m_www.Length; i++){
			if(m_www[i] != null){
				sum += 1 - m_www[i].progress;
			}
		}
		return sum;
	}

	/// <summary>
	/// Returns the first cached path whose file-name part equals fname; when several match,
	/// dictionary enumeration order decides.
	/// </summary>
	public string findFile(string fname)
	{
		foreach(string path in m_entry.Keys){
			if(System.IO.Path.GetFileName(path) == fname){
				return path;
			}
		}
		return null;
	}

	//----------------------------
	// スロット関連

	public int slot
	{
		get { return m_www.Length; }
		set {
			// ロード中は変更できない
			if(!isLoading()){
				setupSlot(value);
			}
		}
	}

	private void setupSlot(int size)
	{
		// Zero or negative sizes leave the current array in place.
		if(size <= 0){
			return;
		}
		m_www = new cWWW[size];
		for(int i=0; i<size; i++){
			m_www[i] = null;
		}
	}
}

} // namespace Rebirth1.Sys
