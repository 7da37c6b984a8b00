/*
 * Describes one grid cell by its row binding, column binding and value.
 */
namespace Melnotro.VariantManager.UI.Controls.Grids
{
    public interface IMappedValue
    {
        object RowBinding { get; set; }
        object ColumnBinding { get; set; }
        object Value { get; set; }
    }
}
