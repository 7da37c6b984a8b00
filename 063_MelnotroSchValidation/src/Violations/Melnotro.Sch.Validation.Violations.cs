/*
 * Builds the error-check violations reported against a compiled schematic design, each of which
 * reports a description, the schematic file it belongs to and the design objects it affects.
 * BaseViolation supplies the error kind, two connection codes, the suppression flag and text
 * helpers for ordering, coordinates, link names and joined lists. Abstract intermediate bases keep
 * one kind of subject each (bus items, differential pairs, parameters, parts, pin pairs, sheet
 * symbols). Concrete violations build their description text on demand from the objects they hold.
 * Suppression is not worked out at construction; it is set only when ManageSuppression is called
 * with the collected no-ERC information.
 */
using System;
using System.Linq;

namespace Melnotro.Sch.Validation.Violations
{
    public abstract class BaseViolation : Melnotro.Sch.Interfaces.Verification.ISchViolation
    {
        /// <summary>
        /// First connection code; it stays ccNone unless a subclass passes another value to the
        /// protected constructor.
        /// </summary>
        public RT_Workspace.TConnectionCode Code1 { get; }

        public RT_Workspace.TConnectionCode Code2 { get; }

        /// <summary>
        /// The leading space matters: GetMultipleValuesString appends this plus a space before the
        /// last item, giving "A and B" rather than "Aand B".
        /// </summary>
        protected const string AndSeparator = " and";

        protected const string CommaSeparator = ",";
        /// <summary>
        /// Settable from outside, but ManageSuppression overwrites whatever was set before.
        /// </summary>
        public bool IsSuppressed { get; set; }
        public RT_Workspace.TErrorLevel ErrorLevel { get; set; }

        public abstract string Description();

        public abstract string DocumentPath();

        public abstract System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects { get; }
        public RT_Workspace.TErrorKind ErrorKind { get; }

        /// <summary>
        /// Both codes default to ccNone, so subclasses that only pass an error kind get no
        /// connection codes.
        /// </summary>
        protected BaseViolation(RT_Workspace.TErrorKind errorKind, RT_Workspace.TConnectionCode code1 = RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode code2 = RT_Workspace.TConnectionCode.ccNone)
        {
            ErrorKind = errorKind;
            Code1 = code1;
            Code2 = code2;
        }

        /// <summary>
        /// Returns the two objects ordered by an ordinal comparison of their descriptions, so the
        /// order does not depend on culture. For example, descriptions "R1" and "C2" compare
        /// greater than zero, so the result is { object2, object1 }. Equal descriptions also put
        /// object2 first, because only a result below zero keeps the given order.
        /// </summary>
        protected T[] GetObjectsInCorrectOrder<T>(string object1Desc, string object2Desc, T object1, T object2) => 
            (System.String.Compare(object1Desc, object2Desc, System.StringComparison.Ordinal) < 0) ? new T[2] { object1, object2 } : new T[2] { object2, object1 };

        /// <summary>
        /// Formats a point as X and Y joined by a comma with no space, each converted to text in
        /// the schematic's display unit system.
        /// </summary>
        protected string GetLocationInCorrectForm(Melnotro.Sch.Layer2Base.Design.Geometry.Point location, Rt_Schematic.TUnitSystem displaySystem) => 
            Melnotro.Sch.Base.Utils.UnitConverter.CoordUnitToString(location.X, displaySystem) + CommaSeparator + Melnotro.Sch.Base.Utils.UnitConverter.CoordUnitToString(location.Y, displaySystem);

