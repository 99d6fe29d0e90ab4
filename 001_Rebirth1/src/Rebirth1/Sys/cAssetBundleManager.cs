/*
 * Keeps a name-keyed reference count for Unity AssetBundles so several users can share one loaded
 * bundle. A caller registers a name first, which creates an entry or adds a reference, and then
 * attaches the loaded bundle with Resident. Each Unload drops one reference, and at zero the
 * bundle is unloaded and its entry removed. The static wrappers forward to the instance made by
 * Setup, which must run before any of them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1.Sys {
public class cAssetBundleManager {
public const int VERSION = 5;

private Dictionary<string,cRefAssetBundle> m_list;

			private static cAssetBundleManager s_inst;
	public				cAssetBundleManager() {
		m_list = new Dictionary<string, cRefAssetBundle>();
	}

	/// <summary>
	/// A new entry starts at a count of one, so registering a name twice needs two Unload calls
	/// before the bundle is released.
	/// </summary>
	public void regist( string name ) {
		cRefAssetBundle w_ref = this.search(name);
		if ( w_ref == null ) {
			m_list.Add( name , new cRefAssetBundle(null) );
		} else {
			++w_ref.refCount;
		}
	}

	/// <summary>
	/// Only an entry made by regist can take a bundle; an unregistered name is logged and the
	/// bundle is not stored.
	/// </summary>
	public void resident( string name, AssetBundle assetBundle ) {
		cRefAssetBundle w_ref = this.search(name);
		if ( w_ref != null ) {
			if ( w_ref.assetBundle != null ) {
				Logger.error( name + "is already regident:" + w_ref.assetBundle);
			}
			w_ref.assetBundle = assetBundle;
		}
		else {
			Logger.error("cannot regident !");
		}
	}

	public void unload( string name ) {
		cRefAssetBundle w_ref = this.search(name);
		if ( w_ref != null ) {
			--w_ref.refCount;
			if ( w_ref.refCount == 0 ) {
				if ( w_ref.assetBundle != null ) {
					// Unload(false) frees the bundle but keeps objects already loaded from it
					// alive, while unloadAll passes true and destroys those too.
					w_ref.assetBundle.Unload(false);
				}
				m_list.Remove(name);
			}
		} else {
			Logger.error("not regist");
		}
	}

	private cRefAssetBundle search( string name ) {
		cRefAssetBundle w_ref;
		if ( m_list.TryGetValue( name, out w_ref ) ) {
			return w_ref;
		}
		return null;
	}

	public void unloadAll() {
		foreach ( cRefAssetBundle w_ref in m_list.Values ) {
			if (w_ref.assetBundle != null) {
				w_ref.assetBundle.Unload( true );
			}
		}
		m_list.Clear();
	}
	
	public static void Setup() {
		s_inst = new cAssetBundleManager();
	}
	public static void Remove() {
		UnloadAll();
		s_inst = null;
	}
	
	public static bool Search( string name, out AssetBundle assetBundle )  {
		cRefAssetBundle w_ref = s_inst.search(name);
		if ( w_ref == null ) {
			assetBundle = null;
			return false;
		}
		assetBundle = w_ref.assetBundle;
		return true;
	}
	public static void Regist( string name ) {
		s_inst.regist(name);
	}
	public static void Resident( string name, AssetBundle assetBundle ) {
		s_inst.resident( name, assetBundle );
	}
	public static void Unload( string name ) {
		s_inst.unload( name );
	}
	public static void UnloadAll() {
		s_inst.unloadAll();
	}
	
	private class cRefAssetBundle {
		private AssetBundle	m_assetBundle;
		private int		m_refCount;
		public cRefAssetBundle( AssetBundle assetBundle ) {
			m_assetBundle = assetBundle;
			m_refCount = 1;
		}
		
		public int refCount { get { return m_refCount; } set { m_refCount = value; } }
		public AssetBundle assetBundle { get { return m_assetBundle; } set { m_assetBundle = value; } }
	}
}
}
