/*
 * Adds nothing, so harness components draw exactly like schematic components.
 */
namespace Melnotro.Sch.Painter.DrawGraphObject.Harness
{
    internal class HarnessComponentDrawGraphObject : SchComponentDrawGraphObject
    {
    }
}
