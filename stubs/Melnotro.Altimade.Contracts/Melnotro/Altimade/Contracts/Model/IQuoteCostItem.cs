// Stand-in for the Altimade contracts' Melnotro.Altimade.Contracts.Model.IQuoteCostItem: one cost of a board quote.
namespace Melnotro.Altimade.Contracts.Model
{
    public interface IQuoteCostItem
    {
        string Name { get; }

        /// <summary>Paid once for the order, such as tooling and setup.</summary>
        double FixedCost { get; }

        /// <summary>Paid for each board.</summary>
        double UnitCost { get; }
    }
}
