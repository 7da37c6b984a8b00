using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Adapters.Comparators;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.SignalCreator.Model;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Common part of the compiled nets and buses: the signal they stand for, the net items
    /// (pins, ports, labels, power objects) and wire lines that make them up, the directives
    /// placed on them and the parameters those directives give.
    /// </summary>
    public abstract class NetBaseAdapter : BaseAdapter
    {
        private readonly Func<SignalInfo, DocumentBaseAdapter> ownerDocumentProvider;
        private readonly IDMObjectsList items;
        private readonly IDMObjectsList removedItems;
        private readonly List<LineAdapter> lines;
        private readonly List<NetItemDirectiveAdapter> directiveObjects;
        private List<ParameterAdapter> parameters = new List<ParameterAdapter>();

        protected NetBaseAdapter(Layer3Id id, SignalInfo signal, Func<SignalInfo, DocumentBaseAdapter> ownerDocumentProvider)
            : base(id)
        {
            Signal = signal;
            this.ownerDocumentProvider = ownerDocumentProvider;
            items = new IDMObjectsList();
            removedItems = new IDMObjectsList();
            lines = new List<LineAdapter>();
            directiveObjects = new List<NetItemDirectiveAdapter>();
        }

        /// <summary>
        /// Copy constructor for the ECO copies: the copy shares the signal, items, lines and
        /// directives of the net it copies.
        /// </summary>
        protected NetBaseAdapter(Layer3Id id, NetBaseAdapter net)
            : base(id, net)
        {
            Signal = net.Signal;
            Index = net.Index;
            ownerDocumentProvider = net.ownerDocumentProvider;
            items = net.items;
            removedItems = net.removedItems;
            lines = net.lines;
            directiveObjects = net.directiveObjects;
            parameters = net.parameters;
        }

        public SignalInfo Signal { get; }

        /// <summary>1-based position of the net among the nets of its document, in sorted order.</summary>
        public int Index { get; set; }

        public DocumentBaseAdapter OwnerDocument => ownerDocumentProvider(Signal);

        /// <summary>Net items reached by the signal that stand twice (for example a power object also placed on another sheet instance).</summary>
        public IDMObjectsList RemovedItems => removedItems;

        protected IDMObjectsList Items => items;

        /// <summary>
        /// The most common electrical type of the net's pins: one type when all pins agree,
        /// passive for a net without pins, input/output otherwise.
        /// </summary>
        protected TPinElectrical ElectricalType
        {
            get
            {
                var types = PinItems().Select(pin => pin.DM_Electrical()).Distinct().ToList();
                if (types.Count == 0)
                {
                    return TPinElectrical.eElectricPassive;
                }

                return types.Count == 1 ? types[0] : TPinElectrical.eElectricIO;
            }
        }

        public static int Compare(NetBaseAdapter net1, NetBaseAdapter net2)
        {
            var result = CompareOwnerDocuments(net1, net2);
            if (result != 0)
            {
                return result;
            }

            result = net1.items.Count() - net2.items.Count();
            if (result != 0 || net1.items.Count() == 0)
            {
                return result;
            }

            return NetItemAdapter.Compare(net1.items.Get<NetItemAdapter>(0), net2.items.Get<NetItemAdapter>(0));
        }

        public override IDocument DM_OwnerDocument() => OwnerDocument;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eWS_NET;

        public void AddItem(NetItemAdapter netItem) => items.Add(netItem);

        public void AddRemovedItem(NetItemAdapter netItem) => removedItems.Add(netItem);

        public void AddRemovedHarnessEntry(NetItemHarnessEntryAdapter harnessEntry) => removedItems.Add(harnessEntry);

        public void AddLine(LineAdapter line) => lines.Add(line);

        public void AddDirectiveObject(NetItemDirectiveAdapter directive) => directiveObjects.Add(directive);

        public IReadOnlyList<LineAdapter> GetLines() => lines;

        public IReadOnlyList<NetItemDirectiveAdapter> GetDirectiveObjects() => directiveObjects;

        public IReadOnlyList<ParameterAdapter> GetParameters() => parameters;

        /// <summary>
        /// Called once every item, line and directive has been added: sorts them, so the indexed
        /// DDM accessors give a stable order, and takes the directives' parameters as the net's
        /// own (the first directive that names a parameter wins).
        /// </summary>
        public void FinishInitialization()
        {
            items.Sort(IDMObjectType.ePin, NetItemPinAdaptersComparator.Instance);
            foreach (var type in Enum.GetValues(typeof(IDMObjectType)).Cast<IDMObjectType>().Where(type => type != IDMObjectType.ePin && type != IDMObjectType.eLast))
            {
                items.Sort(type, NetItemAdaptersComparator.Instance);
            }

            lines.Sort(LineAdapter.Compare);
            directiveObjects.Sort(NetItemAdapter.Compare);

            var collected = new List<ParameterAdapter>();
            foreach (var directive in directiveObjects)
            {
                foreach (var parameter in directive.GetParameters())
                {
                    if (!collected.Any(p => string.Equals(p.DM_Name(), parameter.DM_Name(), StringComparison.OrdinalIgnoreCase)))
                    {
                        collected.Add(new ParameterAdapter(Layer3Id.Create(), parameter.Parameter, this, directive));
                    }
                }
            }

            collected.Sort(ParameterAdapter.Compare);
            parameters = collected;
        }

        /// <summary>
        /// Numbers the wires and objects of the net as its sub-nets, so that each net item can
        /// report the sub-net it sits on.
        /// </summary>
        public void AssignNetIndices(NetIndexCollector netIndexCollector)
        {
            foreach (var line in lines)
            {
                if (line.Connection != null)
                {
                    netIndexCollector.AssignIndexTo(line.Connection.Id);
                }
            }

            for (int i = 0; i < items.Count(); i++)
            {
                var objectId = items.Get<NetItemAdapter>(i).GetObjectIdForNetIndex();
                if (!objectId.Equals(Layer2Base.Design.Layer2Id.Empty))
                {
                    netIndexCollector.AssignIndexTo(objectId);
                }
            }
        }

        /// <summary>A net made of one local signal, or one whose signal reaches only one sheet instance.</summary>
        public bool IsLocal()
        {
            return Signal is LocalSignalInfo || (Signal is GlobalSignalInfo globalSignal && globalSignal.LocalSignals.Count <= 1);
        }

        public TNetScope GetScope() => IsLocal() ? TNetScope.eNetScope_Local : TNetScope.eNetScope_Global;

        public override int DM_ParameterCount() => parameters.Count;

        public override IParameter DM_Parameters(int index) => parameters[index];

        public override IParameter DM_GetParameterByName(string parameterName)
        {
            return parameters.FirstOrDefault(p => string.Equals(p.DM_Name(), parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override string DM_GetStringParameterValue(string parameterName) => DM_GetParameterByName(parameterName)?.DM_Value();

        public override int MemberCount() => items.Count();

        public override IDDMObject GetMemberObject(int value) => items.Get(value);

        protected IEnumerable<NetItemAdapter> PinItems()
        {
            for (int i = 0; i < items.Count(IDMObjectType.ePin); i++)
            {
                yield return items.Get<NetItemAdapter>(i, IDMObjectType.ePin);
            }
        }
    }
}
