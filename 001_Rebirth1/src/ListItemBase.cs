using UnityEngine;

public class ListItemBase : MyMonoBehaviour
{
    [SerializeField]
    private GameObject filterObject;

    [SerializeField]
    private GameObject filterEffectObject;

    /// <summary>
    /// Public, so it can be set per item in the inspector.
    /// </summary>
    public bool IsTutorialFilter = false;

    /// <summary>
    /// Greys the item out (filtered) or shows it normally.
    /// </summary>
    public void enableFilter(bool enable)
    {
        this.filterObject.SetActive(enable);
        if (this.filterEffectObject != null)
        {
            this.filterEffectObject.SetActive(enable);
        }
    }
}
