/*
 * Keeps one SQLiteAsync per name inside a single component that lasts across scenes. Instance
 * builds that component lazily: it reuses a GameObject named "SQLiteManager" or creates one, then
 * reuses or adds the component on it. Start then marks the object so that scene loads don't
 * destroy it. GetSQLiteAsync creates an entry the first time a name is asked for and returns that
 * same entry on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

//---------------------------------------------------------------------------
//  <summary>
//    SQLite Manager
//  </summary>
//---------------------------------------------------------------------------
public class SQLiteManager : MonoBehaviour
{
    //=======================================================================
    //【Private】
    //=======================================================================    
    //-----------------------------------------------------------------------
    ///	<summary>
    ///		シングルトン
    ///	</summary>
    //-----------------------------------------------------------------------
    private static SQLiteManager instance;

    //-----------------------------------------------------------------------
    ///	<summary>
    ///		SQLite非同期処理リスト
    ///	</summary>
    //-----------------------------------------------------------------------
    private Dictionary<string, SQLiteAsync> dbs = new Dictionary<string, SQLiteAsync>();

    /// <summary>
    /// Unity creates MonoBehaviours through AddComponent, and the private constructor keeps other
    /// code from calling new on this type.
    /// </summary>
    private SQLiteManager()
    {
    }

    //-----------------------------------------------------------------------
    //【Public】
    //=======================================================================
    //-----------------------------------------------------------------------
    ///	<summary>
    /// SQLite非同期処理取得
    /// </summary>
    /// <param name="name">keyとなる名前</param>
    /// <returns>SQLite非同期処理</returns>
    //-----------------------------------------------------------------------
    public SQLiteAsync GetSQLiteAsync(string name)
    {
        // Keys use the dictionary's default ordinal comparison, so "Main" and "main" are separate
        // entries, and a null name throws ArgumentNullException.
        if (!dbs.ContainsKey(name))
        {
            dbs[name] = new SQLiteAsync();
        }
        return dbs[name];
    }

    //-----------------------------------------------------------------------
    /// <summary>
    ///  取得
    /// </summary>
    //-----------------------------------------------------------------------
    public static SQLiteManager Instance
    {
        get
        {
            // Unity's overloaded null check is also true for a destroyed component, so a lost
            // singleton is rebuilt here with a new, empty dictionary.
            if (instance == null)
            {
                GameObject gameObject = GameObject.Find("SQLiteManager");
                if (gameObject == null)
                {
                    gameObject = new GameObject("SQLiteManager");
                }
                instance = gameObject.GetComponent<SQLiteManager>();
                if (instance == null)
                {
                    instance = gameObject.AddComponent(typeof(SQLiteManager)) as SQLiteManager;
                }
            }
            return instance;
        }
    }

    //-----------------------------------------------------------------------
    //【Unity Event】
    //=======================================================================
    //-----------------------------------------------------------------------
    /// <summary>
    ///  初期化
    /// </summary>
    //-----------------------------------------------------------------------
    void Start()
    {
        // DontDestroyOnLoad only takes effect once Start has run, so a scene load before this
        // component's first frame still destroys it.
        DontDestroyOnLoad(gameObject);
    }
}
