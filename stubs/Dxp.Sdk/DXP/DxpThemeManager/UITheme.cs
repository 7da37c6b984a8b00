// Stand-in for the host SDK's DXP.DxpThemeManager UI theme: its readable id; it names no colours, sizes or attributes.
namespace DXP.DxpThemeManager
{
    public class UITheme : IUITheme
    {
        private readonly string hrid;

        public UITheme(string hrid) => this.hrid = hrid;

        public string GetHRID() => hrid;

        public int GetThemeColor(string colorName, out int colorValue) => colorValue = 0;

        public int GetElementColor(string element, string state, out int colorValue) => colorValue = 0;

        public bool GetElementSize(string element, string state, out int size)
        {
            size = 0;
            return false;
        }

        public System.Collections.Generic.IDictionary<string, string> GetAttributeDictionary() => new System.Collections.Generic.Dictionary<string, string>();
    }
}
