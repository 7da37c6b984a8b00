using System.Collections.Generic;
using Melnotro.Edp.Interfaces.Extensions;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector
{
    /// <summary>
    /// The connector search: the objects of the document a connection point can connect to.
    /// </summary>
    public partial class SchHarnessConnectionPointConnectorData
    {
        /// <summary>
        /// Every harness component, splice, no-connect and shield of the document, in document
        /// order; each is remembered by its unique id, so SetConnector(string) can take it.
        /// </summary>
        public IReadOnlyList<SchHarnessConnectionPointConnectorData> AvailableConnectors()
        {
            var result = new List<SchHarnessConnectionPointConnectorData>();
            foreach (var candidate in ConnectableObjects(document))
            {
                connectors[candidate.GetState_UniqueId()] = candidate;
                result.Add(new SchHarnessConnectionPointConnectorData(candidate, ownerConnectionPoint, document, null, null));
            }

            return result;
        }

        /// <summary>
        /// The document's objects that can stand at the other end of a connection point.
        /// </summary>
        public static IEnumerable<ISch_BasicContainer> ConnectableObjects(ISch_Document document)
        {
            if (document == null)
                yield break;

            var iterator = document.SchIterator_Create();
            try
            {
                foreach (var candidate in iterator.GetSchObjects<ISch_BasicContainer>())
                {
                    if (candidate is ISch_HarnessComponent || candidate is ISch_HarnessSpliceData || candidate is ISch_HarnessNoConnectData || candidate is ISch_HarnessShieldData)
                        yield return candidate;
                }
            }
            finally
            {
                document.SchIterator_Destroy(ref iterator);
            }
        }
    }
}
