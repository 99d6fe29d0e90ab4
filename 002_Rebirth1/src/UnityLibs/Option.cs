// An option appended to a SELECT built by SqlBuilder (LIMIT n).
namespace UnityLibs
{
    public class Option
    {
        public enum Type
        {
            Limit,
        };

        public Option(Type type, object value)
        {
            this.OptionType = type;
            this.Value = value;
        }

        public Type OptionType { get; private set; }

        public object Value { get; private set; }
    }
}
