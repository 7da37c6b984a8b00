namespace HyperLynxConnector
{
    /// <summary>A designator prefix, the type code it maps to and the code's label (IC, R, C, L, BD, TP).</summary>
    public class MapDesignatorRow
    {
        public string Designator { get; set; }

        public string Type { get; set; }

        public string T { get; set; }
    }
}
