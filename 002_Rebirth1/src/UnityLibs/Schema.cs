// One column of a model's table, as written into CREATE TABLE and ALTER TABLE.
namespace UnityLibs
{
    public class Schema
    {
        public const string Type_Text = "TEXT";
        public const string Type_Integer = "INTEGER";

        public enum Attribute
        {
            None,
            Primary_Key,
        };

        public Schema(string type, string name, params Attribute[] attributes)
        {
            this.Type = type;
            this.Name = name;
            // With params, leaving out attributes gives an empty array, but an explicit null would
            // pass through; replacing it keeps Definition's IndexOf away from null.
            this.Attributes = attributes ?? new Attribute[0];
        }

        public string Type { get; private set; }

        public string Name { get; private set; }

        public Attribute[] Attributes { get; private set; }

        public virtual string Definition
        {
            get
            {
                // For example, new Schema("TEXT", "id", Attribute.Primary_Key) gives "id TEXT
                // PRIMARY KEY"; Attribute.None adds nothing.
                return Name + " " + Type + (System.Array.IndexOf(Attributes, Attribute.Primary_Key) >= 0 ? " PRIMARY KEY" : "");
            }
        }
    }
}
