/*
 * Turns a quarter-turn rotation count into degrees, from 0 to 270 in steps of 90. An unrecognised
 * value is treated as no rotation and gives 0.
 */
using Rt_Schematic;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class TRotationBy90Helper
    {
        public static int ToDegrees(this TRotationBy90 rotationBy90)
        {
            switch (rotationBy90)
            {
                case TRotationBy90.rBy90None:
                    return 0;
                case TRotationBy90.rBy90One:
                    return 90;
                case TRotationBy90.rBy90Two:
                    return 180;
                case TRotationBy90.rBy90Three:
                    return 270;
                default:
                    return 0;
            }
        }
    }
}
