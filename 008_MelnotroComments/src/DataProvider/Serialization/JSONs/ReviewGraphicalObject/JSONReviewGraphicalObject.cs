namespace Melnotro.Comments.DataProvider.Serialization.JSONs.ReviewGraphicalObject
{
    /// <summary>
    /// The legacy SerializedData of a graphical thread: the anchored object and one vertex list per
    /// polyline.
    /// </summary>
    internal class JSONReviewGraphicalObject
    {
        public string Anchor { get; set; }

        public JSONPoint[][] Vertices { get; set; }
    }
}
