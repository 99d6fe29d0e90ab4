// A primary key over several columns, written as a table constraint in CREATE TABLE.
namespace UnityLibs
{
    public class PrimaryKey : Schema
    {
        private string[] names;

        public PrimaryKey(params string[] names) : base(null, null)
        {
            this.names = names;
        }

        public override string Definition
        {
            get
            {
                return "PRIMARY KEY (" + string.Join(", ", names) + ")";
            }
        }
    }
}
