/*
 * Runs a list of SQL statements on a SQLiteAsync connection through chained callbacks instead of
 * blocking. execute issues statements from Index onward, and each one moves from Query to
 * queryCreated to Step to stepInvoked to Release to queryReleased. That last step lowers NowQuery,
 * raises Complete, and either issues more statements or records the final state. After IsComplete
 * turns true, terminate runs the callback and closes the connection, and the close callback
 * destroys this object's GameObject.
 */
using UnityLibs;
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1;

public class DatabaseAsyncState : MonoBehaviour, QueryStack.IQuery
{
    /// <summary>
    /// This is the number of loop passes in each execute call and the bound checked against
    /// NowQuery before a new statement is issued.
    /// </summary>
    private const int Max_Query_Count = 20;

    private SQLiteAsync Db
    {
        get;
        set;
    }

    private Database.DatabaseExecuteCallback Callback
    {
        get;
        set;
    }
    
    public int NowQuery
    {
        get;
        set;
    }

    public int Index
    {
        get;
        set;
    }

    public int Complete
    {
        get;
        set;
    }
    
    public List<string> Sql
    {
        get;
        set;
    }

    private object LastState
    {
        get;
        set;
    }
        
    public float Percent
    {
        get
        {
            // The result is the fraction of statements that have finished. An empty Sql gives 0/0,
            // which is NaN, so IsComplete stays false. Database.execute avoids this by returning
            // early on an empty list.
            return Sql == null ? 0 : (float)Complete / (float)Sql.Count;
        }
    }
    
    public bool IsComplete
    {
        get
        {
            // Example: with 3 statements, Complete 3 and NowQuery 0, Percent is 1 and the batch is
            // complete.
            return Percent >= 1f && NowQuery == 0;
        }
    }

    public static DatabaseAsyncState create(SQLiteAsync db, List<string> sql, Database.DatabaseExecuteCallback callback = null)
    {
        // The prefab must carry this component, because the component is fetched from the instance
        // created here.
        GameObject obj = PrefabFactory.create ("Database/DatabaseAsyncState", "AsyncState");
        DatabaseAsyncState state = obj.GetComponent<DatabaseAsyncState>();
        state.Db = db;
        state.Sql = sql;
        state.Callback = callback;
        return state;
    }

    private void Awake()
    {
        // Complete is not reset here, so it starts at its default of 0.
        Index = 0;
        NowQuery = 0;
    }

    //private::

    private void queryCreated(SQLiteQuery query, object state)
    {
        Db.Step(query, stepInvoked, state);
    }
    
    private void stepInvoked(SQLiteQuery query, bool step, object state)
    {
        Db.Release(query, queryReleased, state);
    }
    
    private void queryReleased(object state)
    {
        NowQuery--;
        Complete++;

        // While statements remain, each release starts more of them. Once everything is done, the
        // callback's state is kept so terminate can pass it to Close.
        if (IsComplete)
        {
            LastState = state;
        }
        else
        {
            execute();
        }
    }

    private void databaseClosed(object state)
    {
        Logger.info("[DatabaseAsyncState] Database closed");

        // The GameObject is destroyed only after the database has reported that it closed.
        DelayedDestroy.destroy(gameObject, 0f);
    }

    //public::

    public void execute()
    {
        for (int i = 0; i < Max_Query_Count; i++)
        {
            // A statement is issued only while unissued ones remain and the in-flight count is at
            // most Max_Query_Count.
            if (isNext() && NowQuery <= Max_Query_Count)
            {
                // Null is passed as the state, and the Step, Release and Close callbacks carry it
                // along.
                Db.Query(Sql[Index], queryCreated, null);

                Index++;
                NowQuery++;
            }
        }
    }

    public void abort()
    {
        Logger.info("[DatabaseAsyncState] => Abort");

        NowQuery = 0;
        // Setting Index to the end makes isNext false, so no further statements are issued.
        Index = Sql.Count;
        
        DelayedDestroy.destroy(gameObject, 0f);
    }

    public void terminate()
    {
        Logger.debug("[DatabaseAsyncState] => Complete All SQL");

        if (Callback != null)
        {
            Callback();
        }

        // The callback runs before Close, so it fires while the async connection is still open.
        Db.Close(databaseClosed, LastState);
    }

    //private::

    private bool isNext()
    {
        return Index < Sql.Count;
    }
}
