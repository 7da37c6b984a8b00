/*
 * Wraps one compiled signal as a net object of the DDM interface. Name, scope, electrical and bus
 * queries are answered from the signal and its context. Item queries are answered from the Items
 * list inherited from NetBaseAdapter. The typed item queries filter that list by object type, so
 * the n-th port is the n-th port-typed item, not the n-th item. Every name query goes through
 * DM_FullNetName, which lets OverrideNetName take precedence over the compiled name. Bus queries
 * test the signal's context: a SubSignalContext marks a single bus line, and a WideSignalContext
 * marks a bus section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.SignalCreator.Model;
using Rt_Schematic;
using RT_Workspace;
using Rt_Util;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A compiled net as the DDM sees it: its name, its pins, ports, net labels and power objects,
    /// and the wires that join them.
    /// </summary>
    public class NetAdapter : NetBaseAdapter, IDDMNet
    {
        public NetAdapter(Layer3Id id, SignalInfo signal, Func<SignalInfo, DocumentBaseAdapter> ownerDocumentProvider)
            : base(id, signal, ownerDocumentProvider)
        {
        }

        protected NetAdapter(Layer3Id id, NetAdapter net)
            : base(id, net)
        {
            // The override name is copied so the new adapter shows the same name as the net it was
            // made from.
            OverrideNetName = net.OverrideNetName;
        }

        /// <summary>A name given to the net from outside the schematic, shown instead of the compiled one.</summary>
        public string OverrideNetName { get; set; }

        /// <summary>
        /// The signal type a net label or port names after a colon in its text ("DATA: Clock"
        /// gives "Clock"), or an empty string.
        /// </summary>
        public string SignalType
        {
            get
            {
                // Items are scanned in list order, and the first label or port whose text holds a
                // colon decides the result. Items without a colon are skipped and do not end the
                // search. Pins and other kinds never count.
                for (int i = 0; i < Items.Count(); i++)
                {
                    var item = Items.Get<NetItemAdapter>(i);
                    if (item is NetItemLabelAdapter || item is NetItemPortAdapter)
                    {
                        // A null id is read as empty text, which has no colon.
                        var text = item.DM_Id() ?? string.Empty;
                        var colon = text.IndexOf(':');
                        if (colon != -1)
                        {
                            // Only the first colon splits the text: "BUS:A:B " gives "A:B".
                            return text.Substring(colon + 1).Trim();
                        }
                    }
                }

                return string.Empty;
            }
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eNet;

        public static int Compare(NetAdapter net1, NetAdapter net2)
        {
            // The base comparison decides first. When it ties and the first net is null, that
            // result is returned without reading any names. Otherwise the full names compare
            // alphanumerically, and NetBaseAdapter.Compare breaks any remaining tie.
            var result = BaseAdapter.Compare(net1, net2);
            if (result != 0 || net1 == null)
            {
                return result;
            }

            result = AlphaNumericComparatorFast.Instance.Compare(net1.DM_FullNetName(), net2.DM_FullNetName());
            return result != 0 ? result : NetBaseAdapter.Compare(net1, net2);
        }

        public override string DM_LongDescriptorString() => "Net " + DM_FullNetName();

        public override string DM_ShortDescriptorString() => DM_FullNetName();

        public override string DM_PrimaryCrossProbeString() => DM_FullNetName();

        public virtual string DM_NetName() => Signal.FullNameInfo.Name;

        public virtual string DM_FullNetName()
        {
            // An empty override counts as none, so null or "" shows the compiled full name.
            // DM_CalculatedNetName always gives the compiled name, whatever the override.
            return string.IsNullOrEmpty(OverrideNetName) ? Signal.FullNameInfo.FullName : OverrideNetName;
        }

        public virtual string DM_CalculatedNetName() => Signal.FullNameInfo.FullName;

        public virtual TNetScope DM_Scope() => GetScope();

        public virtual bool DM_IsLocal() => IsLocal();

        public virtual string DM_HarnessType() => string.Empty;

        public TPinElectrical DM_Electric() => ElectricalType;

        public virtual INetItem DM_AllNetItems(int argIndex) => Items.Get<NetItemAdapter>(argIndex);

        public virtual int DM_AllNetItemCount() => Items.Count();

        public virtual INetItem DM_Pins(int argIndex) => Items.Get<NetItemAdapter>(argIndex, IDMObjectType.ePin);

        public virtual int DM_PinCount() => Items.Count(IDMObjectType.ePin);

        /// <summary>
        /// All items minus the pin items: 5 items of which 3 are pins gives 2.
        /// </summary>
        public virtual int DM_CountOfNonPinItems() => Items.Count() - Items.Count(IDMObjectType.ePin);

        public virtual int DM_CountOfElectricalType(TPinElectrical argElectric) => NetAdapterUtils.GetCountOfElectricalType(argElectric, Items);

        public INetItem DM_Ports(int argIndex) => Items.Get<NetItemAdapter>(argIndex, IDMObjectType.ePort);

        public int DM_PortCount() => Items.Count(IDMObjectType.ePort);

        public INetItem DM_NetLabels(int argIndex) => Items.Get<NetItemAdapter>(argIndex, IDMObjectType.eLabel);

        public int DM_NetLabelCount() => Items.Count(IDMObjectType.eLabel);

        public INetItem DM_PowerObjects(int argIndex) => Items.Get<NetItemAdapter>(argIndex, IDMObjectType.ePowerObject);

        public int DM_PowerObjectCount() => Items.Count(IDMObjectType.ePowerObject);

        public INetItem DM_SheetEntries(int argIndex) => Items.Get<NetItemAdapter>(argIndex, IDMObjectType.eSheetEntry);

        public int DM_SheetEntryCount() => Items.Count(IDMObjectType.eSheetEntry);

        public INetItem DM_CrossSheetConnectors(int argIndex) => Items.Get<NetItemAdapter>(argIndex, IDMObjectType.eCrossSheet);

        public int DM_CrossSheetConnectorCount() => Items.Count(IDMObjectType.eCrossSheet);

        /// <summary>
        /// GetLines() is called afresh for each index and for the count.
        /// </summary>
        public ILine DM_Lines(int index) => GetLines()[index];

        public int DM_LineCount() => GetLines().Count;

        /// <summary>The nets of the lower sheet instances that this net joins (none for a local net).</summary>
        public virtual INet DM_SubWires(int index) => null;

        /// <summary>
        /// A plain net has no sub-wires. WideNetAdapter overrides this pair to give its bus lines.
        /// </summary>
        public virtual int DM_SubWireCount() => 0;

        public override int DM_NetIndex_Sheet() => Index;

        /// <summary>
        /// On a sheet's document, whether any of the net's items or wires lie on that sheet; the
        /// flattened document holds every net.
        /// </summary>
        public bool DM_HasItemOnDocument(IDocument argDocument)
        {
            // The flattened document is treated as holding every net, so no search is made for it.
            if (argDocument is DocumentFlattenedAdapter)
            {
                return true;
            }

            // Documents are matched by reference, not by equality. Items are checked before wires,
            // and the first match returns.
            for (int i = 0; i < Items.Count(); i++)
            {
                if (ReferenceEquals(Items.Get<NetItemAdapter>(i).DM_OwnerDocument(), argDocument))
                {
                    return true;
                }
            }

            return GetLines().Any(line => ReferenceEquals(line.DM_OwnerDocument(), argDocument));
        }

        /// <summary>The physical documents (sheet instances) that hold an item of the net.</summary>
        public IEnumerable<DocumentPhysicalAdapter> GetOwnerDocumentPhysicalAdapters()
        {
            // Each physical document is listed once, in the order its first item is met. Owners
            // that are not DocumentPhysicalAdapter are skipped. Wires are not looked at, so a
            // document holding only a wire of the net is left out.
            var documents = new List<DocumentPhysicalAdapter>();
            for (int i = 0; i < Items.Count(); i++)
            {
                if (Items.Get<NetItemAdapter>(i).DM_OwnerDocument() is DocumentPhysicalAdapter document && !documents.Contains(document))
                {
                    documents.Add(document);
                }
            }

            return documents;
        }

        public override bool IsValidForComparision()
        {
            return NetAdapterUtils.IsValidForComparision(this, Items, RemovedItems, OwnerDocument.Project);
        }

        #region Bus related

        /// <summary>
        /// A sub-signal (one line of a bus) makes both DM_IsBusElement and DM_IsBusMember true. A
        /// wide signal makes DM_IsBusSection and DM_RangeDefinedByValue true.
        /// </summary>
        public bool DM_IsBusElement() => Signal.Context is SubSignalContext;

        public bool DM_IsBusMember() => Signal.Context is SubSignalContext;

        public bool DM_IsBusSection() => Signal.Context is WideSignalContext;

        public bool DM_RangeDefinedByValue() => Signal.Context is WideSignalContext;

        /// <summary>
        /// The width is 1 for any net not built from a wide signal, and the index is -1 for any net
        /// that is not a bus line.
        /// </summary>
        public virtual int DM_BusWidth() => Signal.Context is WideSignalContext wide ? wide.Width : 1;

        public virtual int DM_BusIndex() => Signal.Context is SubSignalContext sub ? sub.Index : -1;

        public virtual TBusKind DM_BusKind() => Signal.Context is WideSignalContext wide ? wide.Kind : TBusKind.eBus_Unknown;

        /// <summary>
        /// For a non-bus net the range texts are empty and the range values are -1. For a bus
        /// section, text and value both come from NetBaseAdapterUtils on the same wide context, so
        /// they agree.
        /// </summary>
        public virtual string DM_BusRange1() => Signal.Context is WideSignalContext wide ? NetBaseAdapterUtils.GetBusRangeValue1(wide).ToString() : string.Empty;

        public virtual string DM_BusRange2() => Signal.Context is WideSignalContext wide ? NetBaseAdapterUtils.GetBusRangeValue2(wide).ToString() : string.Empty;

        public virtual int DM_BusRangeValue1() => Signal.Context is WideSignalContext wide ? NetBaseAdapterUtils.GetBusRangeValue1(wide) : -1;

        public virtual int DM_BusRangeValue2() => Signal.Context is WideSignalContext wide ? NetBaseAdapterUtils.GetBusRangeValue2(wide) : -1;

        #endregion
    }
}
