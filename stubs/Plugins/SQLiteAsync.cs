// Stands in for the SQLite kit's SQLiteAsync: a handle whose operations run in order, one batch a frame, each answering through its callback.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SQLiteAsync
{
    public delegate void OpenCallback(bool succeed, object state);
    public delegate void QueryCallback(SQLiteQuery query, object state);
    public delegate void StepCallback(SQLiteQuery query, bool step, object state);
    public delegate void ReleaseCallback(object state);
    public delegate void CloseCallback(object state);

    private SQLiteDB db = new SQLiteDB();

    public void Open(string path, string key, OpenCallback callback, object state)
    {
        SQLiteAsyncPump.Enqueue(() =>
        {
            bool ok = true;
            try { db.Open(path); db.Key(key); }
            catch (Exception e) { ok = false; Debug.LogError("[SQLiteAsync] open failed: " + e.Message); }
            if (callback != null) callback(ok, state);
        });
    }

    public void Query(string sql, QueryCallback callback, object state)
    {
        SQLiteAsyncPump.Enqueue(() =>
        {
            SQLiteQuery query = new SQLiteQuery(db, sql);
            if (callback != null) callback(query, state);
        });
    }

    public void Step(SQLiteQuery query, StepCallback callback, object state)
    {
        SQLiteAsyncPump.Enqueue(() =>
        {
            bool step = false;
            try { step = query.Step(); }
            catch (Exception e) { Debug.LogError("[SQLiteAsync] step failed: " + e.Message); }
            if (callback != null) callback(query, step, state);
        });
    }

    public void Release(SQLiteQuery query, ReleaseCallback callback, object state)
    {
        SQLiteAsyncPump.Enqueue(() =>
        {
            query.Release();
            if (callback != null) callback(state);
        });
    }

    public void Close(CloseCallback callback, object state)
    {
        SQLiteAsyncPump.Enqueue(() =>
        {
            db.Close();
            if (callback != null) callback(state);
        });
    }
}

// Runs the queued operations on the frame loop: each Update runs those queued before it began.
public class SQLiteAsyncPump : MonoBehaviour
{
    private static SQLiteAsyncPump instance;
    private static Queue<Action> queue = new Queue<Action>();

    internal static void Enqueue(Action action)
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("SQLiteAsync");
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<SQLiteAsyncPump>();
        }
        queue.Enqueue(action);
    }

    private void Update()
    {
        for (int n = queue.Count; n > 0; n--)
        {
            Action action = queue.Dequeue();
            try { action(); }
            catch (Exception e) { Debug.LogError("[SQLiteAsync] " + e); }
        }
    }
}
