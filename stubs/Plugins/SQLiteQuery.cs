// Stands in for the SQLite kit's SQLiteQuery (one statement and its rows), handing on to Microsoft.Data.Sqlite.
using System;
using Microsoft.Data.Sqlite;

public class SQLiteQuery
{
    private SqliteCommand command;
    private SqliteDataReader reader;

    public SQLiteQuery(SQLiteDB db, string sql)
    {
        if (db == null || db.Connection == null) throw new InvalidOperationException("SQLiteQuery: database is not open");
        command = db.Connection.CreateCommand();
        command.CommandText = sql;
    }

    // The first call runs the statement; each call moves to the next row and says whether there is one.
    public bool Step()
    {
        if (command == null) return false;
        if (reader == null) reader = command.ExecuteReader();
        return reader.Read();
    }

    public int ColumnCount { get { return reader == null ? 0 : reader.FieldCount; } }

    public string ColumnName(int index) { return reader.GetName(index); }

    // The value of a column as SQLite holds it: long, double, string, byte[] or null.
    public object GetValue(int index)
    {
        return reader.IsDBNull(index) ? null : reader.GetValue(index);
    }

    public object GetValue(string name) { return GetValue(reader.GetOrdinal(name)); }

    public bool IsNULL(string name) { return reader.IsDBNull(reader.GetOrdinal(name)); }

    public string GetString(string name)
    {
        object v = GetValue(name);
        return v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
    }

    public int GetInteger(string name)
    {
        object v = GetValue(name);
        return v == null ? 0 : Convert.ToInt32(v, System.Globalization.CultureInfo.InvariantCulture);
    }

    public double GetDouble(string name)
    {
        object v = GetValue(name);
        return v == null ? 0 : Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
    }

    public byte[] GetBlob(string name)
    {
        object v = GetValue(name);
        return v as byte[] ?? (v == null ? null : System.Text.Encoding.UTF8.GetBytes(GetString(name)));
    }

    // Ends the statement; statements left in the text are run by the reader's disposal.
    public void Release()
    {
        if (reader != null) { reader.Dispose(); reader = null; }
        if (command != null) { command.Dispose(); command = null; }
    }
}
