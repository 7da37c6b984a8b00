/*
 * Presents a list of supply-chain manufacturer parts as the host's indexed collection, wrapping
 * each part once at construction so that later reads return the same wrapper objects.
 */
using System.Collections.Generic;
using System.Linq;
using RT_SupplyChain;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction
{
    /// <summary>
    /// The parts as the host's collection.
    /// </summary>
    internal class ManufacturerPartsCollectionWrapper : IManufacturerPartsCollection
    {
        private readonly List<IManufacturerPart> parts;

        public ManufacturerPartsCollectionWrapper(IEnumerable<Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart> parts)
        {
            this.parts = parts.Select(p => (IManufacturerPart)new DtoImpl.ManufacturerPart(p)).ToList();
        }

        public int GetCount() => parts.Count;

        /// <summary>
        /// An index outside 0 to count minus one throws from the list.
        /// </summary>
        public IManufacturerPart GetManufacturerPart(int index) => parts[index];
    }
}
