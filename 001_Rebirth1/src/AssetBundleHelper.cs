/*
 * Turns an asset name into a UIAtlas and puts it on a target's UISprite. The atlas comes either
 * from a static cache keyed by name or from a bundle downloaded through cWWW. Every public load
 * method goes through load, which rejects empty names, and then through loadAtlas. loadAtlas
 * answers from the cache at once, or later from the download callback, so callers cannot assume
 * the sprite is set when the call returns. The cache is shared by all instances and lives until
 * ClearAtlasCaches.
 */
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Sys;

/// <summary>
/// Loads icon and sprite atlases from asset bundles by asset name and puts them on a target's
/// UISprite; loaded atlases are cached by name until ClearAtlasCaches.
/// </summary>
public class AssetBundleHelper
{
	public delegate void LoadHandler(GameObject obj);
	public delegate void LoadFaieldHandler(GameObject obj);

	private static AssetBundleHelper s_instance;
	/// <summary>
	/// Static, so entries outlive any instance; an atlas that Unity has since destroyed compares
	/// equal to null and is downloaded again in loadAtlas.
	/// </summary>
	private static Dictionary<string, UIAtlas> s_atlasCaches = new Dictionary<string, UIAtlas>();

	public static AssetBundleHelper Instance
	{
		get
		{
			if (s_instance == null) { s_instance = new AssetBundleHelper(); }
			return s_instance;
		}
	}

	public static void ClearAtlasCaches()
	{
		s_atlasCaches.Clear();
	}

	public void loadIcon(GameObject target, IAssetBundleIcon icon, LoadHandler onLoad = null, LoadFaieldHandler onFailed = null)
	{
		load(target, icon != null ? icon.AssetName : null, onLoad, onFailed);
	}

	public void loadIcon(GameObject target, string assetName, LoadHandler onLoad = null, LoadFaieldHandler onFailed = null)
	{
		load(target, assetName, onLoad, onFailed);
	}

	public void loadIconS(GameObject target, string assetName)
	{
		// The cache key and the sprite name both become assetName plus "S"; a null assetName gives
		// just "S", which is not empty and so is not rejected by load.
		load(target, assetName + "S", null, null);
	}

	public void loadIconL(GameObject target, IAssetBundleIcon icon)
	{
		// icon must not be null here, unlike the first loadIcon overload, which turns a null icon
		// into the failure path.
		load(target, icon.AssetName + "L", null, null);
	}

	public void loadSprite(GameObject target, string assetName, LoadHandler onLoad = null, LoadFaieldHandler onFailed = null)
	{
		load(target, assetName, onLoad, onFailed);
	}

	public void loadTexture(UnityEngine.Material material, string assetName)
	{
		// There is no failure callback, so a failed load leaves the material's texture as it was.
		loadAtlas(assetName, (UIAtlas atlas) => { material.mainTexture = atlas.texture; }, null);
	}

	private void load(GameObject target, string assetName, LoadHandler onLoad, LoadFaieldHandler onFailed)
	{
		// Null or empty names fail at once and synchronously, before any cache lookup or download.
		if (string.IsNullOrEmpty(assetName))
		{
			if (onFailed != null) { onFailed(target); }
			return;
		}
		loadAtlas(assetName, (UIAtlas atlas) => {
			// The target may have been destroyed while the bundle was downloading.
			if (target == null) { return; }
			UISprite sprite = target.GetComponent<UISprite>();
			if (sprite != null)
			{
				sprite.atlas = atlas;
				// The sprite name is the asset name itself, so the atlas is looked up for a sprite
				// of that same name.
				sprite.spriteName = assetName;
			}
			// onLoad still runs when the target has no UISprite.
			if (onLoad != null) { onLoad(target); }
		}, () => { if (onFailed != null) { onFailed(target); } });
	}

	private void loadAtlas(string assetName, System.Action<UIAtlas> onLoad, System.Action onFailed)
	{
		UIAtlas cached;
		if (s_atlasCaches.TryGetValue(assetName, out cached) && cached != null)
		{
			onLoad(cached);
			return;
		}
		// Both callbacks dispose the request, so nothing holds it once a result or a failure has
		// been handled.
		new cWWW(cWWW.DefaultUrl, assetName, (cWWW www) => {
			AssetBundle bundle = www.assetBundle;
			GameObject go = bundle != null ? bundle.mainAsset as GameObject : null;
			UIAtlas atlas = go != null ? go.GetComponent<UIAtlas>() : null;
			// Unload(false) frees the bundle but keeps the objects already loaded from it, so the
			// atlas taken from mainAsset stays usable and can be cached.
			if (bundle != null) { bundle.Unload(false); }
			www.Dispose();
			// A bundle whose main asset is not a GameObject carrying a UIAtlas counts as a failure
			// and is never cached.
			if (atlas == null)
			{
				if (onFailed != null) { onFailed(); }
				return;
			}
			// Entries are added only after a successful download; a later success for the same
			// name replaces the entry.
			s_atlasCaches[assetName] = atlas;
			onLoad(atlas);
		}, (cWWW www) => {
			www.Dispose();
			if (onFailed != null) { onFailed(); }
		});
	}
}
