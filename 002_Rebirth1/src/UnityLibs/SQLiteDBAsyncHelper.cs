// Opens a background SQLite connection on a file, keyed like DatabaseConnection's.
namespace UnityLibs
{
    public class SQLiteDBAsyncHelper
    {
        public SQLiteDBAsyncHelper(string path)
        {
            DB = new SQLiteAsync();
            DB.Open(path, GameConfig.Db_Auth_Key, null, null);
        }

        public SQLiteAsync DB { get; private set; }
    }
}
