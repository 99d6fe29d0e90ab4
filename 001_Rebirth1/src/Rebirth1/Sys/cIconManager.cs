/*
 * Keeps icon atlases for the UI. Outside inclusion mode it downloads them as asset bundles, one at
 * a time. When the debug setting selects inclusion, it loads prefabs from asset paths listed in a
 * table instead. Icon names are built from a kind prefix, a four-digit id and an optional variant
 * suffix, and the same names are parsed back into kind and id. Callers queue names with RegistLoad
 * and pump Update each frame until IsLoading turns false; they then fetch a material or a quad
 * sized for that kind. cInput reads Escape and either the first touch or the left mouse button.
 */
using Rebirth1_Debug;
using System.Collections.Generic;
using UnityEngine;
using typeData = System.Int32;

namespace Rebirth1.Sys
{
    /// <summary>
    /// Naming, sizing and parsing helpers are static and need no instance, while loading and
    /// material lookup go through the single instance that Setup creates.
    /// </summary>
    public class cIconManager
    {
        #region ICON_INFO

        /// <summary>
        /// Each kind has a prefix and a pixel size. The sizes set both the quad size and the UV
        /// extent in generateObjSub. Kinds that share a prefix string here are told apart only by
        /// getSuffix.
        /// </summary>
        public const string ICON_BOSS_PREFIX = "iBoss";
        public const int ICON_BOSS_WIDTH = 128;
        public const int ICON_BOSS_HEIGHT = 64;
        public const string ICON_BOSSL_PREFIX = "iBoss";
        public const int ICON_BOSSL_WIDTH = 460;
        public const int ICON_BOSSL_HEIGHT = 180;

		public const string ICON_ENEMY_PREFIX = "iEnemy";
        public const int ICON_ENEMY_WIDTH = 128;
        public const int ICON_ENEMY_HEIGHT = 64;

		public const string ICON_MATERIA_PREFIX = "iMateria";
        public const int ICON_MATERIA_WIDTH = 114;
        public const int ICON_MATERIA_HEIGHT = 114;

		public const string ICON_INGREDIENT_PREFIX = "iIngredient";
        public const int ICON_INGREDIENT_WIDTH = 114;
        public const int ICON_INGREDIENT_HEIGHT = 114;

		public const string ICON_WEAPON_PREFIX = "iWeapon";
        public const int ICON_WEAPON_WIDTH = 114;
        public const int ICON_WEAPON_HEIGHT = 114;

		public const string ICON_USER_PREFIX = "iUser";
        public const int ICON_USER_WIDTH = 114;
        public const int ICON_USER_HEIGHT = 114;

		public const string ICON_SUPPORTERa_PREFIX = "iSupportA";
        public const int ICON_SUPPORTERa_WIDTH = 114;
        public const int ICON_SUPPORTERa_HEIGHT = 114;
		public const string ICON_SUPPORTERb_PREFIX = "iSupportB";
		public const int ICON_SUPPORTERb_WIDTH = 464;
		public const int ICON_SUPPORTERb_HEIGHT = 568;

		public const string ICON_EVENT_BANNER_PREFIX = "iEventBanner";
		// sample　360 * 300
		public const int ICON_EVENT_BANNER_WIDTH = 360;
		public const int ICON_EVENT_BANNER_HEIGHT = 300;

		public const string ICON_EVENT_BANNERL_PREFIX = "iEventBanner";
		public const int ICON_EVENT_BANNERL_WIDTH = 640;
		public const int ICON_EVENT_BANNERL_HEIGHT = 160;
	
		public const string ICON_EVENT_BANNERS_PREFIX = "iEventBanner";
		public const int ICON_EVENT_BANNERS_WIDTH = 600;
		public const int ICON_EVENT_BANNERS_HEIGHT = 90;
	
		public const string ICON_EVENT_BANNERR1_PREFIX = "iEventBanner";
		public const int ICON_EVENT_BANNERR1_WIDTH = 1024;
		public const int ICON_EVENT_BANNERR1_HEIGHT = 180;

		public const string ICON_EVENT_BANNERR2_PREFIX = "iEventBanner";
		public const int ICON_EVENT_BANNERR2_WIDTH = 800;
		public const int ICON_EVENT_BANNERR2_HEIGHT = 100;

		public const string ICON_MAP_PREFIX = "iMap";
        public const int ICON_MAP_WIDTH = 162;
        public const int ICON_MAP_HEIGHT = 92;

		public const string ICON_BIKE_PREFIX = "iBike";
        public const int ICON_BIKE_WIDTH = 114;
        public const int ICON_BIKE_HEIGHT = 114;

		public const string ICON_ESCORT_PREFIX = "iEscort";
        public const int ICON_ESCORT_WIDTH = 128;
        public const int ICON_ESCORT_HEIGHT = 64;

