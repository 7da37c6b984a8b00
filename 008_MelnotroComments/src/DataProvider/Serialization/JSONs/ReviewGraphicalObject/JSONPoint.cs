/*
 * Integer X and Y pair in serialized review graphical objects.
 */
namespace Melnotro.Comments.DataProvider.Serialization.JSONs.ReviewGraphicalObject
{
    internal class JSONPoint
    {
        public int X { get; set; }

        public int Y { get; set; }
    }
}
