/*
 * Integer X and Y pair, as a serialized drawing point.
 */
namespace Melnotro.Comments.DataProvider.Serialization.JSONs.Drawing
{
    internal class JSONPoint
    {
        public int X { get; set; }

        public int Y { get; set; }
    }
}