		public const string ICON_SUPPORT_SKILL_PREFIX = "iSupportSkill";
        public const int ICON_SUPPORT_SKILL_WIDTH = 100;
        public const int ICON_SUPPORT_SKILL_HEIGHT = 100;

		public const string ICON_UNISON_LB_PREFIX = "iUnison";
        public const int ICON_UNISON_LB_WIDTH = 100;
        public const int ICON_UNISON_LB_HEIGHT = 100;

		public const string ICON_COSTUME_PREFIX = "iCostume";
		public const int ICON_COSTUME_WIDTH = 114;
		public const int ICON_COSTUME_HEIGHT = 114;

		public const string ICON_GIL_PREFIX = "iGil";
		public const int ICON_GIL_WIDTH = 114;
		public const int ICON_GIL_HEIGHT = 114;

		public const string ICON_GEM_PREFIX = "iGem";
		public const int ICON_GEM_WIDTH = 114;
		public const int ICON_GEM_HEIGHT = 114;

		public const string ICON_AP_PREFIX = "iAP";
		public const int ICON_AP_WIDTH = 114;
		public const int ICON_AP_HEIGHT = 114;

		public const string ICON_DUMMY_PREFIX = "iDummy";
		public const int ICON_DUMMY_WIDTH = 114;
		public const int ICON_DUMMY_HEIGHT = 114;

		public const string ICON_BANNER_PREFIX = "iBanner";
		public const int ICON_BANNER_WIDTH = 360;
		public const int ICON_BANNER_HEIGHT = 300;

		public const string ICON_BANNERL_PREFIX = "iBanner";
		public const int ICON_BANNERL_WIDTH = 800;
		public const int ICON_BANNERL_HEIGHT = 500;

		public const string ICON_CHARGE_ROULETTE_PREFIX = "iChargeRoutelle";
		public const int ICON_CHARGE_ROULETTE_WIDTH = 640;
		public const int ICON_CHARGE_ROULETTE_HEIGHT = 360;

		public const string ICON_CHARGE_ROULETTES_PREFIX = "iChargeRoutelle";
		public const int ICON_CHARGE_ROULETTES_WIDTH = 640;
		public const int ICON_CHARGE_ROULETTES_HEIGHT = 360;

		#endregion

		/// <summary>
		/// Read only by loadTable, and only in inclusion mode.
		/// </summary>
		public const string TABLEOBJ_PATH = "Assets/ABResources/Icon/IconAssetBundleObj.asset";		// load assetBundle name

        /// <summary>
        /// Downloaded atlases keyed by bundle name. getMaterial reads them outside inclusion mode,
        /// and clear empties them.
        /// </summary>
        private Dictionary<string, UIAtlas> m_list;
        /// <summary>
        /// Names waiting to download, in request order; registLoad rejects a name already here or
        /// already in m_list.
        /// </summary>
        private Queue<string> m_load;
        /// <summary>
        /// The one download in flight, or null when idle. update starts a download only when this
        /// is null, and onSuccess starts the next only after the current one completes, so
        /// downloads run strictly one after another.
        /// </summary>
        private cWWW m_www;

        /// <summary>
        /// Set by Setup and cleared by Remove; while null, every static wrapper does nothing and
        /// returns null or false.
        /// </summary>
        private static cIconManager s_inst;

		/// <summary>
		/// Per-kind asset directory and prefab list, indexed by the int value of eIcon. Filled only
		/// in inclusion mode; otherwise it stays null and getIconPath returns null.
		/// </summary>
		private cIconAssetBundleObject.cIconSpec[] m_table;

        /// <summary>
        /// The table is loaded only here, so inclusion lookups find paths only if inclusion mode
        /// was already set when Setup ran.
        /// </summary>
        public cIconManager()
        {
            m_list = new Dictionary<string, UIAtlas>();
            m_load = new Queue<string>();
            m_www = null;

			if(cDebugSetting.iconFrom == eAssetBundleFrom.INCLUSION)
				loadTable();
        }
        /// <summary>
        /// Drops cached atlases and pending names but leaves m_www alone. A download in flight
        /// still completes and stores its atlas afterwards, then finds the queue empty and goes
        /// idle.
        /// </summary>
        public void clear()
        {
            m_list.Clear();
            m_load.Clear();
        }
        /// <summary>
        /// Starts the next queued download when none is running. onSuccess chains the rest of the
        /// queue, so this call only restarts the chain after it has gone idle.
        /// </summary>
        public void update()
        {
            // Waits while cResources reports an unused-asset unload, leaving the queue untouched
            // until a later call.
            if (cResources.IsUnloadUnusedAssets())
                return;

            if (m_www == null && m_load.Count > 0)
            {
                string url = m_load.Dequeue();
                m_www = new cWWW(url, true);
                m_www.onSuccess = onSuccess;
            }
        }
        private void onSuccess(cWWW www)
        {
            string file = www.name;
            AssetBundle bundle = www.assetBundle;

            GameObject go = bundle.mainAsset as GameObject;

            UIAtlas atlas = go.GetComponent<UIAtlas>();
            // The indexer replaces an entry already present; registLoad keeps duplicates out of
            // both the map and the queue, but a name can arrive again while it is downloading.
            if (atlas != null)
                m_list[file] = atlas;

            // Unload(false) frees the bundle itself but keeps the loaded atlas, material and
            // texture alive, which is what m_list and getMaterial rely on.
            bundle.Unload(false);

            www.Dispose();

            // Setting m_www to null only when the queue is empty is what lets isLoading report
            // false and lets update restart the chain for later requests.
            if (m_load.Count <= 0)
            {
                m_www = null;
            }
            else
            {
                string url = m_load.Dequeue();
                m_www = new cWWW(url, true);
                m_www.onSuccess = onSuccess;
            }
        }

