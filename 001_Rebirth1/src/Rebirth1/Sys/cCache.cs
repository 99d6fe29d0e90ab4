/*
 * Fetches a version list bundle and, when bundles or scenes come from the download source,
 * downloads each listed bundle that Unity's cache does not yet hold at its version, so later loads
 * hit the cache. CachingAssetBundle runs the sequence as a coroutine on the given MonoBehaviour:
 * loadVersion fills m_abList, then caching works through the missing bundles while the count
 * drives the values read by GetCachingProgress and GetCachingName. Once m_abList is set, later
 * runs end at once and isExistAssetBundle answers from that list instead of cVersion. Setup must
 * run before the static calls, except IsExistAssetBundle, which returns false without an instance.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Rebirth1;

using Rebirth1_Debug;

namespace Rebirth1.Sys {
public class cCache {
	
	private const string RESIDENT	= "Resident";		// Resident
	private const string VERSION		= "version";
	private const string PARAM		= "Param";		// cParamDataとEnumを作成するためのAssetBundle
	private const string COMMON		= "Common";
	
	private const int	DEFAULT_VERSION		= 1;
	
	private float				m_cachingProgress;
	
	private static cCache	s_inst = null;
	public cCache() {
		m_abList = null;
	}
	
	public float cachingProgress { get { return m_cachingProgress; } }
	
	private string	m_cachingName;
	
	private int		m_cachingAmount;
	private int		m_cachingCount;
	/// <summary>
	/// Setting the count also recomputes progress as count over amount, so 3 of 12 gives 0.25. The
	/// setter is reached only inside the download loop, so an empty list never divides by zero.
	/// </summary>
	private int cachingCount {
		get { return m_cachingCount; }
		set { 
			m_cachingCount = value;
			m_cachingProgress = (float)m_cachingCount / (float)m_cachingAmount;
		}
	}
	
	public string cachingName { get { return m_cachingName; } }
	
	public void Destroy() {
	}

	private Dictionary<string, int>	m_abList;
	
	private IEnumerator CachingAssetBundleSeq( MonoBehaviour mb ) {
		m_cachingProgress = 0.0f;
		
		// A list kept from an earlier run means caching already ran, so progress is reported as
		// complete straight away.
		if ( m_abList != null ) {
			m_cachingProgress = 1.0f;
			yield break;
		}
		
		yield return mb.StartCoroutine( loadVersion() );
		
		// Pre-downloads only when bundles or scenes are set to come from the download source.
		if ( cDebugSetting.assetBundleFrom == eAssetBundleFrom.DOWNLOAD
		||   cDebugSetting.sceneFrom       == eAssetBundleFrom.DOWNLOAD ) {
			// loadVersion leaves m_abList null when the version bundle fails to load, and the
			// download step is then skipped.
			if ( m_abList != null ) yield return mb.StartCoroutine( caching() );
		}
		
		m_cachingProgress = 1.0f;
	}
	
	private IEnumerator caching() {
		
		List<string>		w_list = new List<string>( m_abList.Count );
		
		foreach ( string abName in m_abList.Keys ) {
			// The Resident, Param, version and Common bundles are never pre-cached.
			if ( isNotCache( abName ) ) continue;
			
			string url = GetAssetBundleUrl( abName );
			int ver = cVersion.GetVersion( abName );
			if ( !Caching.IsVersionCached( url, ver ) ) {
				w_list.Add( abName );
			}
		}
		
		// Screen sleep is turned off so the device stays awake during the batch, and the earlier
		// timeout is put back afterwards.
		int w_sleepTimeout = Screen.sleepTimeout;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
			m_cachingAmount = w_list.Count;
			m_cachingCount = 0;
		foreach ( string abName in w_list ) {
			cWWW		www = new cWWW( abName, true );

			m_cachingName = abName;

			// Waits until the download has finished. A bundle that did load is then unloaded at
			// once, since the aim is only to fill the cache.
			while( !www.isDone ) {
				yield return 0;
			}

			if ( www.assetBundle != null ) {
				www.assetBundle.Unload( true );
			}
			www.Dispose();
			
			++cachingCount;
		}
		
		Screen.sleepTimeout = w_sleepTimeout;

		yield break;
	}

	private int getVersion( string name ) {
		name = Path.GetFileNameWithoutExtension( name );
		return 1;
	}
	
		// バージョン情報csv読み込み
	private IEnumerator loadVersion() {
		
			// assetBundle読み込みWWW作成
		m_cachingName = VERSION;
		cWWW w_www = new cWWW( VERSION , false );
		// Waits for Unity's cache system to be ready before polling the download.
		while ( !Caching.ready ) {
			yield return 0;
		}

			// assetBundle読み込み待ち
		while ( !w_www.isDone ) {
			yield return 0;
		}
		if ( w_www.assetBundle == null ) {
			w_www.Dispose();
			yield break;
		}

			// リスト作成
		TextAsset		ta = w_www.assetBundle.mainAsset as TextAsset;
		// The main asset holds a serialized dictionary from bundle name to an int value.
		m_abList = cSerializeUtil.Load( ta.bytes , false ) as Dictionary<string,int>;
		m_cachingAmount = m_abList.Count;
		
		w_www.assetBundle.Unload( true );
		w_www.Dispose();
		
	}
	
	private bool isNotCache( string name ) {
		switch ( name ) {
		case RESIDENT:
		case PARAM:
		case VERSION:
		case COMMON:
			return true;
		}
		
		
		return false;
	}
	
	private bool isNotLoad( string name ) {
		
		if ( name.IndexOf( "bg001") == 0 )	return true;
		if ( name.IndexOf( "db0"  ) == 0 )	return true;
		if ( name.IndexOf( "z0"   ) == 0 )	return true;
		if ( name.IndexOf( "c001" ) == 0 )	return true;	// チェイス アセットバンドルにまだ下層を作りたくなかったので、対応しました。
		if ( name.IndexOf( "b00" ) == 0 )	return true;
		if ( name.IndexOf( "w001" ) == 0 )	return true;
		if ( name.IndexOf( "Duel_") == 0 )	return true;
		
		return false;
	}
	
	public bool isExistAssetBundle( string name ) {
		if ( m_abList == null ) {
			return cVersion.isExistAssetBundle( name );
		}
		return m_abList.ContainsKey( name );
	}
	
	
	public static void Setup() {
		if ( s_inst == null ) {
			s_inst = new cCache();
		}
	}
	public static void Remove() {
		if ( s_inst != null ) s_inst.Destroy();
		s_inst = null;
	}
	public static void CachingAssetBundle( MonoBehaviour mb ) {
		mb.StartCoroutine( s_inst.CachingAssetBundleSeq( mb ) );
	}
	public static float GetCachingProgress() { return s_inst.cachingProgress; }
	public static string GetCachingName()              { return s_inst.cachingName; }
	public static string GetAssetBundleUrl( string name ) {
		return cWWW.GetUrl( name , cWWW.DefaultUrl );
	}

	public static bool IsExistAssetBundle( string name ) {
		if ( s_inst == null ) return false;
		return s_inst.isExistAssetBundle( name );
	}
	public static bool IsSceneAssetBundle( string name ) {
		if ( name.IndexOf( "scene_" ) == 0 )			return true;
		return false;
	}
}
}
