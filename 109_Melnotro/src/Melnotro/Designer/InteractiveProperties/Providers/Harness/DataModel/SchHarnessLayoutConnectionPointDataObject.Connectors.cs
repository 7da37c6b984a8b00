using System.Collections.Generic;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public partial class SchHarnessLayoutConnectionPointDataObject
    {
        /// <summary>
        /// Wraps each assigned connector whose object is in the document (with its connected pins)
        /// and adds it to the connector list; the connectors whose object the document doesn't
        /// hold are handed back by id, for the caller to show without an object.
        /// </summary>
        private Dictionary<string, ISch_HarnessLayoutConnectionPointConnector> AddWrappersToCollection(Dictionary<string, ISch_HarnessLayoutConnectionPointConnector> connectorsData, bool assignPinsToConnector)
        {
            var documentObjects = new Dictionary<string, ISch_BasicContainer>();
            foreach (var candidate in SchHarnessConnectionPointConnectorData.ConnectableObjects(Document))
            {
                documentObjects[candidate.GetState_UniqueId()] = candidate;
            }

            var notFound = new Dictionary<string, ISch_HarnessLayoutConnectionPointConnector>();
            foreach (var entry in connectorsData)
            {
                if (documentObjects.TryGetValue(entry.Key, out var connector))
                    AddWrapperToHarnessConnectionPointConnectors(connector, entry.Value, assignPinsToConnector);
                else
                    notFound.Add(entry.Key, entry.Value);
            }

            return notFound;
        }
    }
}
