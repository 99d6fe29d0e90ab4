// Stands in for the rest of the Community.CsharpSqlite port: the nested types that the game's Sqlite3.cs fragment names, as empty holders.
namespace Community.CsharpSqlite
{
    public partial class Sqlite3
    {
        public class sqlite3 { }
        public class sqlite3_api_routines { }
        public class sqlite3_context { }
        public class sqlite3_file { }
        public class sqlite3_index_info { }
        public class sqlite3_mutex { }
        public class sqlite3_vfs { }
        public class sqlite3_vtab { }
        public class sqlite3_vtab_cursor { }
        public class codec_ctx { }
        public class Btree { }
        public class Expr { }
        public class IdList { }
        public class Mem { }
        public class NameContext { }
        public class Parse { }
        public class PCache1 { }
        public class PgHdr { }
        public class Schema { }
        public class Select { }
        public class Token { }
        public class Vdbe { }
        public class Walker { }

        // A query plan; the fragment only resets it, and this holder has nothing to reset.
        public class WherePlan
        {
            public void Clear() { }
        }
    }
}
