using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Duel
{
    /// <summary>
    /// A bar of three atlas sprites in one mesh: left and right caps at their own width, the centre filling
    /// the rest. A height of 0 keeps the sprites' own height; a non-zero flag tiles the centre
    /// instead of stretching it. The eHorizontalBar forms use the chase duel atlas sprites named
    /// after the type with 1, 2, 3 for left, centre and right.
    /// </summary>
    public class cHorizontalBar
    {
        public static GameObject createHorizontalBar(eHorizontalBar type, float width, float height, eOriginIs originIs, int flag = 0)
        {
            string name = type.ToString();
            return createHorizontalBar(cChaseDuelAtlas.instance, name + "1", name + "2", name + "3", width, height, originIs, flag);
        }

        public static GameObject createHorizontalBar(cAtlasManager atlas, string left, string center, string right, float width, float height, eOriginIs originIs, int flag)
        {
            if (height == 0)
            {
                height = atlas.GetTexHei(center);
            }
            float left_w = atlas.GetTexWid(left);
            float right_w = atlas.GetTexWid(right);
            float center_w = Mathf.Max(0, width - left_w - right_w);
            // Every part is laid out from the bar's own left-top, then shifted to the requested origin.
            float x = cMisc.GetLeft(width, originIs);
            float y = cMisc.GetTop(height, originIs);

            // One object carrying one mesh of the three parts, as callers read the bar's mesh (cMisc.GetMesh).
            return atlas.GenerateObj(new cAtlasMeshSpec[] {
                new cAtlasMeshSpec(left, new Vector3(x, y, 0), eOriginIs.LEFT_TOP, left_w, height),
                new cAtlasMeshSpec(center, new Vector3(x + left_w, y, 0), eOriginIs.LEFT_TOP, center_w, height, flag != 0),
                new cAtlasMeshSpec(right, new Vector3(x + left_w + center_w, y, 0), eOriginIs.LEFT_TOP, right_w, height),
            });
        }
    }
}
