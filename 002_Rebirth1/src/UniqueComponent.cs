/*
 * Base class that publishes one static Instance per type argument T, and each closed generic type
 * keeps its own. Awake stores this GameObject's T component in Instance, then calls immortal() and
 * the overridable initialize() in that order, so initialize can already use Instance. When a
 * second object with the same T wakes, it overwrites Instance.
 */
using UnityEngine;

//---------------------------------------------------------------------------
//  <summary>
//    ユニークコンポーネント
//  </summary>
//  <typeparam name="T">UnityEngine.Component</typeparam>
//---------------------------------------------------------------------------  
public class UniqueComponent<T> : MyMonoBehaviour where T : UnityEngine.Component
{
    //=======================================================================
    //  <summary>
    //    プロパティ
    //  </summary>
    //=======================================================================
    //-----------------------------------------------------------------------
    /// <summary>
    ///   Instance
    /// </summary>
    //-----------------------------------------------------------------------
    public static T Instance { get; private set; }

    //-----------------------------------------------------------------------    
    //===========================================================================
    //【Unity Event】
    //===========================================================================
    //-----------------------------------------------------------------------
    /// <summary>
    ///   初期化
    /// </summary>
    //-----------------------------------------------------------------------
    void Awake()
    {
        UniqueComponent<T>.Instance = this.GetComponent<T>();

        immortal();

        initialize();
    }

    /// <summary>
    /// Override point for subclass setup, which runs after Instance has been set.
    /// </summary>
    protected virtual void initialize() { }
}
