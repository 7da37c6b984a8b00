using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.SchematicDialogs.UI.ViewModels.SelectHarnessConnectors
{
    /// <summary>
    /// The objects of the connection point's document it can still connect to (harness components,
    /// splices, no-connects and shields it isn't connected to yet), each with a tick box.
    /// </summary>
    public class SelectHarnessConnectorsViewModel
    {
        public List<ConnectorChoiceViewModel> Connectors { get; } = new List<ConnectorChoiceViewModel>();

        public void Init(ISchHarnessLayoutConnectionPoint connectionPoint)
        {
            Connectors.Clear();
            var point = connectionPoint as ISch_HarnessLayoutConnectionPoint;
            var document = point?.GetState_OwnerSchDocument();
            if (document == null)
                return;

            var connected = new HashSet<string>();
            for (var i = 0; i < point.GetState_ConnectorsCount(); i++)
                connected.Add(point.GetState_Connector(i).GetState_UniqueId());

            var iterator = document.SchIterator_Create();
            try
            {
                for (var candidate = iterator.FirstSchObject(); candidate != null; candidate = iterator.NextSchObject())
                {
                    var name = ConnectorName(candidate);
                    if (name != null && !connected.Contains(candidate.GetState_UniqueId()))
                        Connectors.Add(new ConnectorChoiceViewModel(candidate.GetState_UniqueId(), name));
                }
            }
            finally
            {
                document.SchIterator_Destroy(ref iterator);
            }
        }

        /// <summary>The ticked objects' unique ids, comma separated.</summary>
        public string ConnectorIds => string.Join(",", Connectors.Where(c => c.IsSelected).Select(c => c.Id));

        /// <summary>The designator of an object a connection point can connect to; null for any other object.</summary>
        private static string ConnectorName(ISch_BasicContainer candidate)
        {
            return candidate switch
            {
                ISch_HarnessComponent component => component.GetState_SchDesignator().GetState_Text(),
                ISch_HarnessSpliceData splice => splice.GetState_Designator(),
                ISch_HarnessNoConnectData noConnect => noConnect.GetState_Designator(),
                ISch_HarnessShieldData shield => shield.GetState_Designator(),
                _ => null,
            };
        }
    }

    public class ConnectorChoiceViewModel
    {
        public ConnectorChoiceViewModel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
        public bool IsSelected { get; set; }
    }
}
