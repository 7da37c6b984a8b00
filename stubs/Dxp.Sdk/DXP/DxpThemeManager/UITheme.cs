// Stand-in for the host SDK's DXP.DxpThemeManager UI theme: its readable id.
namespace DXP.DxpThemeManager
{
    public class UITheme
    {
        private readonly string hrid;

        public UITheme(string hrid) => this.hrid = hrid;

        public string GetHRID() => hrid;
    }
}
