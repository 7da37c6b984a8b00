namespace HyperLynxConnector
{
    /// <summary>A layer of the board stackup as written to the .bud file.</summary>
    public class LayerStackRow
    {
        public int Number { get; set; }

        public string LayerName { get; set; }

        public string Type { get; set; }

        public string Usage { get; set; }

        public double Thickness { get; set; }

        public double Er { get; set; }

        public double LossTangent { get; set; }
    }
}
