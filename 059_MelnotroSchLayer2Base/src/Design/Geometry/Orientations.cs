using System;

namespace Melnotro.Sch.Layer2Base.Design.Geometry
{
    /// A combination of the following.  This notation allows swaps between horizontal and vertical easy bitwise way.
    /// Also allows handling of diagonal but just aren't needed, so wasn't put...
    [Flags]
    public enum Orientations
    {
        /// <summary>
        /// Bit flags, so HasFlag and masks can combine them and test them.
        /// </summary>
        eNone = 0,
        eLeft = 1,
        eRight = 1 << 1,
        eTop = 1 << 2,
        eBottom = 1 << 3,

        /// Is combination of left and right
        eHorizontal=eLeft | eRight,

        /// Is combination of top and bottom
        eVertical=eTop | eBottom,

        /// Is combination of horizontal and vertical
        eAny = eHorizontal|eVertical,

        /// Short names used by the router.
        Right = eRight,
        Any = eAny,

    }
}