        /// <summary>
        /// Builds the bundle name with getName, so the same id remapping applies to the request and
        /// to later lookups.
        /// </summary>
        public void registLoad(eIcon icon, int id)
        {
            string name = getName(icon, id);
            registLoad(name);
        }
        public void registLoad(string abName)
        {
			// インクルージョンのときは起こってはいけないので、無視
			if(cDebugSetting.iconFrom == eAssetBundleFrom.INCLUSION)	
				return;
            // A name already loaded or already waiting is ignored, so repeating a request every
            // frame costs only these two lookups; Queue.Contains scans every pending name.
            if (m_list.ContainsKey(abName))
                return;
            if (m_load.Contains(abName))
                return;

            m_load.Enqueue(abName);
        }
        /// <summary>
        /// True from the first registLoad until the last queued download has succeeded; callers
        /// poll this before asking for materials.
        /// </summary>
        public bool isLoading()
        {
            return  m_www != null || m_load.Count > 0;
        }

        /// <summary>
        /// Outside inclusion mode this returns null until the matching registLoad download has
        /// finished.
        /// </summary>
        public Material getMaterial(eIcon icon, int id)
        {
            string name = getName(icon, id);

            return getMaterial(name);
        }
        /// <summary>
        /// In inclusion mode every call loads the prefab by its table path, with no caching in
        /// m_list. Otherwise only atlases already downloaded are found, and anything else yields
        /// null.
        /// </summary>
        public Material getMaterial(string name)
        {
			if (cDebugSetting.iconFrom == eAssetBundleFrom.INCLUSION) {
				return getMaterialInclusion (name);
			} else {
            UIAtlas atlas;
				if (m_list.TryGetValue (name, out atlas))
					return atlas.spriteMaterial;
			}

            return null;
        }

        /// <summary>
        /// Builds a single-quad mesh of w by h with white vertex colour and the atlas material, or
        /// returns null when no material is available yet.
        /// </summary>
        private GameObject generateObjSub(Material mat, int w, int h, string name, eOriginIs originIs)
        {
            if (mat != null)
            {
                int iw = mat.mainTexture.width;
                int ih = mat.mainTexture.height;
                Vector3[] vert = cObjUtil.GetVerticesSimplePlane(w, h, originIs);
                // The UV extent runs from 0,0 to the icon size divided by the texture size. For
                // example, a 114 by 114 icon on a 128 by 128 texture gives 114/128 = 0.890625 on
                // both axes. The float casts keep the division from truncating to 0.
                Vector2[] uv = cObjUtil.GetUvSimplePlane(0, 0, (float)w / (float)iw, (float)h / (float)ih);
                Color[] color = cObjUtil.GetColorsSimplePlane(Color.white);
                typeData[] tris = cObjUtil.GetTrianglesSimplePlane(0);

				Mesh mesh = cMeshUtil.UpdateMesh(null, vert, uv, tris, color);

                return cObjUtil.GenerateObj(name, mat, mesh);
            }
            return null;
        }
        /// <summary>
        /// Sizes the quad with the MATERIA dimensions, 114 by 114, whatever kind the bundle belongs
        /// to, and gives the object the passed name rather than the bundle name.
        /// </summary>
        public GameObject generateObj(string abName, string name, eOriginIs originIs)
        {
            Material mat = getMaterial(abName);

            return generateObjSub(mat, ICON_MATERIA_WIDTH, ICON_MATERIA_HEIGHT, name, originIs);
        }
        /// <summary>
        /// Uses the kind's own pixel size, so a BOSSL quad is 460 by 180 while a BOSS quad is 128
        /// by 64. For an unknown kind, GetWidth and GetHeight log an error and return 0.
        /// </summary>
        public GameObject generateObj(eIcon icon, int id, eOriginIs originIs)
        {
            Material mat = getMaterial(icon, id);
            
            int w = GetWidth(icon);
            int h = GetHeight(icon);
			string name = getName(icon, id, false);

            return generateObjSub(mat, w, h, name, originIs);
        }

