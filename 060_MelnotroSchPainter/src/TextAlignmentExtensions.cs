/*
 * Combines two TextAlignment values with a bitwise OR so that the flags of both hold.
 */
namespace Melnotro.Sch.Painter
{
    public static class TextAlignmentExtensions
    {
        public static TextAlignment Or(this TextAlignment v1, TextAlignment v2)
        {
            return v1 | v2;
        }
    }
}
