// Stands in for the SQLite kit's SQLiteDB (a database handle), handing on to Microsoft.Data.Sqlite.
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
    internal SqliteConnection Connection { get; private set; }

    public string Path { get; private set; }

    // Opens (creating if needed) the database file; an open handle is closed first.
    public void Open(string path)
    {
        Close();
        Path = path;
        Connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        Connection.Open();
        // Write-ahead logging lets the async handle write while a read on this one is still open (the frame loop is single-threaded, so a wait would never end).
        using (var pragma = Connection.CreateCommand()) { pragma.CommandText = "PRAGMA journal_mode=WAL;"; pragma.ExecuteNonQuery(); }
    }

    // The plain SQLite build has no encryption: the key is accepted and the file stays unencrypted.
    public void Key(string key)
    {
    }

    public void Close()
    {
        if (Connection != null)
        {
            Connection.Dispose();
            Connection = null;
        }
    }
}
