// Stand-in for the host's interop interface DXP.IUITheme: one UI theme's named colours.
namespace DXP
{
    public interface IUITheme
    {
        int GetThemeColor(string colorName, out int colorValue);
        int GetElementColor(string element, string state, out int colorValue);
        string GetHRID();
        System.Collections.Generic.IDictionary<string, string> GetAttributeDictionary();
        bool GetElementSize(string element, string state, out int size);
    }
}
