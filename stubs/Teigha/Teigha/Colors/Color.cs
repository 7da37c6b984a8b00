// Stand-in for the Teigha library's Teigha.Colors.Color: a colour given by a method and an index.
namespace Teigha.Colors
{
    public sealed class Color
    {
        private Color(ColorMethod method, short index)
        {
            ColorMethod = method;
            ColorIndex = index;
        }

        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }

        public static Color FromColorIndex(ColorMethod method, short index) => new Color(method, index);
    }
}
