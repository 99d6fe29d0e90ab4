/*
 * Stores string values by string key in the "keep_alive_store" table, one row per key. setSchema,
 * serialize and deserialize all use the same two columns, key and value, with key as the primary
 * key.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityLibs;

namespace Rebirth1.Model
{
    public class KeepAliveStore : ModelBase
    {

        /// <summary>
        /// テーブル名
        /// </summary>
        public override string TableName { get { return "keep_alive_store"; } }

        /// <summary>
        /// キー
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 値
        /// </summary>
        public string Value { get; set; }


        public KeepAliveStore ()
        {
        }

        /// <summary>
        /// Sets both columns at once; the empty constructor leaves them null until deserialize
        /// fills them.
        /// </summary>
        public KeepAliveStore (string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// スキーマ設定
        /// </summary>
        /// <param name="param">Param.</param>
        protected override void setSchema (List<Schema> param)
        {
            List<Schema> columns = new List<Schema> ();
            // key is the primary key, so two entries with the same key cannot both be stored.
            columns.Add (new Schema ("TEXT", "key", Schema.Attribute.Primary_Key));
            columns.Add (new Schema ("TEXT", "value", Schema.Attribute.None));
            base.setSchema (columns);
        }

        /// <summary>
        /// DBアクセスようにシリアライズ
        /// </summary>
        /// <returns>The serialize.</returns>
        public override List<Column> serialize ()
        {
            KeepAliveStore value = this;
            List<Column> columns = new List<Column> ();
            columns.Add (new Column ("key", Key));
            columns.Add (new Column ("value", Value));
            // Hands the two columns to the inherited serialize overload that takes a list.
            return value.serialize (columns);
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="param">Param.</param>
        public override void deserialize (Hashtable param)
        {
            // The base class reads the row first; a missing key or value entry leaves the property
            // null.
            base.deserialize (param);
            Key = (string)param ["key"];
            Value = (string)param ["value"];
        }
    }
}
