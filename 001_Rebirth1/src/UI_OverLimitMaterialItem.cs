using UnityEngine;
using Rebirth1.Model;

public class UI_OverLimitMaterialItem : MyMonoBehaviour
{
    #region ===Fields===
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel count;
    #endregion

    /// <summary>
    /// Neither parent nor target shapes the result beyond the parent passed to the factory; target
    /// is ignored.
    /// </summary>
    public static GameObject create(GameObject parent, GameObject target)
    {
        GameObject instance = PrefabFactory.create("Prefabs/UI/UI_HelpItem", "Help", parent, true);
        return instance;
    }
}
