namespace SimModel.Models
{
    /// <summary>
    /// The symbol and part shown in the dialog's preview.
    /// </summary>
    public class SchSymbolPartPreviewInfo
    {
        public int PartIndex { get; set; }

        public Rt_Schematic.ISch_Component Component { get; set; }
    }
}
