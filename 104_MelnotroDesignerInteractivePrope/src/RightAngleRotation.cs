/*
 * Quarter-turn rotations, numbered 0 to 3 in 90-degree steps.
 */
namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    public enum RightAngleRotation
    {
        Angle0 = 0,
        Angle90 = 1,
        Angle180 = 2,
        Angle270 = 3        
    }
}
