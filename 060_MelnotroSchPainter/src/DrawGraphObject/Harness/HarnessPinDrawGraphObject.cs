/*
 * Adds nothing, so harness pins draw exactly like ordinary pins.
 */
using Rt_Schematic;

namespace Melnotro.Sch.Painter.DrawGraphObject.Harness
{
    public class HarnessPinDrawGraphObject : PinDrawGraphObject
    {
    }
}
