/*
 * Contract for table-mapped models: a table name and schemas, serialization to columns, and
 * deserialization from a Hashtable.
 */
using System.Collections.Generic;
using System.Collections;

namespace UnityLibs
{
    public interface IModel
    {
        string TableName { get; }
        List<Schema> Schemas { get; }
        List<Column> serialize();
        void deserialize(Hashtable param);
    }
}
