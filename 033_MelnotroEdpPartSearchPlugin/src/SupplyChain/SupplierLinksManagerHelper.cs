using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.SupplyChain.Contracts.Dto;
using Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto;

namespace Melnotro.Edp.PartSearch.Plugin.SupplyChain
{
    internal static class SupplierLinksManagerHelper
    {
        /// <summary>
        /// Finds the manufacturer part of each supplier part number. Links of the same part are
        /// joined into one part; a number the part service does not know stays as a part of its
        /// own with only that link, so no link is lost.
        /// </summary>
        public static List<ManufacturerPart> BatchPartSearchBySpnList(IEnumerable<SupplierPartDescriptor> descriptors)
        {
            var parts = new List<ManufacturerPart>();
            foreach (var descriptor in descriptors)
            {
                var link = new SupplierLink { SupplierName = descriptor.SupplierName, SupplierPartNumber = descriptor.SupplierPartNumber };
                var found = SupplyChainEntry.Instance.PartManager.Get(new GetBySpnRequest(descriptor.SupplierName, descriptor.SupplierPartNumber)).ManufacturerParts.FirstOrDefault();
                var part = found == null ? null : parts.FirstOrDefault(p => Same(p.Manufacturer, found.Manufacturer) && Same(p.PartNumber, found.PartNumber));
                if (part == null)
                {
                    part = new ManufacturerPart { Manufacturer = found?.Manufacturer, PartNumber = found?.PartNumber, Description = found?.Description };
                    parts.Add(part);
                }

                part.SupplierLinks.Add(link);
            }

            return parts;
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
