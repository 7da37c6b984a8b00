using System;
using System.Collections.Concurrent;
using Melnotro.Edp.PartSearch.Engine.Interfaces;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Plugin.ServiceHost
{
    /// <summary>
    /// Parts waiting for the component editor, each under a new request id and taken once.
    /// </summary>
    internal class AcquisitionRequestsService : IAcquisitionRequestsService
    {
        private readonly ConcurrentDictionary<string, ManufacturerPart> requests = new ConcurrentDictionary<string, ManufacturerPart>();

        public string NewRequest(ManufacturerPart part)
        {
            var requestId = Guid.NewGuid().ToString();
            requests[requestId] = part;
            return requestId;
        }

        public ManufacturerPart GetAndRemoveRequestData(string requestId) =>
            requestId != null && requests.TryRemove(requestId, out var part) ? part : null;
    }
}
