// Stand-in for the host SDK's DXP.Parameter: one Name=Value of a parameter list, and the encoding of a value.
namespace DXP
{
    public class Parameter
    {
        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }

        public static string EncodeValue(string value) => value?.Replace("%", "%25").Replace("|", "%7C").Replace("=", "%3D");
    }
}
