/*
 * Keeps one open SQLiteDB per file name in a dictionary that survives scene loads, because
 * BindDontDestroyOnLoad is required on this component. A connection is opened when first
 * requested, release closes it and drops it, and OnDestroy closes any that are still open.
 */
using UnityEngine;
using UnityLibs;
using System.Collections.Generic;
using Rebirth1;

[RequireComponent(typeof(BindDontDestroyOnLoad))]
public class DatabaseConnection : MonoBehaviour
{
    public static DatabaseConnection Instance
    {
        get;
        private set;
    }

    private Dictionary<string, SQLiteDB> connections = new Dictionary<string, SQLiteDB>();

    private void Awake()
    {
        Instance = GetComponent<DatabaseConnection>();
    }

    private void OnDestroy()
    {
        foreach (var iter in connections)
        {
            iter.Value.Close();
        }
    }

    public SQLiteDB getConnection(string name)
    {
        if (! connections.ContainsKey(name))
        {
            Logger.info("[DatabaseConnection] Not found connection.");

            var sqlite = new SQLiteDB();
            sqlite.Open(File.getFullPath(name));
            // The key is applied right after Open, before the connection is cached or handed out.
            sqlite.Key(GameConfig.Db_Auth_Key);
            connections[name] = sqlite;
        }

        return connections[name];
    }

    public void release(string name)
    {
        connections[name].Close();
        connections.Remove(name);
    }
}