        #region STATIC_METHOD
        /// <summary>
        /// Creates a fresh instance, replacing any earlier one without clearing it; in inclusion
        /// mode this is also when the path table is read.
        /// </summary>
        public static void Setup()
        {
            s_inst = new cIconManager();
        }
        /// <summary>
        /// Clears the caches first, then drops the instance, so every static call afterwards
        /// returns null or false.
        /// </summary>
        public static void Remove()
        {
            Clear();
            s_inst = null;
        }
        public static void Clear()
        {
            if (s_inst != null)
                s_inst.clear();
        }
        public static void Update()
        {
            if (s_inst != null)
                s_inst.update();
        }
        public static void RegistLoad(eIcon icon, int id)
        {
            if (s_inst != null)
                s_inst.registLoad(icon, id);
        }
        public static void RegistLoad(string abName)
        {
            if (s_inst != null)
                s_inst.registLoad(abName);
        }
        public static bool IsLoading()
        {
            if (s_inst != null)
                return s_inst.isLoading();
            return false;
        }
        public static Material GetMaterial(eIcon icon, int id)
        {
            if (s_inst != null)
                return s_inst.getMaterial(icon, id);
            return null;
        }
        public static GameObject GenerateObj(eIcon icon, int id, eOriginIs originIs)
        {
            if (s_inst != null)
                return s_inst.generateObj(icon, id, originIs);
            return null;
        }
        /// <summary>
        /// Uses the bundle name as the object name too.
        /// </summary>
        public static GameObject GenerateObj(string asset, eOriginIs originIs)
        {
			return GenerateObj(asset, asset, originIs);
        }
		public static GameObject GenerateObj(string asset, string name, eOriginIs originIs)
		{
			if (s_inst != null)
				return s_inst.generateObj(asset, name, originIs);
			return null;
		}
        #endregion

		/// <summary>
		/// Produces prefix, then id padded to at least four digits, then suffix. For example,
		/// MATERIA with id 7 gives iMateria0007, and BOSSL with id 12 gives iBoss0012L. With freeId
		/// false, support skill ids are remapped through convSupportSkillId before formatting.
		/// </summary>
		public static string getName(eIcon icon, int id, bool freeId = false)
		{
			// 対応に間違いが多いので、idを強制的に１にするよう変更
			if (!freeId) {
				switch (icon) {
				case eIcon.SUPPORT_SKILL:
					id = convSupportSkillId(id);
					break;
				case eIcon.GIL:
				case eIcon.GEM:
				case eIcon.AP:
				case eIcon.DUMMY:
					id = 1;
					break;
				default:
					break;
				}
			}

			// The 0000 format pads but does not truncate, so id 12345 prints as 12345.
			return string.Format("{0}{1:0000}{2}", getPrefix(icon), id, getSuffix(icon));
		}

		// サフィックス生成
		private static string getSuffix(eIcon icon)
		{
			// The suffix is the only part of the name that tells apart kinds sharing a prefix,
			// such as BOSS and BOSSL or the event banner variants; EVENT_BANNER and BANNER get
			// none.
			switch (icon) {
			case eIcon.BANNERL:
			case eIcon.EVENT_BANNERL:
			case eIcon.BOSSL:
				return "L";

			case eIcon.CHARGE_ROULETTES:
			case eIcon.EVENT_BANNERS:
				return "S";

			case eIcon.EVENT_BANNERR1:
				return "R1";

			case eIcon.EVENT_BANNERR2:
				return "R2";

			default:
				break;
			}
			return string.Empty;
		}

