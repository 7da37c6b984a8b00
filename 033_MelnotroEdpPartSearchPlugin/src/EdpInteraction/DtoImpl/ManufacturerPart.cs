/*
 * Adapts a supply-chain manufacturer part to the host's IManufacturerPart interface, returning
 * null for both the name and the number when no part is wrapped.
 */
using RT_SupplyChain;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction.DtoImpl
{
    /// <summary>
    /// A manufacturer part for the host.
    /// </summary>
    internal class ManufacturerPart : IManufacturerPart
    {
        private readonly Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart part;

        public ManufacturerPart(Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart part) => this.part = part;

        public string GetManufacturerName() => part?.Manufacturer;

        public string GetManufacturerPartNumber() => part?.PartNumber;
    }
}
