/*
 * Decides which asset bundles a scene or mission needs by keeping one bit per bundle for each
 * named entry, where bit i stands for m_ABnames[i]. Setup loads two tables, one for scenes and one
 * for missions, from cAccessTableObject assets into static fields. The static getters then split
 * the bundle names into those whose bit is set (to load) and those whose bit is clear (to unload).
 * Before Setup runs, every static getter returns an empty array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Rebirth1_Debug;
using Rebirth1.GM;


namespace Rebirth1.Sys {
/*
 * アセットバンドルのアクセステーブル
 */
[Serializable]
public class cAssetBundleAccessTable {
    /// <summary>
    /// Bits held per flags element, so bundle n lives in element n / 32.
    /// </summary>
    private const int UINT_BIT = 32;           // uintのビット長
	/////////// 
	// 各シーンで読み込むAbを示すフラグ
	[Serializable]
	public class cSceneFlag {
		public string name;
		public int[] flags;
		/// <summary>
		/// Converts each word to int, keeping its bits in C#'s default unchecked context; Flag
		/// reads them back by mask.
		/// </summary>
		public cSceneFlag(string name, uint[] flags) {
			this.name = name;
			this.flags = new int[flags.Length];
			for(int i=0;i<flags.Length;i++) {
				this.flags[i] = (int)flags[i];
			}
		}

		// numフラグが立っているか判定
		public bool Flag(int num) {
			// Example: num 37 gives index 1 and mask 1 << 5. Bundles past the end of flags count
			// as unset, so getList with flag false lists them as unloads.
			int index = num / UINT_BIT;
			if( index < flags.Length ) {
				int mask = 1 << (num % UINT_BIT);
				return (flags[index] & mask) != 0 ;
			}
			return false;
		}

		// num個分をフラグを「0」「1」で文字列化
		public string ToString(int size) {
			// Clamps to the bits actually stored, so a table with 2 words prints at most 64
			// digits.
			if(size > flags.Length * UINT_BIT ) {
				size = flags.Length * UINT_BIT;
			}

			StringBuilder sb = new StringBuilder();
			string n = name;
			if( name.Length > 20) {		// 20文字を超えたら切り詰める
				n = name.Substring(0,20);
			} 
			// {0,20} right-aligns the name in 20 columns, so rows line up after truncation.
			sb.Append( string.Format("{0,20}:",n));
			for(int i=0;i<size;i++) {
				sb.Append( Flag(i) ? '1' : '0' );
			}
			return sb.ToString();
		}
	};

	public string[] m_ABnames;
	public cSceneFlag[] m_sceneFlags;

    // コンストラクタ
    public cAssetBundleAccessTable(string[] ABnames,  cSceneFlag[] sceneFlags) {
		m_ABnames = ABnames;
		m_sceneFlags = sceneFlags;
	}

	// デバッグ用文字列作成
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		
		// AssetBundle名
		sb.AppendLine("m_ABnames:");
		for(int i=0;i<m_ABnames.Length;i++) {
			sb.AppendLine(string.Format("\t{0}:{1}",i,m_ABnames[i]) );
		}
		// シーンフラグ
		int size = m_ABnames.Length;
		sb.AppendLine("m_sceneFlags;");
        // Each row prints one column per bundle name, in the order of m_ABnames.
        for (int i = 0; i < m_sceneFlags.Length; i++) {
            sb.AppendLine(m_sceneFlags[i].ToString(size));
        }
		return sb.ToString();
		
	}

    // バンドル名一覧の取得
    public string[] getList(string sceneName, bool flag) {
        // Returns null for an unknown name, unlike the static wrappers, which return an empty
        // array when no table is loaded; null bundle names are skipped.
        cSceneFlag sceneflag = getSceneFlag(sceneName);
        if (sceneflag == null) {
            return null;
        }

        List<string> list = new List<string>();
        for (int i = 0; i < m_ABnames.Length; i++) {
            if (sceneflag.Flag(i) == flag 
            &&  m_ABnames[i] != null ) {
                list.Add(m_ABnames[i]);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Linear search: the first entry whose name matches exactly wins, so any later duplicate is
    /// never read.
    /// </summary>
    private cSceneFlag getSceneFlag(string sceneName) {
        foreach (cSceneFlag p in m_sceneFlags) {
            if (p.name == sceneName) {
                return p;
            }
        }

        return null;
    }

    private string[] abNames { get { return m_ABnames; } }

    //================================================
    public static void Setup()
    {
        // Must run before the Get* methods; both assets are read from
        // Assets/ABResources/Param/<name>.asset.
        s_table = load("AccessTable");
        s_mission = load("MissionAccessTable");
    }

    private static cAssetBundleAccessTable load(string name)
    {
        string path = "Assets/ABResources/Param/" + name + ".asset";
        var obj = cResources.Load(path) as cAccessTableObject;
        cDebug.Assert(obj != null, "no cAccessTableObject:"+name);

        return obj.m_accessTable;
    }

    static private cAssetBundleAccessTable s_table = null;

    //###################################
    // staticメソッド
    //########
    public static string[] GetLoadList(string sceneName) {
        if (s_table == null) {
            return new string[]{};
        }
        return s_table.getList(sceneName, true);
    }

    public static string[] GetUnloadList(string sceneName) {
        if (s_table == null) {
            return new string[] { };
        }
        return s_table.getList(sceneName, false);
    }

    //================================================
    static private cAssetBundleAccessTable s_mission;

    public static string[] GetMissionLoadList(string missionName) {
        if (s_mission == null) {
            return new string[] { };
        }
        return s_mission.getList(missionName, true);
    }
    public static string[] GetMissionUnloadList(string missionName) {
        if (s_mission == null) {
            return new string[] { };
        }
        return s_mission.getList(missionName, false);
    }
    public static int[] GetMissionBoss(string missionName) {
        if (s_mission == null) {
            return new int[]{};
        }

        var list = new List<int>();
        var names = s_mission.abNames;
        var flags = s_mission.getSceneFlag(missionName);
        if (flags != null) {
            for (int i = 0; i < names.Length; i++) {
                string name = names[i];
                if (flags.Flag(i) 
                &&  name!=null
                &&  name.IndexOf("Chase_e") == 0) {
                    // Substring(6) drops the first six characters and keeps the 'e' of 'Chase_e',
                    // so a name 'Chase_eX' is parsed as 'eX'. Anything that comes back as None is
                    // left out.
                    eDuelBoss boss = cGM.enumParse(name.Substring(6), eDuelBoss.None);
                    if (boss != eDuelBoss.None) {
                        list.Add( (int)boss );
                    }
                }
            }

            return list.ToArray();
        }

        // An unknown mission gives an empty array here, not null as in getList.
        return new int[]{};
    }
}
}
