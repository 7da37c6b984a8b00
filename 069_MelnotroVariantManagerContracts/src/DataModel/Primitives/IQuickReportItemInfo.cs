/*
 * One quick report row, with its values held as strings.
 */
namespace Melnotro.VariantManager.Contracts.DataModel.Primitives
{
    public interface IQuickReportItemInfo
    {
        string[] Values { get; }
    }
}