		// プリフィックス生成
		private static string getPrefix(eIcon icon)
        {
            // Several kinds return the same prefix string, which is why name parsing in getIcon
            // and GetIconId can match more than one kind. An unlisted kind logs an error and gets
            // an empty prefix.
            switch (icon)
            {
                case eIcon.BOSS:
					return ICON_BOSS_PREFIX;
				case eIcon.BOSSL:
					return ICON_BOSSL_PREFIX;
				case eIcon.ENEMY:
					return ICON_ENEMY_PREFIX;
                case eIcon.MATERIA:
                    return ICON_MATERIA_PREFIX;
                case eIcon.INGREDIENT:
                    return ICON_INGREDIENT_PREFIX;
                case eIcon.WEAPON:
                    return ICON_WEAPON_PREFIX;
                case eIcon.USERICON:
                    return ICON_USER_PREFIX;
                case eIcon.SUPPORTERa:
                    return ICON_SUPPORTERa_PREFIX;
                case eIcon.SUPPORTERb:
                    return ICON_SUPPORTERb_PREFIX;
                case eIcon.EVENT_BANNER:
					return ICON_EVENT_BANNER_PREFIX;
				case eIcon.EVENT_BANNERL:
					return ICON_EVENT_BANNERL_PREFIX;
				case eIcon.EVENT_BANNERS:
					return ICON_EVENT_BANNERS_PREFIX;
				case eIcon.EVENT_BANNERR1:
					return ICON_EVENT_BANNERR1_PREFIX;
				case eIcon.EVENT_BANNERR2:
					return ICON_EVENT_BANNERR2_PREFIX;
                case eIcon.MAP:
                    return ICON_MAP_PREFIX;
                case eIcon.BIKE:
                    return ICON_BIKE_PREFIX;
                case eIcon.ESCORT:
                    return ICON_ESCORT_PREFIX;
                case eIcon.SUPPORT_SKILL:
                    return ICON_SUPPORT_SKILL_PREFIX;
				case eIcon.COSTUME:
					return ICON_COSTUME_PREFIX;
				case eIcon.GIL:
					return ICON_GIL_PREFIX;
				case eIcon.GEM:
					return ICON_GEM_PREFIX;
				case eIcon.AP:
					return ICON_AP_PREFIX;
				case eIcon.DUMMY:
					return ICON_DUMMY_PREFIX;
				case eIcon.BANNER:
					return ICON_BANNER_PREFIX;
				case eIcon.BANNERL:
					return ICON_BANNERL_PREFIX;
				case eIcon.UNISON_LB:
					return ICON_UNISON_LB_PREFIX;
				case eIcon.CHARGE_ROULETTE:
					return ICON_CHARGE_ROULETTE_PREFIX;
				case eIcon.CHARGE_ROULETTES:
					return ICON_CHARGE_ROULETTES_PREFIX;

                default:
                    Logger.error("no icon enum");
                    return string.Empty;
            }
        }
        public static int GetWidth(eIcon icon)
        {
            // Width and height cover the same kinds as getPrefix; a kind left out logs an error
            // and yields 0, which would make a zero-sized quad.
            switch (icon)
            {
                case eIcon.BOSS:
                    return ICON_BOSS_WIDTH;
                case eIcon.ENEMY:
                    return ICON_ENEMY_WIDTH;
                case eIcon.MATERIA:
                    return ICON_MATERIA_WIDTH;
                case eIcon.INGREDIENT:
                    return ICON_INGREDIENT_WIDTH;
                case eIcon.WEAPON:
                    return ICON_WEAPON_WIDTH;
                case eIcon.USERICON:
                    return ICON_USER_WIDTH;
                case eIcon.SUPPORTERa:
                    return ICON_SUPPORTERa_WIDTH;
                case eIcon.SUPPORTERb:
                    return ICON_SUPPORTERb_WIDTH;
                case eIcon.EVENT_BANNER:
					return ICON_EVENT_BANNER_WIDTH;
				case eIcon.EVENT_BANNERL:
					return ICON_EVENT_BANNERL_WIDTH;
				case eIcon.EVENT_BANNERS:
					return ICON_EVENT_BANNERS_WIDTH;
				case eIcon.EVENT_BANNERR1:
					return ICON_EVENT_BANNERR1_WIDTH;
				case eIcon.EVENT_BANNERR2:
					return ICON_EVENT_BANNERR2_WIDTH;
				case eIcon.MAP:
                    return ICON_MAP_WIDTH;
				case eIcon.BOSSL:
					return ICON_BOSSL_WIDTH;
				case eIcon.BIKE:
                    return ICON_BIKE_WIDTH;
                case eIcon.ESCORT:
                    return ICON_ESCORT_WIDTH;
                case eIcon.SUPPORT_SKILL:
                    return ICON_SUPPORT_SKILL_WIDTH;
				case eIcon.COSTUME:
					return ICON_COSTUME_WIDTH;
				case eIcon.GIL:
					return ICON_GIL_WIDTH;
				case eIcon.GEM:
					return ICON_GEM_WIDTH;
				case eIcon.AP:
					return ICON_AP_WIDTH;
				case eIcon.DUMMY:
					return ICON_DUMMY_WIDTH;
				case eIcon.BANNER:
					return ICON_BANNER_WIDTH;
				case eIcon.BANNERL:
					return ICON_BANNERL_WIDTH;
				case eIcon.UNISON_LB:
					return ICON_UNISON_LB_WIDTH;
				case eIcon.CHARGE_ROULETTE:
					return ICON_CHARGE_ROULETTE_WIDTH;
				case eIcon.CHARGE_ROULETTES:
					return ICON_CHARGE_ROULETTES_WIDTH;
					

                default:
                    Logger.error("no icon enum");
                    return 0;
            }
        }
        public static int GetHeight(eIcon icon)
        {
            switch (icon)
            {
                case eIcon.BOSS:
                    return ICON_BOSS_HEIGHT;
                case eIcon.ENEMY:
                    return ICON_ENEMY_HEIGHT;
                case eIcon.MATERIA:
                    return ICON_MATERIA_HEIGHT;
                case eIcon.INGREDIENT:
                    return ICON_INGREDIENT_HEIGHT;
                case eIcon.WEAPON:
                    return ICON_WEAPON_HEIGHT;
                case eIcon.USERICON:
                    return ICON_USER_HEIGHT;
                case eIcon.SUPPORTERa:
                    return ICON_SUPPORTERa_HEIGHT;
                case eIcon.SUPPORTERb:
                    return ICON_SUPPORTERb_HEIGHT;
                case eIcon.EVENT_BANNER:
					return ICON_EVENT_BANNER_HEIGHT;
				case eIcon.EVENT_BANNERL:
					return ICON_EVENT_BANNERL_HEIGHT;
				case eIcon.EVENT_BANNERS:
					return ICON_EVENT_BANNERS_HEIGHT;
				case eIcon.EVENT_BANNERR1:
					return ICON_EVENT_BANNERR1_HEIGHT;
				case eIcon.EVENT_BANNERR2:
					return ICON_EVENT_BANNERR2_HEIGHT;
				case eIcon.MAP:
                    return ICON_MAP_HEIGHT;
				case eIcon.BOSSL:
					return ICON_BOSSL_HEIGHT;
				case eIcon.BIKE:
                    return ICON_BIKE_HEIGHT;
                case eIcon.ESCORT:
                    return ICON_ESCORT_HEIGHT;
                case eIcon.SUPPORT_SKILL:
                    return ICON_SUPPORT_SKILL_HEIGHT;
				case eIcon.COSTUME:
					return ICON_COSTUME_HEIGHT;
				case eIcon.GIL:
					return ICON_GIL_HEIGHT;
				case eIcon.GEM:
					return ICON_GEM_HEIGHT;
				case eIcon.AP:
					return ICON_AP_HEIGHT;
				case eIcon.DUMMY:
					return ICON_DUMMY_HEIGHT;
				case eIcon.BANNER:
					return ICON_BANNER_HEIGHT;
				case eIcon.BANNERL:
					return ICON_BANNERL_HEIGHT;
				case eIcon.UNISON_LB:
					return ICON_UNISON_LB_HEIGHT;
				case eIcon.CHARGE_ROULETTE:
					return ICON_CHARGE_ROULETTE_HEIGHT;
				case eIcon.CHARGE_ROULETTES:
					return ICON_CHARGE_ROULETTES_HEIGHT;

                default:
                    Logger.error("no icon enum");
                    return 0;
            }
        }

