using Newtonsoft.Json;

namespace PDNAnalyzer.Data
{
    /// <summary>
    /// A text of a colour legend, placed at a point of the board.
    /// </summary>
    public class JsonText
    {
        public JsonText()
        {
        }

        public JsonText(JsonText copyFrom)
        {
            X = copyFrom.X;
            Y = copyFrom.Y;
            Z = copyFrom.Z;
        }

        [JsonProperty("X")]
        public int X { get; set; }

        [JsonProperty("Y")]
        public int Y { get; set; }

        [JsonProperty("Z")]
        public int Z { get; set; }
    }
}
