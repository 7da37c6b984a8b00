using System.Collections.Generic;
using System.Linq;
using RT_SupplyChain;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction
{
    /// <summary>
    /// Every supplier link of the parts, in order, as the host's collection.
    /// </summary>
    internal class SupplierLinksCollectionWrapper : ISupplierPartsCollection
    {
        private readonly List<ISupplierPart> links;

        public SupplierLinksCollectionWrapper(IEnumerable<Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart> parts)
        {
            links = parts.SelectMany(p => p.SupplierLinks.Select(l => (ISupplierPart)new DtoImpl.SupplierPart(p, l))).ToList();
        }

        public int GetCount() => links.Count;

        public ISupplierPart GetSupplierPart(int index) => links[index];
    }
}
