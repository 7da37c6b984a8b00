/*
 * Holds one process-wide anti-aliasing switch, on until something turns it off.
 */
namespace Melnotro.GeometryMaker
{
    public static class RenderingSettings
    {
        public static bool UseAntiAliasing { get; set; } = true;
    }
}
