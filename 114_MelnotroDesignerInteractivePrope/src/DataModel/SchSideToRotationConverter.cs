/*
 * Maps schematic quarter-turn rotations to sides and back, as exact inverses of each other: zero
 * rotation is the right side, and each further 90 degrees moves to top, left, then bottom.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public static class SchSideToRotationConverter
{
    public static TLeftRightSide RotationToSide(TRotationBy90 rotation) 
    {
        switch (rotation)
        {
            case TRotationBy90.eRotate0:
                return TLeftRightSide.eRight;
            case TRotationBy90.eRotate90:
                return TLeftRightSide.eTop;
            case TRotationBy90.eRotate180:
                return TLeftRightSide.eLeft;
            case TRotationBy90.eRotate270:
                return TLeftRightSide.eBottom;
            default:
                // Any value outside the four listed rotations throws rather than falling back to a
                // default side.
                throw new UnexpectedCaseException();
        }
    }

    /// <summary>
    /// Reverse of RotationToSide; for example eTop gives eRotate90, which RotationToSide maps back
    /// to eTop.
    /// </summary>
    public static TRotationBy90 SideToRotation(TLeftRightSide side) =>
        side switch
        {
            TLeftRightSide.eRight => TRotationBy90.eRotate0,
            TLeftRightSide.eTop => TRotationBy90.eRotate90,
            TLeftRightSide.eLeft => TRotationBy90.eRotate180,
            TLeftRightSide.eBottom => TRotationBy90.eRotate270,
            _ => throw new UnexpectedCaseException()
        };
}
