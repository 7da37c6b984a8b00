// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Catalog.IPartChoice: a supplier part of a solution.
using System;

namespace Melnotro.ActiveBOM.Catalog
{
    public interface IPartChoice
    {
        string Supplier { get; }
        string SupplierPartNo { get; }
        DateTime? LastUpdatedAt { get; }
        string SupplierUrl { get; }
        string SupplierPackaging { get; }
    }
}
