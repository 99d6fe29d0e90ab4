/*
 * On Awake, creates each listed prefab unless an active object with the same name already exists,
 * then calls suicide().
 */
using UnityEngine;
using System.Collections.Generic;

public class UniqueObjectLoader : MyMonoBehaviour
{
    [SerializeField]
    public List<Object> objects;

    void Awake()
    {
        foreach (var prefab in objects)
        {
            PrefabFactory.createUnique(prefab as GameObject);
        }

        suicide();
    }
}
