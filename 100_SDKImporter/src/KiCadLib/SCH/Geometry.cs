/*
 * Holds the plain geometry types the schematic reader fills: points and point lists, a conversion
 * from millimetres to mils, named paper sizes that can be turned between portrait and landscape,
 * and stroke, line and fill settings.
 */
using System;
using System.Collections.Generic;

namespace KiCadLib.SCH
{
    /// <summary>
    /// A point in internal units (mils).
    /// </summary>
    class Pt
    {
        public Pt(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public override string ToString()
        {
            return string.Format("({0}, {1})", X, Y);
        }
    }

    class PtList : List<Pt>
    {
    }

    /// <summary>
    /// Schematic internal unit: V5 files are in mils, V6 files in millimetres converted to mils.
    /// </summary>
    static class KiInternalUnit
    {
        /// <summary>
        /// Millimetres in one internal unit, the mil.
        /// </summary>
        public const double MmPerUnit = 0.0254;

        public static double DblFromMm(double mm)
        {
            // One mil is 0.0254 mm, so 2.54 mm gives 100 and 1 mm gives about 39.37.
            return mm / MmPerUnit;
        }

        public static int IntFromMm(double mm)
        {
            // Rounds to the nearest whole mil, so 1.27 mm gives 50; Math.Round sends exact halves
            // to the even neighbour.
            return (int)Math.Round(DblFromMm(mm));
        }
    }

    /// <summary>
    /// A sheet's paper: name and size in internal units.
    /// </summary>
    class PageSize
    {
        public PageSize(double width, double height, string name)
        {
            Width = width;
            Height = height;
            Name = name;
        }

        public double Width { get; private set; }
        public double Height { get; private set; }
        public string Name { get; }

        // Each named size is a new object, so turning one sheet's page does not turn another's.
        public static PageSize PageSizeA5 => new PageSize(8268, 5846, "A5");
        /// <summary>
        /// A4 is 11693 by 8268 mils, about 297 by 210 mm; every size is given landscape, width
        /// first.
        /// </summary>
        public static PageSize PageSizeA4 => new PageSize(11693, 8268, "A4");
        public static PageSize PageSizeA3 => new PageSize(16535, 11693, "A3");
        public static PageSize PageSizeA2 => new PageSize(23386, 16535, "A2");
        public static PageSize PageSizeA1 => new PageSize(33110, 23386, "A1");
        public static PageSize PageSizeA0 => new PageSize(46811, 33110, "A0");
        /// <summary>
        /// A and USLetter share 11000 by 8500, and B, USLedger and the custom size share 17000 by
        /// 11000; only their names differ.
        /// </summary>
        public static PageSize PageSizeA => new PageSize(11000, 8500, "A");
        public static PageSize PageSizeB => new PageSize(17000, 11000, "B");
        public static PageSize PageSizeC => new PageSize(22000, 17000, "C");
        public static PageSize PageSizeD => new PageSize(34000, 22000, "D");
        public static PageSize PageSizeE => new PageSize(44000, 34000, "E");
        public static PageSize PageSizeGERBER => new PageSize(32000, 32000, "GERBER");
        public static PageSize PageSizeUSLetter => new PageSize(11000, 8500, "USLetter");
        public static PageSize PageSizeUSLegal => new PageSize(14000, 8500, "USLegal");
        public static PageSize PageSizeUSLedger => new PageSize(17000, 11000, "USLedger");
        public static PageSize PageSizeCustom => new PageSize(17000, 11000, "User");

        public void SetPortrait()
        {
            // Swaps only when the page is wider than high, so a square page such as GERBER keeps
            // its sides, and a second call changes nothing.
            if (Width > Height) Swap();
        }

        public void SetLandscape()
        {
            if (Width < Height) Swap();
        }

        private void Swap()
        {
            double width = Width;
            Width = Height;
            Height = width;
        }
    }

    enum LineType { Solid, Dash, Dot, DashDot }

    enum FillType { None, PenColor, BackgroundColor }

    class Color4D
    {
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        /// <summary>
        /// Colour channels are integers, while alpha is a double.
        /// </summary>
        public double A { get; set; }
    }

    class StrokeBase
    {
        public int Width { get; set; }
        public LineType Type { get; set; }
        public Color4D Color { get; set; }
    }
}
