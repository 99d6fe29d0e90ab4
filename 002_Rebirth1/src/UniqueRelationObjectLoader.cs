/*
 * Makes sure each listed prefab exists, as createUnique does, and keeps the resulting objects.
 * When this component is destroyed, each kept object, whether it was found or newly created, goes
 * to DelayedDestroy.destroy with a delay of 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniqueRelationObjectLoader : MyMonoBehaviour
{
    [SerializeField]
    public List<Object> prefabs;

    public List<GameObject> Objects { get; set; }

    void Awake()
    {
        Objects = new List<GameObject>();
        foreach (var prefab in prefabs)
        {
            Objects.Add(PrefabFactory.createUnique(prefab as GameObject));
        }
    }

    void OnDestroy()
    {
        foreach (var obj in Objects)
        {
            DelayedDestroy.destroy(obj, 0);
        }
    }
}
