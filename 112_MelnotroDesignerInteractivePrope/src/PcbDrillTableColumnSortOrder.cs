/*
 * Gives the sort order for drill table columns, and None, being zero, is the default value.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum PcbDrillTableColumnSortOrder
{
    None,
    Ascending,
    Descending
}
