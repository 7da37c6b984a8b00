namespace Melnotro.Comments.DataProvider.Serialization.JSONs.Drawing
{
    /// <summary>
    /// One drawing item: its type, HTML colour, line size, vertices and area.
    /// </summary>
    internal class JSONDrawingItem
    {
        public int Type { get; set; }

        public string Color { get; set; }

        public int LineSize { get; set; }

        public JSONPoint[] Vertices { get; set; }

        public int AreaTop { get; set; }

        public int AreaLeft { get; set; }

        public int AreaBottom { get; set; }

        public int AreaRight { get; set; }
    }
}
