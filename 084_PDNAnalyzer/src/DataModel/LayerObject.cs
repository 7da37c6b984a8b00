namespace PDNA.DataModel
{
    /// <summary>
    /// A layer of the board as the analyzer shows it; Info holds the board's own layer name where the
    /// layer has one.
    /// </summary>
    public class LayerObject
    {
        public string DisplayedName { get; set; }

        public LayerInfo Info { get; set; }
    }

    public class LayerInfo
    {
        public string LayerName { get; set; }
    }
}
