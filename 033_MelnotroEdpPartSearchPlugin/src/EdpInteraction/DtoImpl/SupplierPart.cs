/*
 * Adapts one supplier link of a manufacturer part to the host's ISupplierPart interface. Both
 * getters read the link directly, so a null link throws; the manufacturer part is only kept for
 * callers to read.
 */
using Melnotro.Edp.SupplyChain.Contracts.Dto;
using RT_SupplyChain;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction.DtoImpl
{
    /// <summary>
    /// A supplier link of a manufacturer part, for the host.
    /// </summary>
    internal class SupplierPart : ISupplierPart
    {
        public SupplierPart(Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart manufacturerPart, SupplierLink link)
        {
            ManufacturerPart = manufacturerPart;
            Link = link;
        }

        public Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart ManufacturerPart { get; }
        public SupplierLink Link { get; }

        public string GetSupplierName() => Link.SupplierName;

        public string GetSupplierPartNumber() => Link.SupplierPartNumber;
    }
}
