// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.WindowPlacement.Rect: a window rectangle in pixels.
using System.Runtime.InteropServices;

namespace Melnotro.Controls.Wpf.WindowPlacement
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rect(int x, int y, int width, int height)
        {
            Left = x;
            Top = y;
            Right = x + width;
            Bottom = y + height;
        }
    }
}
