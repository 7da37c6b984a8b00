// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Catalog.IPriorityPartChoice: a supplier part with its rank and prices.
namespace Melnotro.ActiveBOM.Catalog
{
    public interface IPriorityPartChoice
    {
        IPartChoice PartChoice { get; }
        uint Priority { get; }
        bool Pinned { get; }
        int AvailableQuantity { get; }
        int OrderQuantity { get; }
        double UnitPrice { get; }
        double OrderPrice { get; }
        string Currency { get; }
    }
}
