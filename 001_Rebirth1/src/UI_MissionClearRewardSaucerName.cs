/*
 * Builds the saucer name row from a prefab. It writes the localized name and then destroys the
 * JemRoot or WinPrize child according to usingJem. create returns null if the prefab fails to
 * instantiate. It returns the row unconfigured, without the z reset, if the component is missing.
 */
using GameEnum;
using Rebirth1.Network;
using Rebirth1.Sys;
using UnityEngine;
using UnityLibs;

public class UI_MissionClearRewardSaucerName : MenuContents
{
    [SerializeField]
    private UILabel saucerNameLabel = null;
    [SerializeField]
    private UILabel jemLabel = null;

    public static GameObject create(GameObject parent, string saucerName, int usingJem)
    {
        GameObject instance = PrefabFactory.create(
            "Prefabs/UI/UI_MissionRewardsDetailSaucerName",
            "saucerName",
            parent,
            true);

        if (instance == null)
        {
            return null;
        }

        UI_MissionClearRewardSaucerName template = instance.GetComponent<UI_MissionClearRewardSaucerName>();
        if (template == null)
        {
            return instance;
        }

        template.setName(saucerName);
        template.setUsingJem(usingJem);

        instance.transform.localPosition = new Vector3(instance.transform.localPosition.x,instance.transform.localPosition.y,0.0f);
        return instance;
    }

    private void setName(string saucerName)
    {
        saucerNameLabel.text = string.Format(Localization.Get("roulette_detail_saucer_name"), saucerName);
    }

    /// <summary>
    /// Destroys only the first object with that name, searching this object and its active
    /// descendants; if none matches, nothing happens.
    /// </summary>
    private void destroyObject(string objName)
    {
        Transform[] transform = this.gameObject.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform tr in transform)
        {
            if (tr.name == objName)
            {
                Destroy(tr.gameObject);
                return;
            }
        }
        return;
    }

    private void setUsingJem(int usingJem)
    {
        // -1 removes JemRoot and keeps WinPrize. 0 removes both. A positive value removes WinPrize
        // and shows the amount, so 5 appears as "x5".
        if(usingJem == -1)
        {
            destroyObject("JemRoot");
        }else
        {
            destroyObject("WinPrize");

            if (usingJem == 0)
            {
                destroyObject("JemRoot");
            }else
            {
                jemLabel.text = "x" + usingJem.ToString();
            }
        }
    }
}