        /// <summary>
        /// These enum overloads pass the enum's numeric value as the icon id, so that value is also
        /// the four-digit number in the bundle name.
        /// </summary>
        public static void RegistLoad(Duel.eMateria materia)
        {
            RegistLoad(eIcon.MATERIA, (int)materia);
        }
        public static void RegistLoad(GM.eIngredient ingredient)
        {
            RegistLoad(eIcon.INGREDIENT, (int)ingredient);
        }
        public static void RegistLoad(GM.eWeapon weapon)
        {
            RegistLoad(eIcon.WEAPON, (int)weapon);
        }
        public static void RegistLoad(GM.eDuelBoss boss)
        {
            RegistLoad(eIcon.BOSS, (int)boss);
        }
        public static void RegistLoad(GM.eChaseEnemy enemy)
        {
            RegistLoad(eIcon.ENEMY, (int)enemy);
        }
        public static Material GetMaterial(Duel.eMateria materia)
        {
            return GetMaterial(eIcon.MATERIA, (int)materia);
        }
        public static Material GetMaterial(GM.eIngredient ingredient)
        {
            return GetMaterial(eIcon.INGREDIENT, (int)ingredient);
        }
        public static Material GetMaterial(GM.eWeapon weapon)
        {
            return GetMaterial(eIcon.WEAPON, (int)weapon);
        }
        public static Material GetMaterial(GM.eDuelBoss boss)
        {
            return GetMaterial(eIcon.BOSS, (int)boss);
        }
        public static Material GetMaterial(GM.eChaseEnemy enemy)
        {
            return GetMaterial(eIcon.ENEMY, (int)enemy);
        }
        public static Material GetMaterial(GM.eUserIcon icon)
        {
            return GetMaterial(eIcon.USERICON, (int)icon);
        }
        public static GameObject GenerateObj(Duel.eMateria materia, eOriginIs originIs)
        {
            return GenerateObj(eIcon.MATERIA, (int)materia, originIs);
        }
        public static GameObject GenerateObj(GM.eIngredient ingredient, eOriginIs originIs)
        {
            return GenerateObj(eIcon.INGREDIENT, (int)ingredient, originIs);
        }
        public static GameObject GenerateObj(GM.eWeapon weapon, eOriginIs originIs)
        {
            return GenerateObj(eIcon.WEAPON, (int)weapon, originIs);
        }
        public static GameObject GenerateObj(GM.eDuelBoss boss, eOriginIs originIs)
        {
            return GenerateObj(eIcon.BOSS, (int)boss, originIs);
        }
        public static GameObject GenerateObj(GM.eChaseEnemy enemy, eOriginIs originIs)
        {
            return GenerateObj(eIcon.ENEMY, (int)enemy, originIs);
        }
        public static GameObject GenerateObj(GM.eUserIcon icon, eOriginIs originIs)
        {
            return GenerateObj(eIcon.USERICON, (int)icon, originIs);
        }

