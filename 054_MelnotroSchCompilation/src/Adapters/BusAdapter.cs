using System;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;
using Rt_Schematic;
using Rt_Util;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Represents a bus adapter.
    /// </summary>
    public class BusAdapter : NetBaseAdapter, IBus, IDMObject
    {
        #region private fields
        // It contains information about the signal context on designs before 22.1 version.
        private readonly BusSignalContext signalContext;
        /// <summary>
        /// Maps a sub-signal or wide-signal id together with this bus's signal to its NetAdapter,
        /// so wires and sections are resolved on demand.
        /// </summary>
        private readonly Func<Layer3Id, SignalInfo, NetAdapter> netsProvider;
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BusAdapter"/> class.
        /// </summary>
        /// <param name="id">ID of the object.</param>
        /// <param name="signal">Signal object.</param>
        /// <param name="ownerDocumentProvider">Owner document provider.</param>
        /// <param name="signalContext">Signal context.</param>
        /// <param name="netsProvider">Provider of nets related to this bus.</param>
        public BusAdapter(Layer3Id id, SignalInfo signal, Func<SignalInfo, DocumentBaseAdapter> ownerDocumentProvider,
            BusSignalContext signalContext, Func<Layer3Id, SignalInfo, NetAdapter> netsProvider)
            : base(id, signal, ownerDocumentProvider)
        {
            this.signalContext = signalContext;
            this.netsProvider = netsProvider;
        }
        #endregion

        #region internal methods

        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eBus;
        }
        #endregion

        #region public methods
        
        /// <summary>
        /// Compares two <see cref="BusAdapter"/> objects. If <c>null</c> values were passed, returns 0 if both objects
        /// are null, -1 if the first object is null and the second one is not, and 1 if the first object is not null
        /// and the second object is null.
        /// </summary>
        /// <param name="bus1">The first <see cref="BusAdapter"/> object to compare.</param>
        /// <param name="bus2">The second <see cref="BusAdapter"/> object to compare.</param>
        /// <returns>0 if objects are equal, negative number if the first object is logically less than the second one,
        /// and positive number otherwise.</returns>
        public static new int Compare(BusAdapter bus1, BusAdapter bus2)
        {
            // The base comparison only orders null against non-null; non-null buses go on to be
            // ordered by full bus name.
            var result = BaseAdapter.Compare(bus1, bus2);
            if (result != 0)
            {
                return result;
            }

            // Alphanumeric ordering, so for example D2 sorts before D10.
            result = AlphaNumericComparatorFast.Instance.Compare(bus1.DM_FullBusName(), bus2.DM_FullBusName());
            if (result != 0)
            {
                return result;
            }

            return NetBaseAdapter.Compare(bus1, bus2);
        }

        /// <summary>
        /// Gets a long object description.
        /// </summary>
        /// <returns><c>Non-empty</c> short description string of a bus.</returns>
        public override string DM_LongDescriptorString()
        {
            return "Bus " + DM_FullBusName();
        }

        /// <summary>
        /// Gets a short object description.
        /// </summary>
        /// <returns><c>Non-empty</c> Bus full name.</returns>
        public override string DM_ShortDescriptorString()
        {
            return DM_FullBusName();
        }
        
        /// <summary>
        /// Gets the name/string to be shown in the Browser panel's Cross-Probe column to identify the object.
        /// </summary>
        /// <returns><c>Non-empty</c> bus full name.</returns>
        public override string DM_PrimaryCrossProbeString()
        {
            return DM_FullBusName();
        }

        /// <summary>
        /// Gets the workspace object type Id.
        /// </summary>
        /// <returns>A value from the <see cref="TWorkspaceObjectId"/> enum.</returns>
        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eObject_Bus;
        }

        /// <summary>
        /// Gets the <see cref="INet"/> at the specified index in constructing a bus.
        /// </summary>
        /// <param name="argIndex">An index in the list of wires constructing a bus.</param>
        /// <returns>Net object at specified index.</returns>
        public INet DM_Wires(int argIndex)
        {
            // Wire index 0 is always the lowest bit; for a high-value-first bus with 8 sub-signals
            // index 0 maps to stored position 7.
            var signalIndex = signalContext.Kind == TBusKind.eBusKindLowValueFirst
                ? argIndex
                : signalContext.SubSignalsIds.Count - argIndex - 1;
            // argIndex must lie in 0..DM_WireCount()-1, otherwise the list indexer throws.
            var subSignal = signalContext.SubSignalsIds[signalIndex];
            return netsProvider(subSignal, Signal);
        }

        /// <summary>
        /// Gets the <see cref="INet"/> at the specified index in constructing a bus.
        /// </summary>
        /// <param name="argIndex">An index in the list of sections constructing a bus.</param>
        /// <returns>Net object at specified section.</returns>
        public INet DM_Sections(int argIndex)
        {
            // argIndex must lie in 0..DM_SectionCount()-1.
            var wideSignalId = signalContext.WideSignalsIds[argIndex];
            return netsProvider(wideSignalId, Signal);
        }

        /// <summary>
        /// Gets the number of net wire constructing a bus.
        /// </summary>
        /// <returns>The number of wire.</returns>
        public int DM_WireCount()
        {
            return signalContext.SubSignalsIds.Count;
        }

        /// <summary>
        /// Gets the number of net sections constructing a bus.
        /// </summary>
        /// <returns>The number of sections.</returns>
        public int DM_SectionCount()
        {
            return signalContext.WideSignalsIds.Count;
        }

        /// <summary>
        /// Gets the net scope for a bus.
        /// </summary>
        ///  <returns>A value from the <see cref="TNetScope"/> enum.</returns>
        public TNetScope DM_Scope()
        {
            return GetScope();
        }

        /// <summary>
        /// Gets the net's pin electrical type.
        /// </summary>
        /// <returns>A value from the <see cref="TPinElectrical"/> enum.</returns>
        public new TPinElectrical DM_Electric()
        {
            return ElectricalType;
        }

        /// <summary>
        /// Gets the SPICE signal type string.
        /// </summary>
        /// <returns>Signal type string.</returns>
        public string DM_SignalType()
        {
            return null;
        }
        
        /// <summary>
        /// Gets all full Bus Name.
        /// </summary>
        /// <returns><c>Non-empty</c> bus full name.</returns>
        public string DM_FullBusName()
        {
            return Signal.FullNameInfo.FullName;
        }
            
        /// <summary>
        /// Gets the base name for a multibit net. For a bit that is part of multi-bit bus that is declared like
        /// <c>BusName[0..7]</c>, this function will return <c>BusName</c>.
        /// </summary>
        /// <returns>The bus name.</returns>
        public string DM_BusName()
        {
            return signalContext.Prefix;
        }

        /// <summary>
        /// Gets the string parameter of the value of the maximum range.
        /// </summary>
        /// <returns>The value of the maximum range.</returns>
        public string DM_BusRange1()
        {
            return NetBaseAdapterUtils.GetBusRangeValue1(signalContext).ToString();
        }

        /// <summary>
        /// Gets the string parameter of the value of the minimum range.
        /// </summary>
        /// <returns>The value of the minimum range.</returns>
        public string DM_BusRange2()
        {
            return NetBaseAdapterUtils.GetBusRangeValue2(signalContext).ToString();
        }

        /// <summary>
        /// Gets an int parameter of the value of the maximum range.
        /// </summary>
        /// <returns>The value of the maximum range.</returns>
        public int DM_BusRangeValue1()
        {
            return NetBaseAdapterUtils.GetBusRangeValue1(signalContext);
        }

        /// <summary>
        /// Gets an int parameter of the value of the minimum range.
        /// </summary>
        /// <returns>The value of the minimum range.</returns>
        public int DM_BusRangeValue2()
        {
            return NetBaseAdapterUtils.GetBusRangeValue2(signalContext);
        }

        /// <summary>
        /// Gets a bus kind.
        /// </summary>
        /// <returns>A value from the <see cref="TBusKind"/> enum.</returns>
        public TBusKind DM_BusKind()
        {
            return signalContext.Kind;
        }
        
        /// <summary>
        /// Gets a bus width, i.e. number of signal within a bus. A width equals to the difference between range value1
        /// and range value 2.
        /// </summary>
        /// <returns>Width of the bus.</returns>
        public int DM_BusWidth()
        {
            return signalContext.Width;
        }
        
        /// <summary>
        /// Gets a value indicating whether a bus is defined by value.
        /// </summary>
        /// <returns><c>True</c> if a bus is defined by value and <c>false</c> otherwise.</returns>
        public bool DM_RangeDefinedByValue()
        {
            return true;
        }

        /// <summary>
        /// Checks if a bus is defined locally on the Schematic sheet, not in the parent sheet.
        /// </summary>
        /// <returns><c>True</c> if a bus is local and <c>false</c> if a bus is global.</returns>
        public new bool DM_IsLocal()
        {
            return IsLocal();
        }
        
        /// <summary>
        /// Indicates whether an individual bus is in the specified document.
        /// </summary>
        /// <param name="argDocument">The document where the bus is searched.</param>
        /// <returns><c>True</c> if the document contains a bus and <c>false</c> otherwise.</returns>
        public bool DM_HasItemOnDocument(IDocument argDocument)
        {
            // On a sheet document the bus counts as present if any of its wires or sections is
            // present.
            if (argDocument is DocumentAdapter)
            {
                var documentWiresCount = DM_WireCount();
                for (var wireIndex = 0; wireIndex < documentWiresCount; wireIndex++)
                {
                    var wire = DM_Wires(wireIndex);
                    // A null net from netsProvider is skipped instead of failing the search.
                    if (wire?.DM_HasItemOnDocument(argDocument) == true)
                    {
                        return true;
                    }
                }

                var documentSectionCount = DM_SectionCount();
                for (var sectionIndex = 0; sectionIndex < documentSectionCount; sectionIndex++)
                {
                    var section = DM_Sections(sectionIndex);
                    if (section?.DM_HasItemOnDocument(argDocument) == true)
                    {
                        return true;
                    }
                }

                return false;
            }

            // Any flattened document is treated as containing the bus; all other document types
            // give false.
            return argDocument is DocumentFlattenedAdapter;
        }
        #endregion
    }
}
