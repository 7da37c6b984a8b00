/*
 * Represents a schematic net label as a net item, answering net name, printable name, bus prefix
 * and label text queries from the label and the signal context it was created for. The signal
 * context decides the reported net name: sub-signals and wide signals report their prefix, and
 * other contexts fall back to the base name. The printable name is produced only for single
 * compilation, where the harness path, bus signal index and repeat value in the ObjectInfo choose
 * between the label id, the full global signal name and an id built by the id provider.
 */
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;
using RT_Workspace;
using Rt_Schematic;
using System;
using System.Linq;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class NetItemLabelAdapter : NetItemAdapter, INetLabel
    {
        private readonly NetLabel netLabel;
        private readonly SignalContext signalContext;

        /// <summary>
        /// Hides the base Info with a typed view; this yields null if the stored info is not an
        /// ObjectInfo.
        /// </summary>
        public new ObjectInfo Info => base.Info as ObjectInfo;

        public NetItemLabelAdapter(Layer3Id id, HierarchyPath hierarchyPath, ObjectInfo info,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider, NetLabel netLabel,
            SignalContext signalContext)
            : base(id, hierarchyPath, info, ownerDocumentProvider, idProvider)
        {
            this.netLabel = netLabel;
            this.signalContext = signalContext;
        }

        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eLabel;
        }

        #region INetLabel
        /// <summary>
        /// Uses the label's first connection and returns the id of that connection's link on the
        /// owning schematic. Enumerable.First throws when the label has no connections.
        /// </summary>
        public override Layer2Id GetObjectIdForNetIndex()
        {
            var connectionId = netLabel.GetConnectionsIds().First();
            return OwnerDocument.Schematic.GetConnectionLink(connectionId).Id;
        }

        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eNetLabel;
        }

        public override RT_SchDataModel.ISchDataObject GetSourceObject()
        {
            return netLabel.SchData;
        }

        public override string DM_NetName()
        {
            switch (signalContext)
            {
                case SubSignalContext subSignalContext:
                    return subSignalContext.BusSignalPrefix;

                case WideSignalContext wideSignalContext:
                    return wideSignalContext.Prefix;
            }

            return base.DM_NetName();
        }

        /// <summary>
        /// shouldBeUsed stays false, and the result stays empty, for any compilation type other
        /// than Single.
        /// </summary>
        public override string DM_PrintableNetName(out bool shouldBeUsed)
        {
            shouldBeUsed = false;
            string printableNetName = string.Empty;
            var compilationType = GetCompilationType();
            if (compilationType == CompilationType.Single)
            {
                if (Info.HarnessEntriesPath != null)
                {
                    // A label reached through harness entries is printed by its own id only when
                    // that path is empty. A non-empty path leaves the result empty.
                    if (Info.HarnessEntriesPath.IsEmpty())
                    {
                        shouldBeUsed = true;
                        printableNetName = DM_Id();
                    }
                }
                else
                {
                    int? busSignalIndex = Info.BusSignalIndex;
                    if (busSignalIndex != null)
                    {
                        busSignalIndex = Info.BusSignalIndex;
                        // With a bus signal index, the id is used only when the index counts as a
                        // wide or bus signal creation index. Otherwise the result stays empty.
                        if (ConnectionSignalUtils.IsWideOrBusSignalCreationIndex(busSignalIndex.Value))
                        {
                            shouldBeUsed = true;
                            printableNetName = DM_Id();
                        }
                    }
                    else
                    {
                        shouldBeUsed = true;
                        // With no bus signal index, a null repeat value gives the global signal's
                        // full name. A repeat value gives an id from IdProvider for a copy of Info
                        // whose last two constructor arguments are null.
                        busSignalIndex = Info.RepeatValue;
                        printableNetName = busSignalIndex == null
                            ? Info.GlobalSignal.FullNameInfo.FullName
                            : IdProvider(new ObjectInfo(Info.Id, Info.Type, Info.Value, Info.HierarchyPath, null, null));
                    }
                }
            }

            return printableNetName;
        }

        public override string DM_BusPrefix()
        {
            var signals = netLabel.Signals.Value;
            // Returns the prefix only for labels whose signals form a bus; any other label gives
            // null.
            if (signals.IsBusSignalsLabel())
            {
                return signals.BusPrefix;
            }

            return null;
        }

        #endregion

        #region IInferredFromHarness
        public override bool DM_IsInferredFromHarness()
        {
            return AdaptersUtils.UDMUtils.IsInferredFromHarness(Info);
        }
        #endregion

        #region IBusLabel
        public override string DM_NetLabelText()
        {
            return netLabel.Text;
        }
        #endregion
    }
}
