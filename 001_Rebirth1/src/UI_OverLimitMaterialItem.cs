/*
 * Builds an over-limit material list item by instantiating its prefab from a resource path under
 * the given parent and returning the new object.
 */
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
    /// Creates the item under parent; target is ignored.
    /// </summary>
    public static GameObject create(GameObject parent, GameObject target)
    {
        GameObject instance = PrefabFactory.create("Prefabs/UI/UI_OverLimitMaterialItem", "UI_OverLimitMaterialItem", parent, true);
        return instance;
    }
}
