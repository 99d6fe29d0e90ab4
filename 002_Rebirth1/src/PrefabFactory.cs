/*
 * Instantiates prefabs, either given directly or loaded from a Resources path, and sets the new
 * object's name, parent, scale and active state. The path overloads load the prefab with
 * Resources.Load and pass it to the matching prefab overload. createUnique first looks for a scene
 * object with the prefab's name through GameObject.Find and instantiates only when none is found,
 * so repeated calls return the same object.
 */
using UnityEngine;

//---------------------------------------------------------------------------
//  <summary>
//    プレハブ生成クラス
//  </summary>
//---------------------------------------------------------------------------  
public class PrefabFactory
{
    //-----------------------------------------------------------------------    
    //===========================================================================
    //【Public】
    //===========================================================================
    //-----------------------------------------------------------------------
    /// <summary>
    ///   プレハブからのインスタンス生成
    /// </summary>
    /// <param name="prefab">プレハブ</param>
    /// <param name="name">名前</param>
    /// <param name="parent">親</param>
    /// <param name="active">アクティブ化するかどうか</param>
    /// <returns>生成したインスタンス</returns>
    //-----------------------------------------------------------------------
    public static GameObject create(
        GameObject prefab, string name = null, GameObject parent = null, bool active = true)
    {
        Logger.info("[Prefab] Prefab => " + prefab.name + ", Name => " + name + ", Active => " + active);
        GameObject instance = Object.Instantiate(prefab) as GameObject;
        // With no name, the instance takes the prefab's name instead of Unity's default name with
        // a "(Clone)" suffix, and createUnique relies on this to find it again.
        instance.name = (name != null ) ? name : prefab.name;
        instance.transform.parent = (parent != null) ? parent.transform : null;
        // This runs after parenting, so the scale is 1 relative to the new parent, and it
        // overrides the prefab root's own scale.
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.SetActive(active);

        return instance;
    }

    public static GameObject create(
        string path, string name = null, GameObject parent = null, bool active = true)
    {
        Logger.info("[Prefab] Path => " + path + ", Name => " + name);
        GameObject prefab = Resources.Load(path) as GameObject;
        // Resources.Load returns null for a missing path, and this check comes before create reads
        // prefab.name.
        DebugUtils.Assert(prefab != null);

        return create(prefab, name, parent, active);
    }

    public static GameObject createUnique(GameObject prefab, GameObject parent = null, bool active = true)
    {
        // GameObject.Find matches active objects only, so an earlier instance created with active
        // false is not found and a second copy gets made.
        GameObject instance = GameObject.Find(prefab.name);
        if (instance == null)
        {
            instance = create(prefab, null, parent, active);
        }
        else
        {
            Logger.info("[Prefab] Found GameObject => " + prefab.name);
        }

        return instance;
    }

    public static GameObject createUnique(string path, GameObject parent = null, bool active = true)
    {
        Logger.info("[Prefab] Path => " + path);

        return createUnique(Resources.Load(path) as GameObject, parent, active);
    }
}
