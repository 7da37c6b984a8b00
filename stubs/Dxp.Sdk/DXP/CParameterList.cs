// Stand-in for the host SDK's DXP.CParameterList: one shared "Name=Value|Name=Value" parameter list.
namespace DXP
{
    public static class CParameterList
    {
        private static string state = string.Empty;

        public static void ClearAllParameters() => state = string.Empty;

        public static void SetStateAddParameter(string name, string value) => Utils.SetParamterValue(ref state, name, value);

        public static string GetState() => state;

        public static void SetState(string parameters) => state = parameters ?? string.Empty;
    }
}