        /// <summary>
        /// True when the name begins with any kind's prefix; neither the id nor the suffix is
        /// checked.
        /// </summary>
        public static bool IsIconName(string name)
        {
            eIcon icon = getIcon(name);
            return (icon != eIcon.NONE);
        }
        public static eIcon getIcon(string name)
        {
            // Scans kinds from 0 up to MAX and returns the first whose prefix starts the name. For
            // kinds sharing a prefix, the lowest enum value wins and suffixes play no part.
            int max = (int)eIcon.MAX;

            for(int i=0; i<max; i++)
            {
                eIcon icon = (eIcon)i;
                string prefix = getPrefix(icon);
                if (name.IndexOf(prefix) == 0)
                {
                    return icon;
                }
            }
            return eIcon.NONE;
        }

		// テーブルの読み込み
		private void loadTable()
		{
			// Loaded from a fixed asset path; getIconPath indexes its entries by the int value of
			// eIcon.
			cIconAssetBundleObject obj = Resources.LoadAssetAtPath<cIconAssetBundleObject>(TABLEOBJ_PATH);
			cDebug.Assert(obj != null, "no cIconAssetBundleObj");

			m_table = obj.m_table;
		}

		// アイコンマテリアルを取得(インクルージョン)
		private Material getMaterialInclusion(string name)
		{
			// Each call loads the prefab again by path; a name with no table entry, no prefab or
			// no UIAtlas component gives null.
			string path = getIconPath(name);
			if (path != null) {
				// オブジェクトを取得
				UnityEngine.GameObject obj = Resources.LoadAssetAtPath<GameObject>(path);
				if (obj != null){
					UIAtlas atlas = obj.GetComponent<UIAtlas>();
					if (atlas != null)
						return atlas.spriteMaterial;
				}
			}
			return null;
		}

		// アイコンパス取得
		private string getIconPath(string abName)
		{
			// Resolves the kind from the name's prefix, then treats the digits after the prefix as
			// a 1-based index into that kind's prefab list.
			eIcon icon = getIcon(abName);
			int type = (int)icon;
			if (m_table != null && type >= 0 && type < m_table.Length) {
				string dir = m_table[type].assetDir;
				string[] prefab = m_table[type].prefab;

				string prefix = getPrefix (icon);
				string name = abName.Substring (prefix.Length);

				// For example, iMateria0007 leaves 0007, which parses to 7 and selects prefab[6],
				// giving dir + prefab[6] + .prefab. An id of 0, or one beyond the list length,
				// falls outside the range check and gives null.
				int index = cMisc.intParse(name, 0) - 1;
				if (index >= 0 && index < prefab.Length) {
					string path = dir + prefab [index] + ".prefab";
					return path;
				}
			}
			return null;
		}

		// サポートスキルIDのコンバート
		private static int convSupportSkillId(int id)
		{
			// Maps each listed support skill to its icon number; any other value falls back to
			// icon 1.
			switch ((GM.eSupportSkill)id) {
			case GM.eSupportSkill.PowerUp:
				return 2;
			case GM.eSupportSkill.GuardUp:
				return 3;
			case GM.eSupportSkill.MagicUp:
				return 4;
			case GM.eSupportSkill.GilUp:
				return 5;
			case GM.eSupportSkill.PlayerExpUp:
				return 6;
			case GM.eSupportSkill.DamageCut:
				return 7;
			case GM.eSupportSkill.MateriaExpUp:
				return 11;

			default:
				return 1;
			}
		}


		// バンドルからアイコンを取得
		public static bool GetIconId(string assetName, out eIcon icon, out int id)
		{
			// Like getIcon, but a prefix match counts only when the digits after it parse to a
			// positive id. For kinds with a suffix, the name must also end with that suffix;
			// otherwise the scan moves on to later kinds. A kind without a suffix accepts any
			// ending, so for shared prefixes the enum order still decides.
			uint max = (uint)eIcon.MAX;
			for (int idx = 0; idx < max; idx++) {
				icon = (eIcon)idx;
				string prefix = getPrefix (icon);
				if (assetName.IndexOf (prefix) == 0) {
					id = cMisc.intParse (assetName.Substring (prefix.Length), 0);
					if (id > 0) {
						string suffix = getSuffix (icon);
						if (string.IsNullOrEmpty (suffix) || assetName.EndsWith (suffix))
							return true;
					}
				}
			}
			// When nothing matches, icon is NONE and id is -1.
			icon = eIcon.NONE;
			id = -1;
			return false;
		}

