/*
 * One quick report column: its name, type, field and integer size.
 */
namespace Melnotro.VariantManager.Contracts.DataModel.Primitives
{
    public interface IQuickReportHeaderInfo
    {
        string Name { get; }
        string Type { get; }
        string Field { get; }
        int Size { get; }
    }
}
