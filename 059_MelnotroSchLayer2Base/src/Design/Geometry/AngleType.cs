using System;

namespace Melnotro.Sch.Layer2Base.Design.Geometry
{
    /// <summary>
    ///  Enum defining angular model:
    ///  Always zero index if angle is lesser than 45 degree
    ///  Always 1 index if angle is above than 135 degree
    ///  Always 2 in other cases
    /// </summary>
    public enum AngleType
    {
        eDeg0 = 0,
        eDeg90 = 1,
        eOther=2
    }
}
