/*
 * Settable description of one grid column: field name, header, visible index and flag, group index
 * and width.
 */
namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IColumnViewModel
    {
        string FieldName { get; set; }
        string Header { get; set; }
        int VisibleIndex { get; set; }
        bool Visible { get; set; }
        int GroupIndex { get; set; }
        double Width { get; set; }
    }
}
