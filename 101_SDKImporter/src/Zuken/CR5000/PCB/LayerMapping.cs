namespace SDKImporter.Zuken.CR5000.PCB
{
    /// <summary>
    /// One row of a layer map: a Zuken layer, the Melnotro layer it is imported to, and its place
    /// in the Zuken stack.
    /// </summary>
    public class LayerMapping
    {
        public string ZukenLayer { get; set; }

        public string MelnotroLayer { get; set; }

        public int ZukenLayerSortKey { get; set; }
    }
}
