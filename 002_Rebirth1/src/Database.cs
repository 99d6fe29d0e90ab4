/*
 * Wraps one SQLite file, data.db, behind a static Unity component, with its connection taken from
 * the DatabaseConnection cache in Awake. Synchronous methods build SQL with SqlBuilder, run it
 * through createQuery and Step, and read rows as Hashtables through getRecord, which the generic
 * get and getList turn into IModel objects with deserialize. The asynchronous variants hand work
 * to QueryStack: reads go through DatabaseSelectQuery, and statement batches go through
 * DatabaseAsyncState on a separate SQLiteDBAsyncHelper connection. recreate maps a server response
 * key to model tables and only returns drop and create statements, which the caller must run.
 * Awake must have run before any query, because Instance and Db are set there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1;
using UnityLibs;
using UnityEngine;
using Rebirth1.Model;

public class Database : MonoBehaviour
{
    /// <summary>
    /// This name is resolved under persistentDataPath by File.getFullPath, and it is also the key
    /// of the cached connection in DatabaseConnection.
    /// </summary>
    private const string Master_db_File_Name = "data.db";

    /// <summary>
    /// Used by the asynchronous batch execute. It takes no arguments, so the callback learns only
    /// that the batch finished.
    /// </summary>
    public delegate void DatabaseExecuteCallback();

    /// <summary>
    /// This stays null until Awake runs. get and getList call select through it rather than through
    /// this.
    /// </summary>
    public static Database Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// disConnect does not clear this property, so it keeps pointing at the closed connection until
    /// connect assigns a new one.
    /// </summary>
    public SQLiteDB Db
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = GetComponent<Database>();
        // The connection comes from DatabaseConnection's cache, so anything else that asks for the
        // same file name gets this same SQLiteDB object.
        Db = DatabaseConnection.Instance.getConnection(Master_db_File_Name);
    }

    public SQLiteQueryHelper createQuery(string sql)
    {
        // Every statement is logged in full before it runs, including any values built into it.
        Logger.info("[Database] " + sql);

        // The helper is disposable, and every caller in this class wraps it in using so the query
        // is released.
        return new SQLiteQueryHelper(new SQLiteQuery(Db, sql));
    }

    // 再接続
    public void reconnect()
    {
        // disConnect removes the cached entry, so connect opens a new connection instead of
        // getting back the one that was just closed.
        disConnect();
        connect();
    }

    // DBの接続
    public void connect()
    {
        Db = DatabaseConnection.Instance.getConnection(Master_db_File_Name);
    }

    // DBの切断
    public void disConnect()
    {
        // release indexes the dictionary directly, so calling this when no connection is cached
        // under the name throws KeyNotFoundException.
        DatabaseConnection.Instance.release(Master_db_File_Name);
    }

    /// <summary>
    /// DBの削除
    /// </summary>
    /// <returns>The delete.</returns>
    public bool delete()
    {
        // The file is closed before it is deleted, and connect runs again afterwards so Db refers
        // to an open connection. Reconnecting and the cleanup below happen whether or not the
        // delete succeeded, and the return value only reports the delete.
        Logger.info("====DeleteDatabase====");

        // 削除するために切断
        disConnect();

        // 削除実行
        bool is_success = File.delete(Master_db_File_Name);

        // 再接続
        connect();
        // Clears Unity's asset bundle cache along with the database.
        Caching.CleanCache();
        // 全受取フラグを消す
        PlayerPrefs.DeleteKey("is_all_receipt");
        // These stored PlayerPrefs entries are removed together with the database file.
        PlayerPrefs.DeleteKey("support_url");
        PlayerPrefs.DeleteKey("server_time_all");

        return is_success;
    }

    public T get<T>(string id) where T : IModel, new()
    {
        // Builds a single equality condition on the id column with no conjunction, then reuses the
        // where-based overload.
        return get<T>(
            new UnityLibs.Column[] {
                new UnityLibs.Column(
                    "id",
                    id,
                    UnityLibs.Column.ConditionType.Eq,
                    UnityLibs.Column.ConjuctionType.None
                )
            }
        );
    }

    public T get<T>(Column[] where = null) where T : IModel, new()
    {
        T model = new T();
        // Passes a limit of 1 as an option. Only the first returned row is used.
        ArrayList result = Instance.select(model.TableName, where, new Option[] { new Option(Option.Type.Limit, 1) });

        if (result.Count > 0)
        {
            model.deserialize(result[0] as Hashtable);
        }
        else
        {
            // When no row matches, the method returns default(T), which is null when T is a class.
            model = default(T);
        }

        return model;
    }

    // select非同期版
    public void get<T>(Action<T> callback, UnityLibs.Column[] where = null) where T : IModel, new()
    {
        // This instance is used only to read TableName. Each row gets its own new T.
        T model = new T();

        select(model.TableName, (ArrayList result) =>
        {
            var list = new List<T>();

            foreach (Hashtable param in result)
            {
                T d = new T();
                d.deserialize(param);
                list.Add(d);
            }

            // The callback receives the first row's model, or default(T) when nothing matched.
            callback(list.Count == 0 ? default(T) : list[0]);
        }, where, new Option[] { new Option(Option.Type.Limit, 1) });
    }

    public List<T> getList<T>(
        Column[] where = null,
        Option[] options = null
    ) where T : IModel, new()
    {
        List<T> enumerable = new List<T>();
        // A new T is created just to get the table name. When options is null it is passed through
        // unchanged, and an empty result gives an empty list.
        ArrayList data = Instance.select(new T().TableName, where, options);

        foreach (Hashtable row in data)
        {
            T e = new T();
            e.deserialize(row);
            enumerable.Add(e);
        }

        return enumerable;
    }

    // select非同期版
    public void getList <T> (
        Action<List<T>> callback,
        UnityLibs.Column[] where = null
    ) where T : IModel, new()
    {
        T model = new T();

        // No options are passed here, unlike the single-row version, so every matching row reaches
        // the callback.
        select(model.TableName, (ArrayList result) =>
        {
            var list = new List<T>();

            foreach (Hashtable row in result)
            {
                T t = new T();
                t.deserialize(row);
                list.Add(t);
            }

            callback(list);
        }, where);
    }

    /// <summary>
    /// 全テーブル名を取得する
    /// </summary>
    public List<string> getTables(Column[] where = null)
    {
        List<string> tables = new List<string>();
        string sql = "SELECT * FROM sqlite_master ";

        // 検索する場合
        if (where != null)
        {
           // This assumes SqlBuilder.where returns a fragment that starts a WHERE clause, so the
           // table filter can be appended with AND.
           sql += SqlBuilder.where(where) + " AND type = 'table';";
        }
        else
        {
            sql += "WHERE type = 'table';";
        }


        try
        {
            using (SQLiteQueryHelper q = createQuery(sql))
            {
                while (q.Query.Step()) {
                    // The name column of sqlite_master holds the object name, and it is cast to
                    // string.
                    tables.Add((string)q.getValue("name"));
                }
            }
        }
        catch (Exception e)
        {
            Logger.error("[Database] データが不正です : " + e + "(" + sql + ")");

            // A bare throw rethrows after logging and keeps the original stack trace.
            throw;
        }


        return tables;
    }
    
    public void updateSchema(IModel model)
    {
        string sql = "PRAGMA table_info(" + model.TableName + ");";

        using (SQLiteQueryHelper q = createQuery(sql))
        {
            List<string> columns = new List<string>();

            while (q.Query.Step())
            {
                columns.Add(q.Query.GetString("name"));
            }
            
            // カラムのオブジェクトをコピー
            var schemas = new List<Schema>(model.Schemas);

            // 存在しているカラムは取り除く
            foreach (var name in columns)
            {
                // Names are matched with an exact, case-sensitive string comparison.
                var schema = schemas.Find((x) => x.Name == name);

                if (schema != null)
                {
                    schemas.Remove(schema);
                }
            }

            // 新しいカラムを追加
            if (schemas.Count > 0)
            {
                sql = SqlBuilder.alter(model.TableName, schemas.ToArray());

                using (SQLiteQueryHelper q2 = createQuery(sql))
                {
                    q2.Query.Step();
                }
            }
        }
    }

    // 存在確認
    public bool exists(string tableName)
	{
        bool exist = false;
		// A null name becomes an empty string, and single quotes are doubled so the name stays
		// inside the SQL literal, for example O'x becomes O''x.
		string sql = "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='" + (tableName ?? string.Empty).Replace("'", "''") + "' LIMIT 1;";

        using (SQLiteQueryHelper q = createQuery(sql))
        {
            q.Query.Step();
            // The COUNT(*) value is read and cast to int. Any count above zero means the table
            // exists.
            exist = (int)q.getValue("COUNT(*)") > 0;
        }

		return exist;
	}

    public void execute(string sql)
    {
        List<string> list = new List<string>();
        list.Add(sql);

        // A single statement is wrapped in a list so it follows the same path as a batch.
        execute(list);
    }

    public void execute(List<string> sql)
    {
        try
        {
            // Each statement runs as its own query in order. The first exception stops the loop,
            // and statements before it have already run.
            foreach (string str in sql)
            {
                using (SQLiteQueryHelper q = createQuery(str))
                {
                    q.Query.Step();
                }
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// 非同期のクエリ
    /// </summary>
    public void execute(List<string> sql, DatabaseExecuteCallback callback)
    {
        // An empty list finishes immediately: the callback, if there is one, is called
        // synchronously, and no async objects are created.
        if (sql.Count <= 0)
        {
            if (callback != null)
            {
                callback();
            }

            return;
        }

        // The batch opens its own async connection on the full file path instead of using the
        // cached Db.
        var connection = new SQLiteDBAsyncHelper(File.getFullPath(Master_db_File_Name));

        var state = DatabaseAsyncState.create(connection.DB, sql, callback);

        // The state object is queued on QueryStack rather than run here.
        QueryStack.Instance.request(state);
    }

    // トランザクション開始
    public void begin()
    {
        execute(SqlBuilder.begin());
    }

    public void truncate(string tableName)
    {
        execute(SqlBuilder.truncate(tableName));
    }
    
    public void delete(string tableName, Column[] where = null)
    {
        execute(SqlBuilder.delete(tableName, where));
    }

    public void create(string tableName, Schema[] schemas)
    {
        execute(SqlBuilder.create(tableName, schemas));
    }

    public int count(string tableName, Column[] where = null)
    {
        int count = 0;
        // Whatever SqlBuilder.where returns is placed between the table name and LIMIT, and the
        // count is cast to int.
        string sql = "SELECT COUNT(*) FROM " + tableName + " " + SqlBuilder.where(where) + " LIMIT 1;";

        try
        {
            using (SQLiteQueryHelper q = createQuery(sql))
            {
                q.Query.Step();
                count = (int)q.getValue("COUNT(*)");
            }
        }
        catch (Exception e)
        {
            Logger.error("[Database] count データが不正です : " + e + "(" + sql + ")");

            throw;
        }

        return count;
    }

    public ArrayList select(
        string tableName,
        List<Column> where = null,
        List<Option> options = null
    )
    {
        // A null list stays a null array, so the array overload gets the same defaults as when no
        // argument is passed.
        Option[] opt = null;
        Column[] cond = null;

        if (where != null)
        {
            cond = where.ToArray();
        }

        if (options != null)
        {
            opt = options.ToArray();
        }
        
        return select(tableName, cond, opt);
    }

    /// <summary>
    /// select文の実行 非同期
    /// </summary>
    /// <param name="tableName">Table name.</param>
    /// <param name="where">Where.</param>
    /// <param name="options">Options.</param>
    public void select(string tableName, Action<ArrayList> callback, Column[] where = null, Option[] options = null)
    {
        var sq = new List<string>();
        sq.Add(SqlBuilder.select(tableName, where, options));

        // DatabaseSelectQuery executes only Sql[0], so exactly one statement is built here.
        DatabaseSelectQuery.request(sq, callback);
    }

    /// <summary>
    /// select文の実行
    /// </summary>
    /// <param name="tableName">Table name.</param>
    /// <param name="where">Where.</param>
    /// <param name="options">Options.</param>
    public ArrayList select(string tableName, Column[] where = null, Option[] options = null)
    {
        ArrayList list = new ArrayList();
        string sql = SqlBuilder.select(tableName, where, options);

        try
        {
            using (SQLiteQueryHelper q = createQuery(sql))
            {
                while (q.Query.Step()) {
                    // Each Step adds one row as the Hashtable returned by getRecord.
                    list.Add(q.getRecord());
                }
            }
        }
        catch (Exception e)
        {
            Logger.error("[Database] select データが不正です : " + e + "(" + sql + ")");

            throw;
        }

        return list;
    }

    public void drop(string tableName)
    {
        execute(SqlBuilder.drop(tableName));
    }

    /// <summary>
    /// insert文の実行
    /// </summary>
    /// <param name="tableName">テーブル名</param>
    /// <param name="data">挿入データ</param>
    public void insert(string tableName, params UnityLibs.Column[] data)
    {
        execute(SqlBuilder.insert(tableName, data));
    }

    public void update(string tableName, UnityLibs.Column[] data, UnityLibs.Column[] where)
    {
        execute(SqlBuilder.update(tableName, data, where));
    }

    public void replace(string tableName, UnityLibs.Column[] data, UnityLibs.Column[] where = null)
    {
        execute(SqlBuilder.replace(tableName, data, where));
    }
    
    /// <summary>
    /// Each known key maps to one model, or to two for mission_progress. Each model gives a drop
    /// followed by a create built from its current Schemas, so running the result rebuilds those
    /// tables empty. For example, mission_progress returns four statements. An unknown key is only
    /// logged and gives an empty list.
    /// </summary>
    public List<string> recreate(string serverResponseKey)
    {
        var models = new List<ModelBase>();

        switch (serverResponseKey)
        {
        case "user_achievement":
            models.Add(new Achievement());
            break;
            
        case "user_bike":
            models.Add(new Bike());
            break;

        case "clear_condition":
            models.Add(new ClearCondition());
            break;

        case "config":
            models.Add(new Config());
            break;
                
        case "user_costume":
            models.Add(new Costume());
            break;

        case "daily_mission_chapter":
            models.Add(new Rebirth1.Model.DailyMissionChapter());
            break;
                
        case "end_user_raid":
            models.Add(new EndRaid());
            break;
                
        case "event":
            models.Add(new EventInfo());
            break;
                
        case "event_mission":
            models.Add(new EventMission());
            break;
                
        case "user_friend":
            models.Add(new Friend());
            break;
                
        case "user_friend_request":
            models.Add(new FriendRequest());
            break;
                
        case "gem_exchange":
            models.Add(new GemExchange());
            break;
                
        case "user_gift":
            models.Add(new Gift());
            break;
                
        case "user_item":
            models.Add(new Item());
            break;

        case "user_materia":
            models.Add(new Materia());
            break;
                
        case "nationality":
            models.Add(new Nationality());
            break;
                
        case "rescue_user_raid":
            models.Add(new RescueRaid());
            break;
                
        case "roulette":
            models.Add(new RouletteInfo());
            break;
                
        case "running_user_raid":
            models.Add(new RunningRaid());
            break;
                
        case "shop":
            models.Add(new ShopItem());
            break;
                
        case "user_supporter":
            models.Add(new Supporter());
            break;
                
        case "skills":
            models.Add(new SupporterSkill());
            break;
                
        case "supporter_talk":
            models.Add(new SupporterTalk());
            break;
                
        case "unlock_bike":
            models.Add(new UnlockBike());
            break;
                
        case "unlock_weapon":
            models.Add(new UnlockWeapon());
            break;

        case "user_icon":
            models.Add(new UserIcon());
            break;
                
        case "way_of_take_material":
            models.Add(new WayOfTakeMaterial());
            break;

        case "user_weapon":
            models.Add(new Weapon());
            break;
        case "mission_progress":
            models.Add(new Rebirth1.Model.Chapter());
            models.Add(new Rebirth1.Model.Mission());
            break;
        default:
            Logger.info("no match table. name => " + serverResponseKey);
            break;
        }

        var sql = new List<string>();

        foreach (ModelBase model in models)
        {
            // The drop comes before the create, so the new table is built from the model's current
            // Schemas rather than its old layout.
            sql.Add(SqlBuilder.drop(model.TableName));
            sql.Add(SqlBuilder.create(model.TableName, model.Schemas.ToArray()));
        }

        return sql;
    }
}
