// Wraps one SQLiteQuery for a using block: reads the current row's values by column name and releases the query.
using System;
using System.Collections;

namespace UnityLibs
{
    public class SQLiteQueryHelper : IDisposable
    {
        public SQLiteQueryHelper(SQLiteQuery query)
        {
            this.Query = query;
        }

        public SQLiteQuery Query { get; private set; }

        // INTEGER columns come back as int, REAL as double, TEXT as string, NULL as null.
        public object getValue(string name)
        {
            object value = Query.GetValue(name);

            return value is long ? (int)(long)value : value;
        }

        public Hashtable getRecord()
        {
            var record = new Hashtable();

            for (int i = 0; i < Query.ColumnCount; i++)
            {
                record[Query.ColumnName(i)] = getValue(Query.ColumnName(i));
            }

            return record;
        }

        public void Dispose()
        {
            Query.Release();
        }
    }
}
