/*
 * Maps a TSize to a fixed integer value that grows with the size. Tiny yields 0, and any unlisted
 * value falls back to the same value as Small.
 */
using Rt_Schematic;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class TSizeHelper
    {
        public static int GetValue(this TSize size)
        {
            switch (size)
            {
                case TSize.Tiny:
                    return 0;
                case TSize.Small:
                    return 100000;
                case TSize.Medium:
                    return 300000;
                case TSize.Large:
                    return 500000;
                default:
                    return 100000;
            }
        }
    }
}