        /// <summary>
        /// Looks up the first compiled occurrence of the link that fits its connection type and
        /// returns the full name of that occurrence's global signal. A net takes any occurrence. A
        /// bus takes only the occurrence whose BusSignalIndex is -1, and a signal harness only the
        /// occurrence whose HarnessEntriesPath is empty. Any other connection type finds nothing.
        /// If no occurrence is found, it falls back to a fixed placeholder name.
        /// </summary>
        protected string GetConnectionLinkName(Melnotro.Sch.Core.Design.ConnectionLink connectionLink, Melnotro.Sch.Compilation.Model.CompiledData compiledData, Melnotro.Sch.Core.Design.CoreObject namingObject = null)
        {
            Melnotro.Sch.Core.Design.ConnectionType connectionsType = connectionLink.GetConnectionsType();
            Melnotro.Sch.Compilation.Model.ObjectsOccurrencesCollector occurrencesCollector = compiledData.GetObjectsOccurrencesCollector();
            Melnotro.Sch.SignalCreator.Model.ObjectInfo linkOccurrence = null;
            // Link types that have no case here leave linkOccurrence null and go straight to the
            // placeholder.
            switch (connectionsType)
            {
                case Melnotro.Sch.Core.Design.ConnectionType.eNet:
                    linkOccurrence = occurrencesCollector.GetConnectionLinkOccurrences(connectionLink.Id).FirstOrDefault();
                    break;
                case Melnotro.Sch.Core.Design.ConnectionType.eBus:
                    linkOccurrence = occurrencesCollector.GetConnectionLinkOccurrences(connectionLink.Id).FirstOrDefault(occurrence => occurrence.BusSignalIndex == -1);
                    break;
                case Melnotro.Sch.Core.Design.ConnectionType.eSignalHarness:
                    linkOccurrence = occurrencesCollector.GetConnectionLinkOccurrences(connectionLink.Id).FirstOrDefault(occurrence => occurrence.HarnessEntriesPath.IsEmpty());
                    break;
            }

            if (linkOccurrence != null)
            {
                return linkOccurrence.GlobalSignal.FullNameInfo.FullName;
            }

            // For a bus with no matching occurrence, the index range is taken from the naming
            // object's bus signals. With FirstSignalIdx 0 and LastSignalIdx 7 the result is
            // "N000-X[0..7]".
            if (connectionsType == Melnotro.Sch.Core.Design.ConnectionType.eBus)
            {
                Melnotro.Sch.Core.Model.BusSignals namingObjectBusSignals = Melnotro.Sch.SignalCreator.Utils.ConnectionSignalUtils.GetBusSignalsFromCoreObject(namingObject);
                if (namingObjectBusSignals != null)
                {
                    return String.Format("{0}X[{1}..{2}]", "N000-", namingObjectBusSignals.FirstSignalIdx, namingObjectBusSignals.LastSignalIdx);
                }
            }
            // Used for non-bus links, and for buses whose naming object yields no bus signals.
            return "N000-X";
        }

        /// <summary>
        /// Joins values as "A, B and C". Each item is held back one step, so the last one is known
        /// only once MoveNext fails. Trace for A, B, C: pass 1 stores A; pass 2 appends "A" and
        /// stores B; pass 3 appends ", B" and stores C; pass 4 finds no more items and appends "
        /// and C". A single value gives just "A", two give "A and B", and an empty sequence gives
        /// an empty string.
        /// </summary>
        protected string GetMultipleValuesString(System.Collections.Generic.IEnumerable<string> values, string lastSeparator = AndSeparator)
        {
            var str = new System.Text.StringBuilder();

            using (var enumerator = values.GetEnumerator())
            {
                var index = 0;
                var hasCurrent = false;
                string current = string.Empty;

                do
                {
                    ++index;
                    hasCurrent = enumerator.MoveNext();

                    if (hasCurrent)
                    {
                        if (index != 1)
                        {
                            // The second pass appends the first item with no comma before it;
                            // later passes put a comma and a space in front of the held item.
                            str.Append(index == 2 ? current : CommaSeparator + " " + current);
                        }

                        current = enumerator.Current;
                    }
                    else
                    {
                        // An empty builder here means there were zero or one items, so the held
                        // item is appended alone; with zero items it is still the initial empty
                        // string.
                        str.Append(str.Length != 0 ? lastSeparator + " " + current : current);
                    }
                }
                while (hasCurrent);
            }

            return str.ToString();
        }

