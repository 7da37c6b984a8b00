// Stand-in for the host's interop struct Basic.TCoordRect.
using System.Runtime.InteropServices;

namespace Basic
{
    [StructLayout(LayoutKind.Explicit)]
    public struct TCoordRect
    {
        [FieldOffset(0)] public int Left;
        [FieldOffset(4)] public int Bottom;
        [FieldOffset(8)] public int Right;
        [FieldOffset(12)] public int Top;

        /// <summary>The two corners as locations: the host's record holds both views of the same four values.</summary>
        [FieldOffset(0)] public rt_basic.TLocation Location1;
        [FieldOffset(8)] public rt_basic.TLocation Location2;

        /// <summary>The first corner, as the host also names Left and Bottom.</summary>
        public int x1 { get => Left; set => Left = value; }
        public int y1 { get => Bottom; set => Bottom = value; }
        /// <summary>The opposite corner, Right and Top.</summary>
        public int x2 { get => Right; set => Right = value; }
        public int y2 { get => Top; set => Top = value; }

        public int Width() => Right - Left;

        public int Height() => Top - Bottom;

        /// <summary>The same rectangle moved by dx and dy.</summary>
        public TCoordRect Translate(int dx, int dy) => new TCoordRect { Left = Left + dx, Bottom = Bottom + dy, Right = Right + dx, Top = Top + dy };

        /// <summary>The middle of the rectangle, halves rounded toward Left and Bottom.</summary>
        public rt_basic.TLocation GetCenter() => new rt_basic.TLocation { X = Left + (Right - Left) / 2, Y = Bottom + (Top - Bottom) / 2 };
    }
}
