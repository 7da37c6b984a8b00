// Stand-in for the Teigha library's Teigha.Colors.ColorMethod: how a colour is given.
namespace Teigha.Colors
{
    public enum ColorMethod
    {
        ByLayer,
        ByBlock,
        ByColor
    }
}