        /// <summary>
        /// Asks the collected no-ERC information whether this violation should be hidden, and
        /// stores the answer in IsSuppressed.
        /// </summary>
        public void ManageSuppression(Melnotro.Sch.Validation.CheckEngine.NoErcsCollectiveInfo noErcsInfo) => IsSuppressed = noErcsInfo.ShouldBeSuppressed(this);
    }

    /// <summary>
    /// Base for bus naming violations: the connection link is always the first affected object,
    /// followed by any naming objects collected in NamingObjects.
    /// </summary>
    public abstract class BusNamingViolationBase : BaseViolation
    {
        protected readonly Melnotro.Sch.Compilation.Model.CompiledData CompiledData;

        protected readonly Melnotro.Sch.Core.Design.ConnectionLink ConnectionLink;

        /// <summary>
        /// Starts empty. Concat reads it lazily, so objects added any time before AffectedObjects
        /// is enumerated are still reported.
        /// </summary>
        protected readonly System.Collections.Generic.List<Melnotro.Sch.Core.Design.CoreObject> NamingObjects = new System.Collections.Generic.List<Melnotro.Sch.Core.Design.CoreObject>();

        protected BusNamingViolationBase(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.Compilation.Model.CompiledData compiledData, Melnotro.Sch.Core.Design.ConnectionLink connectionLink) : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone)
        {
            CompiledData = compiledData;
            ConnectionLink = connectionLink;
        }

        public override string DocumentPath() => ConnectionLink.GetSchematicFilePath();