		/// <summary>
		/// Highest valid id per kind, used only by Correct; any unlisted kind gets 1.
		/// </summary>
		private static int GetMax(eIcon icon)
		{
			switch (icon) {
			case eIcon.ENEMY:		return 91;
			case eIcon.MATERIA:		return 124;
			case eIcon.INGREDIENT:	return 400;
			case eIcon.WEAPON:		return 64;
			case eIcon.USERICON:	return 10;
			case eIcon.SUPPORTERa:
			case eIcon.SUPPORTERb:	return 10;
			case eIcon.MAP:			return 21;
			case eIcon.BOSS:
			case eIcon.BOSSL:		return 88;
			case eIcon.BIKE:		return 60;
			case eIcon.ESCORT:		return 1;
			case eIcon.SUPPORT_SKILL:return 36;
			case eIcon.EVENT_BANNER:
			case eIcon.EVENT_BANNERL:
			case eIcon.EVENT_BANNERS:return 130;
			case eIcon.COSTUME:		return 6;
			case eIcon.GIL:			return 1;
			case eIcon.GEM:			return 1;
			case eIcon.AP:			return 1;
			case eIcon.DUMMY:		return 1;
			case eIcon.EVENT_BANNERR1:
			case eIcon.EVENT_BANNERR2:	
				return 10;
			case eIcon.BANNER:
			case eIcon.BANNERL:		return 2;
			case eIcon.UNISON_LB:	return 6;
			case eIcon.CHARGE_ROULETTE:
			case eIcon.CHARGE_ROULETTES:	return 1;

			default:
				break;
			}
			return 1;
		}

		// ファイルネームを訂正
		public static void Correct(ref string assetName)
		{
		// Rewrites a parseable icon name whose id exceeds its kind's GetMax to that kind's id 1
		// name; names that don't parse, and names with ids in range, stay unchanged. For example,
		// iMateria0200 is above 124 and becomes iMateria0001.
		eIcon icon;
		int id;
		if (cIconManager.GetIconId (assetName, out icon, out id)) {
			// バンドル用の定義を取得
			int max = cIconManager.GetMax (icon);
				// 存在しない数字なら、特定の数字用オブジェクトを差し替える
				if (id < 1 || id > max) {
					id = 1;
					// Passing freeId true keeps the id at 1 instead of sending it through the
					// support skill remapping.
					assetName = cIconManager.getName (icon, id, true);
				}
			}
		}
    }

    /// <summary>
    /// Static polling helpers that read the first touch on touch devices and fall back to the left
    /// mouse button only when no touches are present; positions are screen pixels with z set to 0.
    /// </summary>
    public class cInput
    {

        public cInput()
        {

        }
        public static bool GetEscape()
        {
            // KeyUp is true only on the frame the key is released, so holding Escape reports once.
            return Input.GetKeyUp(KeyCode.Escape);
        }

        public static bool GetTouch(out Vector3 pos)
        {
            // When any touch exists the mouse is not consulted, even if the first touch is in a
            // phase this method rejects.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                // Ended and Canceled fall through to the false return, so a lifted finger stops
                // reporting on its release frame.
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        pos = touch.position;
                        return true;
                }
            }
            else if (Input.GetMouseButton(0))
            {
                pos = Input.mousePosition;
                return true;
            }
            pos = Vector3.zero;
            return false;
        }
        /// <summary>
        /// True only on the frame the first touch begins or the left button goes down.
        /// </summary>
        public static bool GetTouchDown(out Vector3 pos)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        pos = touch.position;
                        return true;
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                pos = Input.mousePosition;
                return true;
            }
            pos = Vector3.zero;
            return false;
        }
        /// <summary>
        /// Only the Ended phase is reported; a Canceled touch returns false here.
        /// </summary>
        public static bool GetTouchUp(out Vector3 pos)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    case TouchPhase.Ended:
                        pos = touch.position;
                        return true;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                pos = Input.mousePosition;
                return true;
            }
            pos = Vector3.zero;
            return false;
        }

        /// <summary>
        /// These overloads call the positional versions and discard the position.
        /// </summary>
        public static bool GetTouch()
        {
            Vector3 pos;
            return GetTouch(out pos);
        }
        public static bool GetTouchDown()
        {
            Vector3 pos;
            return GetTouchDown(out pos);
        }
        public static bool GetTouchUp()
        {
            Vector3 pos;
            return GetTouchUp(out pos);
        }
    }
}
