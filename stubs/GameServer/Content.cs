// Stands in for the game's content host: builds the asset bundles the boot downloads from the content folder beside the server.
// content/<Bundle>/<asset path> -> bundle <Bundle>, served under the client's hashed name (cWWW.Encode); a bundle file is a zip of
// its assets by asset path, plus "AssetList" (the BinaryFormatter string[] of those paths that cResources reads). The "version"
// bundle holds one asset, the BinaryFormatter Dictionary<string,int> of bundle name -> version (all 1). Files starting with '.' are skipped.
// A chase bundle of a bike or weapon kind the code names (eBike, eWeapon: Chase_b001003) with no folder is served from its family's first
// (Chase_b001001) under the kind's own names (Bike/bike001003.prefab), so each kind has the blank parts the first has; so is an enemy's icon bundle
// (iEnemy + eChaseEnemy's number) from iEnemy0001's blank atlas.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Rebirth1.GM;

static class Content
{
	const string VersionBundle = "version", VersionAsset = "Assets/Editor/tmp/version.bytes";
	static readonly string Root = Path.Combine(AppContext.BaseDirectory, "content");

	static string[] Names()
	{
		string[] dirs = Directory.Exists(Root) ? Directory.GetDirectories(Root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new string[0];
		string[] kinds = Enum.GetNames(typeof(eBike)).Concat(Enum.GetNames(typeof(eWeapon))).Select(k => "Chase_" + k)
			.Concat(Enumerable.Range(1, (int)eChaseEnemy.Max - 1).Select(n => "iEnemy" + n.ToString("0000"))).Where(n => !dirs.Contains(n) && dirs.Contains(First(n))).ToArray();
		return dirs.Concat(kinds).Concat(new[] { VersionBundle }).ToArray();
	}

	// the first kind of a kind's family: Chase_b001003 -> Chase_b001001, iEnemy0003 -> iEnemy0001
	static string First(string name) { return name.Length >= 10 ? name.Substring(0, name.Length - 3) + "001" : name; }

	// an asset path of the family's first under the kind's own name: Bike/bike001001.prefab -> Bike/bike001003.prefab, Icon/iEnemy0001.prefab -> Icon/iEnemy0003.prefab
	static string Own(string path, string first, string name) { return first == name ? path : path.Replace(first.Substring(7), name.Substring(7)); }

	// as cWWW.Encode: MD5 of "<name>[_<app version> for Resident and Common].unity3d", lowercase hex
	static string Encode(string name)
	{
		if (name == "Resident" || name == "Common") name += "_" + GameConfig.Version();
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(name + ".unity3d"))).ToLowerInvariant();
	}

	// the launch reply's "asset_bundle": served name -> version, as cVersion looks names up
	public static JsonObject Versions()
	{
		var list = new JsonObject();
		foreach (string name in Names()) list[Encode(name)] = 1;
		return list;
	}

	public static byte[] Bundle(string servedName)
	{
		string name = Names().FirstOrDefault(n => Encode(n) == servedName); // none: art that isn't here, a bundle of one blank object (its main asset), listed as cResources registers it
		var assets = new List<KeyValuePair<string, byte[]>>();
		if (name == VersionBundle)
			assets.Add(new KeyValuePair<string, byte[]>(VersionAsset, Serialize(Names().Where(n => n != VersionBundle).ToDictionary(n => n, n => 1))));
		else {
			string from = name != null && !Directory.Exists(Path.Combine(Root, name)) ? First(name) : name; // a kind with no folder: its family's first
			string dir = Path.Combine(Root, from ?? "");
			if (name == null) assets.Add(new KeyValuePair<string, byte[]>(servedName + ".prefab", new byte[0]));
			else foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				if (!Path.GetFileName(f).StartsWith("."))
					assets.Add(new KeyValuePair<string, byte[]>(Own(Path.GetRelativePath(dir, f).Replace('\\', '/'), from, name), File.ReadAllBytes(f)));
			assets.Add(new KeyValuePair<string, byte[]>("AssetList", Serialize(assets.Select(a => a.Key).ToArray())));
		}
		var mem = new MemoryStream();
		using (var zip = new ZipArchive(mem, ZipArchiveMode.Create, true))
			foreach (var a in assets)
				using (Stream s = zip.CreateEntry(a.Key).Open()) s.Write(a.Value, 0, a.Value.Length);
		return mem.ToArray();
	}

	static byte[] Serialize(object o)
	{
		var m = new MemoryStream();
		new BinaryFormatter().Serialize(m, o);
		return m.ToArray();
	}
}