        public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects => new Melnotro.Sch.Core.Design.ConnectionLink[1]
        {
            ConnectionLink
        }.Concat(NamingObjects);
    }

    /// <summary>
    /// Base for violations about a single bus connection item, which is both the only affected
    /// object and the source of the document path.
    /// </summary>
    public abstract class BusViolationBase<T> : BaseViolation where T : Melnotro.Sch.Core.Design.CoreObject, Melnotro.Sch.Core.Design.IConnectionItem
    {
        protected T ConnectionItem { get; }

        protected BusViolationBase(RT_Workspace.TErrorKind errorKind, T connectionItem) : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone)
        {
            ConnectionItem = connectionItem;
        }

        public override string DocumentPath() => ConnectionItem.GetSchematicFilePath();

        public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects
        {
            get { yield return ConnectionItem; }
        }
    }

    /// <summary>
    /// Base for violations about a differential pair; one of its two signals decides the reported
    /// object and the document.
    /// </summary>
    public abstract class DifferentialPairViolationBase : BaseViolation
    {
        protected readonly Melnotro.Sch.Compilation.Model.DifferentialPairInfo DifferentialPair;

        protected DifferentialPairViolationBase(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.Compilation.Model.DifferentialPairInfo differentialPair) : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone)
        {
            DifferentialPair = differentialPair;
        }

        public override string DocumentPath() => GetSignalDiffPairToUse().GetSchematicFilePath();

        public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects
        {
            get { yield return GetSignalDiffPairToUse(); }
        }

        /// <summary>
        /// Picks the positive signal's pair object when the positive signal exists and is either
        /// typed positive or the negative side cannot stand in for it (missing, or not typed
        /// negative). Otherwise it uses the negative signal. For example, with both signals
        /// present, the positive one not typed npcPositive and the negative one typed npcNegative,
        /// the negative side is chosen. A null positive signal also falls through to the negative
        /// side.
        /// </summary>
        private Melnotro.Sch.Core.Design.CoreObject GetSignalDiffPairToUse()
        {
            if (DifferentialPair.PositiveSignal != null && (DifferentialPair.PositiveSignal.Type == Melnotro.Edp.Interfaces.WorkspaceManager.TDiffPairNetType.npcPositive || DifferentialPair.NegativeSignal == null || DifferentialPair.NegativeSignal.Type != Melnotro.Edp.Interfaces.WorkspaceManager.TDiffPairNetType.npcNegative))
            {
                return DifferentialPair.PositiveSignal.DiffPair.Value;
            }

            return DifferentialPair.NegativeSignal.DiffPair.Value;
        }
    }

    /// <summary>
    /// Base for violations over a list of parameters, each paired with the object that owns it.
    /// </summary>
    public abstract class ParametersViolationBase : BaseViolation
    {
        /// <summary>
        /// Each tuple holds the parameter in Item1 and its owner in Item2.
        /// </summary>
        protected readonly System.Collections.Generic.IReadOnlyList<System.Tuple<Melnotro.Sch.Core.Design.Parameter, Melnotro.Sch.Core.Design.CoreObject>> Parameters;

        protected ParametersViolationBase(RT_Workspace.TErrorKind errorKind, System.Collections.Generic.IReadOnlyList<System.Tuple<Melnotro.Sch.Core.Design.Parameter, Melnotro.Sch.Core.Design.CoreObject>> parameters) : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone)
        => Parameters = parameters;

        /// <summary>
        /// Reads the first entry, so the list must hold at least one tuple.
        /// </summary>
        public override string DocumentPath() => Parameters[0].Item2.GetSchematicFilePath();

        /// <summary>
        /// Each owner is yielded only the first time its Id is seen. A newly created parameter is
        /// yielded for every tuple, so two parameters on one owner give owner, parameter,
        /// parameter.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects
        {
            get
            {
                var returnedAssociatedObjectsIds = new System.Collections.Generic.HashSet<Melnotro.Sch.Layer2Base.Design.Layer2Id>();
                foreach (var parameter in Parameters)
                {
                    if (returnedAssociatedObjectsIds.Add(parameter.Item2.Id))
                    {
                        yield return parameter.Item2;
                    }
                    // Created from the original parameter's SchData with empty strings and given
                    // the owner. Because this is an iterator, new objects are made on every
                    // enumeration.
                    var parameterFake = Melnotro.Sch.Core.Utils.DataModelUtils.CreateParameter(parameter.Item1.SchData, string.Empty, string.Empty, string.Empty);
                    parameterFake.SetOwner(parameter.Item2);
                    yield return parameterFake;
                }
            }
        }
    }

    namespace Parameters
    {
        /// <summary>
        /// Reports one parameter that appears with differing parameter kinds across its owners.
        /// </summary>
        public class SameParameterWithDifferentTypes : ParametersViolationBase
        {
            private readonly System.Collections.Generic.IReadOnlyList<RT_Workspace.TParameterKind> differentTypes;

            public SameParameterWithDifferentTypes(RT_Workspace.TErrorKind errorKind, System.Collections.Generic.IReadOnlyList<System.Tuple<Melnotro.Sch.Core.Design.Parameter, Melnotro.Sch.Core.Design.CoreObject>> parameters, System.Collections.Generic.IReadOnlyList<RT_Workspace.TParameterKind> differentTypes) 
                : base(errorKind, parameters) => this.differentTypes = differentTypes;

            /// <summary>
            /// The owner text comes from the first tuple only, and the kinds are turned into
            /// display strings through cParameterKindStrings before being joined as "A, B and C".
            /// </summary>
            public override string Description() 
            {
                var ownerDescriptor = Melnotro.Sch.Compilation.AdaptersUtils.ObjectsDescriptorsUtils.GetObjectDescriptor(Parameters[0].Item2, true);
                var typesText = GetMultipleValuesString(differentTypes.Select(diffType => RT_Workspace.Consts.cParameterKindStrings[diffType]).ToList());
                return $"Same parameter contains different types {ownerDescriptor} {typesText}";
            }
        }

        /// <summary>
        /// Reports one parameter that appears with differing values; the values are joined with
        /// commas and a final "and".
        /// </summary>
        public class SameParameterWithDifferentValues : ParametersViolationBase
        {
            private readonly System.Collections.Generic.IReadOnlyList<string> differentValues;

            public SameParameterWithDifferentValues(RT_Workspace.TErrorKind errorKind, System.Collections.Generic.IReadOnlyList<System.Tuple<Melnotro.Sch.Core.Design.Parameter, Melnotro.Sch.Core.Design.CoreObject>> parameters, System.Collections.Generic.IReadOnlyList<string> differentValues)
                : base(errorKind, parameters) => this.differentValues = differentValues;

            public override string Description()
            {
                var ownerDescriptor = Melnotro.Sch.Compilation.AdaptersUtils.ObjectsDescriptorsUtils.GetObjectDescriptor(Parameters[0].Item2, true);
                return $"Same parameter contains different values {ownerDescriptor} {GetMultipleValuesString(differentValues)}";
            }
        }
    }

    /// <summary>
    /// Base for violations about one part, which is both the only affected object and the source of
    /// the document path.
    /// </summary>
    public abstract class PartViolationBase : BaseViolation
    {
        protected readonly Melnotro.Sch.Core.Design.Part Part;

        protected PartViolationBase(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.Core.Design.Part part) : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone) => Part = part;

        public override string DocumentPath() => Part.GetSchematicFilePath();

        public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects
        {
            get { yield return Part; }
        }
    }

    /// <summary>
    /// Base for violations between two pins; both pin values are reported, and the document path
    /// comes from the first pin.
    /// </summary>
    public abstract class PinInfosViolationBase : BaseViolation
    {
        protected readonly Melnotro.Sch.SignalCreator.Model.PinInfo Pin1;
        protected readonly Melnotro.Sch.SignalCreator.Model.PinInfo Pin2;

        protected PinInfosViolationBase(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.SignalCreator.Model.PinInfo pin1, Melnotro.Sch.SignalCreator.Model.PinInfo pin2) : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone)
        {
            Pin1 = pin1;
            Pin2 = pin2;
        }

        public override string DocumentPath() => Pin1.Value.GetSchematicFilePath();

        public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects
        {
            get
            {
                yield return Pin1.Value;
                yield return Pin2.Value;
            }
        }
    }

    /// <summary>
    /// Base for violations about one sheet symbol, reported as the only affected object and the
    /// source of the document path.
    /// </summary>
    public abstract class SheetSymbolViolationBase : BaseViolation
    {
        protected readonly Melnotro.Sch.Core.Design.SheetSymbol SheetSymbol;

        protected SheetSymbolViolationBase(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.Core.Design.SheetSymbol sheetSymbol) : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone) => SheetSymbol = sheetSymbol;

        public override string DocumentPath() => SheetSymbol.GetSchematicFilePath();

        public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects
        {
            get { yield return SheetSymbol; }
        }
    }

    namespace Nets
    {
        /// <summary>
        /// Reports a hidden net being added; only the HiddenPin values among the net's pins are
        /// kept as affected objects.
        /// </summary>
        public class AddingHiddenNet : BaseViolation
        {
            private readonly string hiddenNetName;
            private readonly System.Collections.Generic.List<Melnotro.Sch.Core.Design.HiddenPin> hiddenPins = new System.Collections.Generic.List<Melnotro.Sch.Core.Design.HiddenPin>();

            public AddingHiddenNet(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.SignalCreator.Model.SignalInfo hiddenNet)
                : base(errorKind)
            {
                // The name is copied at construction, so later changes to the signal do not change
                // the description.
                hiddenNetName = hiddenNet.FullNameInfo.FullName;
                foreach (var part in hiddenNet.GetPins(false))
                {
                    // Pins of other types are skipped.
                    if (part.Value is Melnotro.Sch.Core.Design.HiddenPin pin)
                    {
                        hiddenPins.Add(pin);
                    }
                }
            }

            public override string Description() => "Adding hidden net " + hiddenNetName;

            /// <summary>
            /// Needs at least one hidden pin among the net's pins; with none, indexing the empty
            /// list throws.
            /// </summary>
            public override string DocumentPath() => hiddenPins[0].GetSchematicFilePath();

            public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects => hiddenPins;
        }

        /// <summary>
        /// Reports a hidden pin joining a named net; the affected objects are the pin and, if there
        /// is one, the first connection link in the net.
        /// </summary>
        public class AddingItemsFromHiddenNetToNet : BaseViolation
        {
            private readonly string netName;

            private readonly string documentPath;

            private readonly Melnotro.Sch.Core.Design.HiddenPin affectedPin;

            private readonly Melnotro.Sch.Core.Design.CoreObject affectedObject;

            public AddingItemsFromHiddenNetToNet(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.Core.Design.HiddenPin hiddenPin, Melnotro.Sch.SignalCreator.Model.SignalInfo net) : base(errorKind)
            {
                affectedPin = hiddenPin;
                netName = net.FullNameInfo.FullName;
                // The path is taken from the hidden pin now, not from the net later.
                documentPath = hiddenPin.GetSchematicFilePath();
                // Stops at the first ConnectionLink; if there is none, affectedObject stays null
                // and only the pin is reported.
                foreach (var part in net.Objects)
                {
                    if (part.Value is Melnotro.Sch.Core.Design.ConnectionLink connectionLink)
                    {
                        affectedObject = connectionLink;
                        break;
                    }
                }
            }

            public override string Description() => "Adding items to hidden net " + netName;

            public override string DocumentPath() => documentPath;

            public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects =>
                new Melnotro.Sch.Interfaces.Design.ICoreObject[1]
                {
                    affectedPin
                }.Concat(affectedObject != null ? new Melnotro.Sch.Interfaces.Design.ICoreObject[1]
                {
                    affectedObject
                } : System.Linq.Enumerable.Empty<Melnotro.Sch.Interfaces.Design.ICoreObject>());
        }

        /// <summary>
        /// Reports a bus object placed on a harness.
        /// </summary>
        public class BusNetItemOnHarnessNet : BaseViolation
        {
            private readonly Melnotro.Sch.Core.Design.CoreObject obj;

            public BusNetItemOnHarnessNet(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.Core.Design.CoreObject obj)
                : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone) => this.obj = obj;

            public override string Description()
            {
                var displaySystem = obj.GetSchematicDisplaySystem();
                // Only connection items have a location; for other objects the text is empty, so
                // the message reads "at  placed".
                string text = obj is Melnotro.Sch.Core.Design.IConnectionItem connectionItem ? GetLocationInCorrectForm(connectionItem.Location, displaySystem) : string.Empty;
                return "Bus " + Melnotro.Sch.Compilation.AdaptersUtils.ObjectsDescriptorsUtils.GetObjectDescriptor(obj) + " at " + text + " placed on a harness.";
            }

            public override string DocumentPath() => obj.GetSchematicFilePath();

            public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject> AffectedObjects
            {
                get { yield return obj; }
            }
        }
    }

    namespace Others
    {
        /// <summary>
        /// Reports an alternate item that could not be added for a part in a project variant, with
        /// a detail that depends on the alternate library link.
        /// </summary>
        public class AlternateItemFail : BaseViolation
        {
            private readonly Melnotro.Sch.SignalCreator.Model.AlternatePartInfo alternatePartInfo;

            public AlternateItemFail(RT_Workspace.TErrorKind errorKind,
                Melnotro.Sch.SignalCreator.Model.AlternatePartInfo alternatePartInfo)
                : base(errorKind, RT_Workspace.TConnectionCode.ccNone,
                    RT_Workspace.TConnectionCode.ccNone) =>
                this.alternatePartInfo = alternatePartInfo;

            /// <summary>
            /// Three cases. With no link, or a link that has a non-empty VaultGuid, it gives a
            /// plain "not found" message. If the link's source library path is non-empty and the
            /// file exists, the item was missing from that library. Otherwise the library itself is
            /// reported as unavailable.
            /// </summary>
            private string GetViolationDetail()
            {
                var alternateLibraryLink = alternatePartInfo.Variation.AlternateLibraryLink;
                // Without an alternate library link, the part's own name is used.
                var partName = alternateLibraryLink?.DesignItemId ??
                               alternatePartInfo.Part.GetName();
                var sourceLibraryPath = alternateLibraryLink?.SourceLibraryName ?? string.Empty;

                if (alternateLibraryLink == null || alternateLibraryLink.VaultGuid.Length != 0)
                {
                    return "Item \"" + partName +
                           "\" not found. Try to select another alternate item from available libraries";
                }

                // This checks the local file system, so the message can differ between machines
                // for the same design.
                if (sourceLibraryPath.Length != 0 && System.IO.File.Exists(sourceLibraryPath))
                {
                    return "Item \"" + partName + "\" not found in library \"" + sourceLibraryPath +
                           "\". Try to select another alternate item from available libraries";
                }

                return "Library \"" + sourceLibraryPath +
                       "\" is not available. Please add missed library to project or try to select another alternate item from available libraries";
            }

            public override string Description()
            {
                var componentDescriptor =
                    Melnotro.Sch.Compilation.AdaptersUtils.ObjectsDescriptorsUtils.GetComponentDescriptor(alternatePartInfo
                        .OriginalPartInfo);
                return "Fail to add alternate item for \"" + componentDescriptor + "\" in variant \"" +
                       alternatePartInfo.ProjectVariant.Description + "\". " + GetViolationDetail();
            }

            public override string DocumentPath() => alternatePartInfo.OriginalPartInfo.Part.GetSchematicFilePath();

            public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject>
                AffectedObjects => new Melnotro.Sch.Core.Design.Part[1]
                {
                    alternatePartInfo.OriginalPartInfo.Part
                };
        }

        /// <summary>
        /// Reports a directive object that is floating, giving its kind and its location in display
        /// units.
        /// </summary>
        public class FloatingDirectiveObject : BaseViolation
        {
            private readonly Melnotro.Sch.Core.Design.DirectiveObject directiveObject;

            public FloatingDirectiveObject(RT_Workspace.TErrorKind errorKind,
                Melnotro.Sch.Core.Design.DirectiveObject directiveObject)
                : base(errorKind, RT_Workspace.TConnectionCode.ccNone, RT_Workspace.TConnectionCode.ccNone) =>
                this.directiveObject = directiveObject;

            public override string Description()
            {
                var directiveObjectDescription = GetDirectiveObjectDescription(directiveObject);
                var locationInCorrectForm = GetLocationInCorrectForm(directiveObject.Location,
                    directiveObject.GetSchematicDisplaySystem());
                return "Floating " + directiveObjectDescription + " at " + locationInCorrectForm;
            }

            public override string DocumentPath() => directiveObject.GetSchematicFilePath();

            public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject>
                AffectedObjects
            {
                get { yield return directiveObject; }
            }

            /// <summary>
            /// Maps each handled directive subtype to a display name. Any other subtype throws, so
            /// a new directive type needs a case here before it can be reported.
            /// </summary>
            private string GetDirectiveObjectDescription(
                Melnotro.Sch.Core.Design.DirectiveObject directiveObj)
            {
                switch (directiveObj)
                {
                    case Melnotro.Sch.Core.Design.NoErc _:
                        return "No ERC";
                    case Melnotro.Sch.Core.Design.ParameterSet _:
                        return "Parameter Set";
                    case Melnotro.Sch.Core.Design.DifferentialPair _:
                        return "Differential Pair";
                    case Melnotro.Sch.Core.Design.Probe _:
                        return "Probe";
                    default:
                        throw new System.ArgumentOutOfRangeException(string.Format(
                            "Unhandled value for directive object type: {0}", directiveObj.GetType()));
                }
            }
        }

        /// <summary>
        /// Reports a multi-channel part that has alternate items in a variant; the part comes from
        /// PartViolationBase.
        /// </summary>
        public class MultiChannelAlternate : PartViolationBase
        {
            private readonly string projectVariantDescription;

            public MultiChannelAlternate(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.Core.Design.Part part,
                string projectVariantDescription) : base(errorKind, part) =>
                this.projectVariantDescription = projectVariantDescription;

            public override string Description() => "There are alternate items for multi-channel item \"" +
                                                   Melnotro.Sch.Compilation.AdaptersUtils.ObjectsDescriptorsUtils
                                                       .GetComponentDescriptor(Part) + "\" in variant \"" +
                                                   projectVariantDescription +
                                                   "\". Please, check your variant configuration. Alternate parts aren't fully supported in multi-channel designs and can lead to inconsistent data";
        }

        /// <summary>
        /// Reports an object outside the sheet. The error kind is fixed, and the reported location
        /// is passed in separately rather than read from the object.
        /// </summary>
        public class OffDocumentObject : BaseViolation
        {
            private readonly Melnotro.Sch.Layer2Base.Design.Geometry.Point location;
            private readonly Melnotro.Sch.Core.Design.CoreObject affectedObject;

            public OffDocumentObject(Melnotro.Sch.Layer2Base.Design.Geometry.Point location,
                Melnotro.Sch.Core.Design.CoreObject affectedObject)
                : base(RT_Workspace.TErrorKind.ecOffDocumentObject)
            {
                this.location = location;
                this.affectedObject = affectedObject;
            }

            public override string Description() => "Off sheet " +
                                                    Melnotro.Sch.Compilation.AdaptersUtils.ObjectsDescriptorsUtils
                                                        .GetObjectDescriptor(affectedObject) + " at " +
                                                    GetLocationInCorrectForm(location,
                                                        affectedObject.GetSchematicDisplaySystem());

            public override string DocumentPath() => affectedObject.GetSchematicFilePath();

            public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject>
                AffectedObjects
            {
                get { yield return affectedObject; }
            }
        }

        /// <summary>
        /// Reports an object that is off the grid. The error kind is fixed, and the location given
        /// is the one reported, in the object's display unit system.
        /// </summary>
        public class OffGridObject : BaseViolation
        {
            private readonly Melnotro.Sch.Layer2Base.Design.Geometry.Point location;
            private readonly Melnotro.Sch.Core.Design.CoreObject affectedObject;

            public OffGridObject(Melnotro.Sch.Layer2Base.Design.Geometry.Point location,
                Melnotro.Sch.Core.Design.CoreObject affectedObject)
                : base(RT_Workspace.TErrorKind.ecOffGridObject)
            {
                this.location = location;
                this.affectedObject = affectedObject;
            }

            public override string Description() => "Off grid " +
                                                    Melnotro.Sch.Compilation.AdaptersUtils.ObjectsDescriptorsUtils
                                                        .GetObjectDescriptor(affectedObject) + " at " +
                                                    GetLocationInCorrectForm(location,
                                                        affectedObject.GetSchematicDisplaySystem());

            public override string DocumentPath() => affectedObject.GetSchematicFilePath();

            public override System.Collections.Generic.IEnumerable<Melnotro.Sch.Interfaces.Design.ICoreObject>
                AffectedObjects
            {
                get { yield return affectedObject; }
            }
        }

        /// <summary>
        /// Reports a broken link between a project variant and a schematic part, naming both.
        /// </summary>
        public class VariantIntegrity : PartViolationBase
        {
            private readonly string projectVariantDescription;

            public VariantIntegrity(RT_Workspace.TErrorKind errorKind, Melnotro.Sch.Core.Design.Part part,
                string projectVariantDescription) : base(errorKind, part) =>
                this.projectVariantDescription = projectVariantDescription;

            public override string Description() => "Incorrect link between project variant \"" +
                                                    projectVariantDescription +
                                                    "\" and schematic component " +
                                                    Melnotro.Sch.Compilation.AdaptersUtils.ObjectsDescriptorsUtils
                                                        .GetComponentDescriptor(Part);
        }
    }
}
