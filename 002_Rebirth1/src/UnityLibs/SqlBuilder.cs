// Builds the SQL statements that Database runs, with values written as quoted literals.
using System.Collections.Generic;
using System.Globalization;

namespace UnityLibs
{
    public class SqlBuilder
    {
        public static string select(string tableName, Column[] where = null, Option[] options = null)
        {
            // With no where and no options this gives "SELECT * FROM t ;". With id = "a1" and a
            // Limit of 1 it gives "SELECT * FROM t WHERE id = 'a1' LIMIT 1;".
            return "SELECT * FROM " + tableName + " " + SqlBuilder.where(where) + option(options) + ";";
        }

        public static string where(Column[] where)
        {
            if (where == null || where.Length == 0)
            {
                return "";
            }

            string sql = "WHERE ";

            for (int i = 0; i < where.Length; i++)
            {
                if (i > 0)
                {
                    // The first column's Conjuction is ignored, and later ones join with OR or AND
                    // without parentheses. Because AND binds tighter in SQL, [a = 1, Or b > 2, c =
                    // 'x'] means a = 1 OR (b > 2 AND c = 'x').
                    sql += where[i].Conjuction == Column.ConjuctionType.Or ? " OR " : " AND ";
                }

                // A null Data with condition Is gives "name IS NULL".
                sql += where[i].Name + condition(where[i].Condition) + value(where[i].Data);
            }

            return sql;
        }

        public static string insert(string tableName, Column[] data)
        {
            return "INSERT INTO " + values(tableName, data);
        }

        public static string replace(string tableName, Column[] data, Column[] where = null)
        {
            // SQLite's INSERT OR REPLACE deletes any existing row that clashes on the primary key
            // or a unique column, then inserts the new one.
            return "INSERT OR REPLACE INTO " + values(tableName, data);
        }

        public static string update(string tableName, Column[] data, Column[] where)
        {
            var sets = new List<string>();

            foreach (Column column in data)
            {
                sets.Add(column.Name + " = " + value(column.Data));
            }

            // A null or empty where yields no WHERE clause, so every row is updated.
            return "UPDATE " + tableName + " SET " + string.Join(", ", sets) + " " + SqlBuilder.where(where) + ";";
        }

        public static string delete(string tableName, params Column[] where)
        {
            // With no where columns this matches truncate and removes every row.
            return "DELETE FROM " + tableName + " " + SqlBuilder.where(where) + ";";
        }

        public static string create(string tableName, Schema[] schemas)
        {
            var definitions = new List<string>();

            foreach (Schema schema in schemas)
            {
                definitions.Add(schema.Definition);
            }

            // For WeaponMateria this gives "CREATE TABLE IF NOT EXISTS weapon_materia (id TEXT
            // PRIMARY KEY, weapon_id TEXT, materia_id TEXT, slot_number TEXT);".
            return "CREATE TABLE IF NOT EXISTS " + tableName + " (" + string.Join(", ", definitions) + ");";
        }

        // SQLite adds one column per ALTER TABLE, so each new column is its own statement.
        public static string alter(string tableName, Schema[] schemas)
        {
            string sql = "";

            foreach (Schema schema in schemas)
            {
                // PrimaryKey schemas are skipped, so two other columns give "ALTER TABLE t ADD
                // COLUMN a TEXT;ALTER TABLE t ADD COLUMN b INTEGER;" as one string.
                if (!(schema is PrimaryKey))
                {
                    sql += "ALTER TABLE " + tableName + " ADD COLUMN " + schema.Definition + ";";
                }
            }

            return sql;
        }

        public static string drop(string tableName)
        {
            return "DROP TABLE IF EXISTS " + tableName + ";";
        }

        public static string truncate(string tableName)
        {
            return "DELETE FROM " + tableName + ";";
        }

        public static string begin()
        {
            return "BEGIN TRANSACTION;";
        }

        private static string values(string tableName, Column[] data)
        {
            var names = new List<string>();
            var values = new List<string>();

            foreach (Column column in data)
            {
                names.Add(column.Name);
                values.Add(value(column.Data));
            }

            // Names and values come from the same loop, so the nth name lines up with the nth
            // value.
            return tableName + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ");";
        }

        private static string option(Option[] options)
        {
            string sql = "";

            if (options != null)
            {
                foreach (Option option in options)
                {
                    // Only Limit options produce text; any other option type adds nothing.
                    if (option.OptionType == Option.Type.Limit)
                    {
                        sql += " LIMIT " + value(option.Value);
                    }
                }
            }

            return sql;
        }

        private static string condition(Column.ConditionType condition)
        {
            switch (condition)
            {
            case Column.ConditionType.Ne: return " <> ";
            case Column.ConditionType.Lt: return " < ";
            case Column.ConditionType.Le: return " <= ";
            case Column.ConditionType.Gt: return " > ";
            case Column.ConditionType.Ge: return " >= ";
            case Column.ConditionType.Is: return " IS ";
            // Any other condition, equality included, becomes " = ".
            default: return " = ";
            }
        }

        private static string value(object data)
        {
            if (data == null)
            {
                return "NULL";
            }

            if (data is bool)
            {
                return (bool)data ? "1" : "0";
            }

            if (data is int || data is long || data is short || data is byte || data is float || data is double || data is decimal)
            {
                // Numbers are written unquoted in the invariant culture, so 1.5 stays "1.5" and
                // never becomes "1,5".
                return System.Convert.ToString(data, CultureInfo.InvariantCulture);
            }

            // Everything else, including unlisted types such as uint or char, is quoted with each
            // single quote doubled, so it's becomes 'it''s'.
            return "'" + data.ToString().Replace("'", "''") + "'";
        }
    }
}
