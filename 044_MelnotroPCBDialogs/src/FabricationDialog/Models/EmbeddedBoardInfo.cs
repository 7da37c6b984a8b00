namespace Melnotro.PCB.Dialogs.FabricationDialog.Models
{
    /// <summary>
    /// A board whose layers get a column of their own in the Gerber layers tree: the board or
    /// embedded board object and the column's header.
    /// </summary>
    public class EmbeddedBoardInfo
    {
        public object Board { get; set; }

        public string ColumnName { get; set; }
    }
}
