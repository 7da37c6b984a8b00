// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.IVisibleColumn: a grid column and its width.
namespace Melnotro.ActiveBOM.Options
{
    public interface IVisibleColumn
    {
        string ColumnParameterName { get; }
        int? Width { get; }
    }
}
