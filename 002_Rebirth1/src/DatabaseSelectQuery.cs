/*
 * Reads the rows of one SELECT over several frames in a coroutine, then passes them all to a
 * callback. request builds the object from a prefab and queues it on QueryStack. execute starts
 * the coroutine, which sets IsComplete once the callback has run, and both abort and terminate
 * destroy the object through suicide.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;
using Rebirth1;

public class DatabaseSelectQuery : MyMonoBehaviour, QueryStack.IQuery
{
    /// <summary>
    /// This is the number of rows read before each yield. With 100, the coroutine yields after
    /// every 101 rows, because the counter is pre-incremented and compared with greater-than.
    /// </summary>
    [SerializeField, Range (1, 10000)]
    private int asyncSpeed;

    private List<string> Sql
    {
        get;
        set;
    }

    private System.Action<ArrayList> Callback
    {
        get;
        set;
    }

    public bool IsComplete
    {
        get;
        private set;
    }
    
    public static void request(List<string> sql, System.Action<ArrayList> callback)
    {
        GameObject obj = PrefabFactory.create ("Database/DatabaseSelectQuery", "DatabaseSelectQuery");
        DatabaseSelectQuery query = obj.GetComponent<DatabaseSelectQuery> ();
        query.Sql = sql;
        query.Callback = callback;

        QueryStack.Instance.request(query);
    }
    
    private void Awake()
    {
        DebugUtils.Assert(asyncSpeed > 0);
    }
    
    //public::

    public void execute()
    {
        // Only the first statement in Sql is run.
        StartCoroutine(get(Sql[0]));
    }

    public void abort()
    {
        Logger.debug("[DatabaseSelectQuery] Aborted");

        suicide();
    }

    public void terminate()
    {
        Logger.debug("[DatabaseSelectQuery] Terminated");

        suicide();
    }

    //private::

    private IEnumerator get(string sql)
    {
        int count = 0;
        var result = new ArrayList();

        // Rows are read through the shared synchronous connection on Database.Instance, and the
        // query stays open across the frames in which the coroutine yields.
        using (SQLiteQueryHelper q = Database.Instance.createQuery(sql))
        {
            while (q.Query.Step())
            {
                result.Add(q.getRecord());

                if (++count > asyncSpeed)
                {
                    count = 0;

                    yield return result;
                }
            }
        }

        // The callback runs only after every row has been read, and before IsComplete is set.
        Callback(result);

        IsComplete = true;
    }
}
