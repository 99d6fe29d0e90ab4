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
}
