/*
 * Declares an enum naming two dimensions, width and height.
 */
namespace Melnotro.Comments.UI.Utilities.Converters
{
    public enum Dimention
    {
        Width,
        Height
    }
}
