/*
 * Caches one GUI material per eTexInfo texture in a static array indexed by the enum, loading each
 * from a png under TEX_PATH the first time it is asked for. createTexObj looks up in cTexScrapDB
 * which texture a scrap lives on and its UV rectangle, sizes a centered plane to that part of the
 * texture and returns a named object. load4Module fills the cache ahead of time for a module, and
 * releaseAll only drops the references.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    /// <summary>
    /// Keeps one GUI material per eTexInfo texture and cuts eTexScrap pieces out of them as flat
    /// objects. load4Module loads a module's textures up front; createTexObj loads any texture it
    /// still lacks; releaseAll forgets them all.
    /// </summary>
    public class c2dResourceManager
    {
        private const string TEX_PATH = "Assets/ABResources/TexScrap/";

        /// <summary>
        /// Sized by eTexInfo.Max, so each enum value below Max has its own slot.
        /// </summary>
        private static Material[] s_Materials = new Material[(int)eTexInfo.Max];

        /// <summary>
        /// Textures each eModule uses, indexed by eModule.
        /// </summary>
        private static eTexInfo[][] s_ModuleTextures = new eTexInfo[][] {
            new eTexInfo[] { eTexInfo.NewNumber, eTexInfo.Window00, eTexInfo.YesNoButton, eTexInfo.ItemIcon002 },
            new eTexInfo[] { },
            new eTexInfo[] { },
            new eTexInfo[] { eTexInfo.MateriaTop, eTexInfo.MateriaFilter, eTexInfo.MateriaSort, eTexInfo.MateriaBox,
                             eTexInfo.CustomTitle, eTexInfo.CustomButton, eTexInfo.CustomDetail, eTexInfo.CrystalShop },
        };

        public static void load4Module(eModule module)
        {
            // The module's value must index a row of s_ModuleTextures; modules 1 and 2 have empty
            // rows and load nothing.
            foreach (eTexInfo info in s_ModuleTextures[(int)module])
            {
                getMaterial(info);
            }
        }

        public static GameObject createTexObj(eTexScrap id)
        {
            Material mat = getMaterial(cTexScrapDB.getTexture(id));
            float wid = 0f;
            float hei = 0f;
            // A scrap on None, or one whose texture is missing, gets a plane of zero size.
            if (mat != null && mat.mainTexture != null)
            {
                // The plane size is the scrap's share of the texture, so a 512-pixel-wide texture
                // with scale 0.25 gives a width of 128.
                wid = mat.mainTexture.width * cTexScrapDB.getScaleX(id);
                hei = mat.mainTexture.height * cTexScrapDB.getScaleY(id);
            }
            Mesh mesh = cMeshUtil.UpdateMesh(new Mesh(),
                cObjUtil.GetVerticesSimplePlane(wid, hei, eOriginIs.CENTER),
                cObjUtil.GetUvSimplePlane(cTexScrapDB.getOffsetX(id), cTexScrapDB.getOffsetY(id), cTexScrapDB.getScaleX(id), cTexScrapDB.getScaleY(id)),
                cObjUtil.GetTrianglesSimplePlane(0),
                cObjUtil.GetColorsSimplePlane(Color.white));
            return cObjUtil.GenerateObj(id.ToString(), mat, mesh);
        }

        public static void releaseAll()
        {
            for (int i = 0; i < s_Materials.Length; i++)
            {
                // Only the references are dropped, nothing is destroyed; the next request loads
                // the file again.
                s_Materials[i] = null;
            }
        }

        private static Material getMaterial(eTexInfo info)
        {
            if (info == eTexInfo.None)
            {
                return null;
            }
            if (s_Materials[(int)info] == null)
            {
                // The file name is the enum name plus .png, for example TEX_PATH followed by
                // Window00.png.
                s_Materials[(int)info] = cMisc.GenGUIMaterial(TEX_PATH + info.ToString() + ".png");
            }
            return s_Materials[(int)info];
        }
    }
}
