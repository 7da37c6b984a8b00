// Stand-in for the supply chain's part search service: a catalogue of the parts added to it, searched in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Edp.SupplyChain.Contracts.Dto;
using Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto;
using Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search;

namespace Melnotro.Edp.SupplyChain.Contracts
{
    public class PartCatalogue : IPartManager
    {
        public List<ManufacturerPart> Parts { get; } = new List<ManufacturerPart>();

        public GetPartsResult Get(GetBySpnRequest request) => new GetPartsResult
        {
            ManufacturerParts = Parts.Where(p => p.SupplierLinks.Any(l => Same(l.SupplierName, request.SupplierName) && Same(l.SupplierPartNumber, request.SupplierPartNumber)))
                                     .Select(p => new ManufacturerPart
                                     {
                                         Manufacturer = p.Manufacturer, PartNumber = p.PartNumber, Description = p.Description,
                                         SupplierLinks = p.SupplierLinks.Where(l => Same(l.SupplierName, request.SupplierName) && Same(l.SupplierPartNumber, request.SupplierPartNumber)).ToList()
                                     }).ToList()
        };

        public Task<FacetedSearchResult> SearchAsync(FacetedSearchRequest request)
        {
            var found = Parts.Where(p => (p.PartNumber + " " + p.Description).IndexOf(request.SearchData ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            return Task.FromResult(new FacetedSearchResult { TotalFound = found.Count, ManufacturerParts = found.Take(request.Size).ToList() });
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
