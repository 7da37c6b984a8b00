/*
 * Ranks candidate signal names, builds full signal names from their channel, sheet-number,
 * diff-pair and bus parts, checks that labels suit their connection type, and lists the objects
 * and hierarchy paths to visit. Each instance reads options, hierarchies, schematics, annotations
 * and collectors through one shared SignalsCreator, and keeps a differential-pair resolver built
 * from the suffix list given to the constructor. ShouldBeNewSignalName compares priorities and
 * name text first. Only on an exact tie does it call IsBetterOptionAsFullName, which in turn
 * builds full names through GetSignalFullName. The static helpers build Layer2Id predicates and
 * classify connection and bus data without any instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;
using Rt_Schematic;
using Rt_Util;
using RT_Workspace;

namespace Melnotro.Sch.SignalCreator.Signals
{
    public class SignalsCreatorUtils
    {
        /// <summary>
        /// Every instance method reads its options, hierarchies, schematics and visited objects
        /// through this creator, so results follow its current state.
        /// </summary>
        private readonly SignalsCreator signalsCreator;
        /// <summary>
        /// Built once in the constructor and used only to split a diff-pair suffix off a name.
        /// </summary>
        private readonly DifferentialPairNameResolver differentialPairNameResolver;

        public SignalsCreatorUtils(SignalsCreator signalsCreator, IReadOnlyList<DifferentialPairSuffix> diffPairSuffixes)
        {
            this.signalsCreator = signalsCreator;
            differentialPairNameResolver = new DifferentialPairNameResolver(diffPairSuffixes);
        }

        public static Func<Layer2Id, bool> GetPredicateEqual(Layer2Id schematicId)
        {
            return idToCheck => idToCheck == schematicId;
        }

        public static Func<Layer2Id, bool> GetPredicateDiff(Layer2Id schematicId)
        {
            return idToCheck => idToCheck != schematicId;
        }

        /// <summary>
        /// The delegate is bound to this list instance, so items added to the list later also
        /// match.
        /// </summary>
        public static Func<Layer2Id, bool> GetPredicateAnyOf(IList<Layer2Id> schematicsIds)
        {
            return schematicsIds.Contains;
        }

        public static Func<Layer2Id, bool> GetPredicateTrue()
        {
            return idToCheck => true;
        }

        public static Func<Layer2Id, bool> GetPredicateFalse()
        {
            return idToCheck => false;
        }

        /// <summary>
        /// The empty value combined with the lowest object priority means ShouldBeNewSignalName
        /// replaces this default with any candidate whose value is not blank.
        /// </summary>
        public static SignalNameInfo GetDefaultSignalNameInfo(NamingFunctionsProvider namingFunctionsProvider, CoreObject initSourceObject, HierarchyPath initHierarchyPath)
        {
            SignalName signalName = new SignalName(string.Empty, initSourceObject, Layer2Id.Empty, false);
            SignalNamerPriorities signalNamerPriorities = new SignalNamerPriorities(namingFunctionsProvider.LowestPossibleObjectPriority, initHierarchyPath);
            return new SignalNameInfo(signalName, signalNamerPriorities);
        }

        /// <summary>
        /// A negative index counts as special, and IsConnectedObjectNameCorrect accepts it even
        /// when it lies outside the bus range.
        /// </summary>
        public static bool IsSpecialBusIndex(int signalIdx)
        {
            return signalIdx < 0;
        }

        /// <summary>
        /// A harness path outranks an index: (null, null) gives eNet, (3, null) gives eBus, and any
        /// non-null path gives eSignalHarness whatever the index is.
        /// </summary>
        public static ConnectionType GetConnectionType(int? busSignalIndex, HarnessEntriesPath harnessEntriesPath)
        {
            if (!busSignalIndex.HasValue && harnessEntriesPath == null)
            {
                return ConnectionType.eNet;
            }

            return harnessEntriesPath != null ? ConnectionType.eSignalHarness : ConnectionType.eBus;
        }

        public static TBusKind GetBusSignalKind(SignalName signalName)
        {
            return BusSignals.Create(signalName.Value).BusKind;
        }

        /// <summary>
        /// Returns the text of the full name up to the end of the name's prefix part. With no
        /// prefix part it returns an empty string. If the name cannot be found in the full name it
        /// returns the raw prefix part. If the name occurs once, for example at index 4 with a
        /// 4-character prefix part, it returns the first 8 characters.
        /// </summary>
        public static string GetBusSignalPrefix(SignalsCreatorUtils utils, SignalNameInfo signalNameInfo, string signalFullName)
        {
            SignalName signalName = signalNameInfo.SignalName;
            if (!signalName.HasSignalNamePrefixPart())
            {
                return string.Empty;
            }

            string signalNamePrefixPart = signalName.GetSignalNamePrefixPart();
            int nameStartIdx = signalFullName.IndexOf(signalName.Value, StringComparison.OrdinalIgnoreCase);
            if (nameStartIdx == -1)
            {
                return signalNamePrefixPart;
            }

            if (nameStartIdx == signalFullName.LastIndexOf(signalName.Value, StringComparison.OrdinalIgnoreCase))
            {
                return signalFullName.Substring(0, nameStartIdx + signalNamePrefixPart.Length);
            }

            // The name occurs more than once, so its position is ambiguous. A full name is built
            // for the prefix plus a fresh GUID string used as a marker, and the text before that
            // marker is returned.
            string somePseudoRandomString = Guid.NewGuid().ToString();
            string tempSignalFullName = utils.GetSignalFullNameAsString(new SignalName(signalNamePrefixPart + somePseudoRandomString, signalName.SourceObject, signalName.SourceConnectionLinkId, false), signalNameInfo.SignalNamerPriorities);
            int somePseudoRandomStringIdx = tempSignalFullName.IndexOf(somePseudoRandomString, StringComparison.OrdinalIgnoreCase);
            return tempSignalFullName.Substring(0, somePseudoRandomStringIdx);
        }

        /// <summary>
        /// A negative comparisonResult means the candidate wins and a positive one means the
        /// current name stays. The checks run in this order: a blank candidate loses; a blank
        /// current name or a higher object priority wins; a lower object priority loses; then the
        /// name text is compared, optionally after hierarchy priority.
        /// </summary>
        public bool ShouldBeNewSignalName(SignalName tempSignalName, SignalName currSignalName, SignalNamerPriorities tempSignalNamerPriorities, SignalNamerPriorities currSignalNamerPriorities, out int comparisonResult)
        {
            if (string.IsNullOrWhiteSpace(tempSignalName.Value))
            {
                comparisonResult = 1;
                return false;
            }

            if (string.IsNullOrWhiteSpace(currSignalName.Value) || tempSignalNamerPriorities.ObjectPriority > currSignalNamerPriorities.ObjectPriority)
            {
                comparisonResult = -1;
                return true;
            }

            if (tempSignalNamerPriorities.ObjectPriority != currSignalNamerPriorities.ObjectPriority)
            {
                comparisonResult = 1;
                return false;
            }

            // Ties from the alphanumeric compare are broken by the negated ordinal compare, so the
            // ordinally larger candidate gets a negative result and wins. The result is 0 only
            // when the two strings are identical.
            comparisonResult = AlphaNumericComparatorFast.Instance.Compare(tempSignalName.Value, currSignalName.Value);
            if (comparisonResult == 0)
            {
                comparisonResult = -string.CompareOrdinal(tempSignalName.Value, currSignalName.Value);
            }

            // Without this option hierarchy priority is ignored. Only an exact tie goes on to
            // IsBetterOptionAsFullName, which overwrites comparisonResult.
            if (!signalsCreator.ProjectOptions.HigherLevelNamesTakePriority)
            {
                return comparisonResult < 0 ||
                       comparisonResult == 0 && IsBetterOptionAsFullName(tempSignalName, currSignalName, tempSignalNamerPriorities, currSignalNamerPriorities, out comparisonResult);
            }

            // With the option set, hierarchy priority outranks the name comparison already
            // computed, which is used only when both priorities are equal.
            if (tempSignalNamerPriorities.HierarchyPriority > currSignalNamerPriorities.HierarchyPriority)
            {
                comparisonResult = -1;
                return true;
            }

            if (tempSignalNamerPriorities.HierarchyPriority != currSignalNamerPriorities.HierarchyPriority)
            {
                comparisonResult = 1;
                return false;
            }

            return comparisonResult < 0 ||
                   comparisonResult == 0 && IsBetterOptionAsFullName(tempSignalName, currSignalName, tempSignalNamerPriorities, currSignalNamerPriorities, out comparisonResult);
        }

        /// <summary>
        /// Breaks a tie between identical names. It keeps the current name when both come from the
        /// same schematic and path, or when the current schematic is not in a multi-path. The
        /// candidate wins if only the current schematic is multi-path. When both are multi-path,
        /// the naming style decides whether full names or channel depths are compared.
        /// </summary>
        private bool IsBetterOptionAsFullName(SignalName tempSignalName, SignalName currSignalName, SignalNamerPriorities tempSignalNamerPriorities, SignalNamerPriorities currSignalNamerPriorities, out int comparisonResult)
        {
            SchematicData tempSignalSchematic = signalsCreator.GetSchematic(tempSignalName.SourceObject.GetSchematicId());
            SchematicData currSignalSchematic = signalsCreator.GetSchematic(currSignalName.SourceObject.GetSchematicId());
            if (tempSignalSchematic == currSignalSchematic && tempSignalNamerPriorities.HierarchyPath.Equals(currSignalNamerPriorities.HierarchyPath))
            {
                comparisonResult = 1;
                return false;
            }

            ProjectHierarchies hierarchies = signalsCreator.Hierarchies;
            // Computed before the current schematic's check, but read only when the current
            // schematic turns out to be multi-path.
            bool tempSignalInMultiPath = hierarchies.IsSchematicInMultiPath(tempSignalSchematic.Id);
            if (!hierarchies.IsSchematicInMultiPath(currSignalSchematic.Id))
            {
                comparisonResult = 1;
                return false;
            }

            if (!tempSignalInMultiPath)
            {
                comparisonResult = -1;
                return true;
            }

            ProjectOptions options = signalsCreator.ProjectOptions;
            // For both designator and component-name styles, the full names alone decide, and
            // channel depth is not counted.
            if (options.ChannelRoomNamingStyle == TChannelRoomNamingStyle.PhysicalDesignator_LogicalComponentName ||
                options.ChannelRoomNamingStyle == TChannelRoomNamingStyle.LogicalComponentName_PhysicalDesignator)
            {
                comparisonResult = AlphaNumericComparatorFast.Instance.Compare(GetSignalFullNameAsString(tempSignalName, tempSignalNamerPriorities),
                                                                               GetSignalFullNameAsString(currSignalName, currSignalNamerPriorities));
                return comparisonResult < 0;
            }

            ProjectStructure structure = signalsCreator.Structure;
            // The channel depth is the path length minus the index where the multi-channel part
            // starts. For example, length 5 and start 3 give 2 levels, and the candidate with
            // fewer levels wins.
            int tempTotalChannelsNumber = tempSignalNamerPriorities.HierarchyPath.Length - ConnectionSignalUtils.DefineBeginningOfMultiChannelIndex(tempSignalNamerPriorities.HierarchyPath.GetIdsPath(), hierarchies, structure);
            int currTotalChannelsNumber = currSignalNamerPriorities.HierarchyPath.Length - ConnectionSignalUtils.DefineBeginningOfMultiChannelIndex(currSignalNamerPriorities.HierarchyPath.GetIdsPath(), hierarchies, structure);
            if (tempTotalChannelsNumber < currTotalChannelsNumber)
            {
                comparisonResult = -1;
                return true;
            }

            if (tempTotalChannelsNumber == currTotalChannelsNumber)
            {
                comparisonResult = AlphaNumericComparatorFast.Instance.Compare(GetSignalFullNameAsString(tempSignalName, tempSignalNamerPriorities),
                                                                               GetSignalFullNameAsString(currSignalName, currSignalNamerPriorities));
                return comparisonResult < 0;
            }

            // The candidate is nested in more channel levels, so the current name stays.
            comparisonResult = 1;
            return false;
        }

        public string GetSignalFullNameAsString(SignalName signalName, SignalNamerPriorities signalNamerPriorities)
        {
            return GetSignalFullName(signalName, signalNamerPriorities).FullName;
        }

        public SignalFullNameInfo GetSignalFullName(SignalNameInfo signalNameInfo)
        {
            return GetSignalFullName(signalNameInfo.SignalName, signalNameInfo.SignalNamerPriorities);
        }

        public SignalFullNameInfo GetSignalFullName(SignalName signalName, SignalNamerPriorities signalNamerPriorities)
        {
            string name = signalName.Value;
            CoreObject sourceObject = signalName.SourceObject;
            string channelDesignatorFormat = signalsCreator.ProjectOptions.GetChannelDesignatorFormatOrDefault();

            if (signalName.IsAutogenerated)
            {
                return new SignalFullNameInfo(name, sourceObject, channelDesignatorFormat, true);
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                return GetSignalFullNameWhenNameIsEmpty(sourceObject, channelDesignatorFormat, signalNamerPriorities);
            }

            if (sourceObject is Pin pin && !pin.IsHidden())
            {
                return GetSignalFullNameWhenNameComesFromPin(pin, channelDesignatorFormat, signalNamerPriorities);
            }

            // The bus suffix is split off first, so diff-pair parsing sees only the remaining bus
            // prefix text.
            string busSignalSuffix = ObtainBusSignalSuffixFromName(ref name, signalName);
            string diffPairSuffix = ObtainDiffPairSuffixFromName(ref name);

            // In flattened compile, power objects and hidden pins whose name is not local get only
            // the bare name plus suffixes. Local ones fall through to the channel and sheet
            // handling below.
            if (sourceObject.OwnerObject is PowerObject || sourceObject is HiddenPin)
            {
                if (signalsCreator.HierarchyModeForCompile == TFlattenMode.FLATTEN_HIERARCHY &&
                    !signalsCreator.LocalPowerObjectsCollector.IsLocal(signalName.Value, sourceObject.GetSchematicId()))
                {
                    // Hierarchical global power objects do not get extra details in their name
                    return new SignalFullNameInfo(name, sourceObject, channelDesignatorFormat, diffPairSuffix, busSignalSuffix, false);
                }
            }

            HierarchyPath hierarchyPath = signalNamerPriorities.HierarchyPath;
            if (!ConnectionSignalUtils.NeedsMultiChannelName(sourceObject, hierarchyPath, signalsCreator.Hierarchies))
            {
                if (!ShouldSheetNumberBeUsed(sourceObject, hierarchyPath, out string sheetNumberToUse))
                {
                    return new SignalFullNameInfo(name, sourceObject, channelDesignatorFormat, diffPairSuffix, busSignalSuffix, false);
                }

                // The sheet number is joined with an underscore, so "3" becomes "_3".
                sheetNumberToUse = $"_{sheetNumberToUse}";
                return new SignalFullNameInfo(name, sourceObject, null, channelDesignatorFormat, sheetNumberToUse, diffPairSuffix, busSignalSuffix, string.Empty, false);
            }

            // With no bus suffix, the keyword lookup uses the name without its diff-pair suffix.
            // With a bus suffix, it uses the name with both suffixes put back.
            ChannelDesignatorKeywords channelDesignatorKeywords = ConnectionSignalUtils.GetChannelDesignatorKeywords(busSignalSuffix.Length == 0 ? name : name + diffPairSuffix + busSignalSuffix,
                                                                                                                      sourceObject.GetSchematicId(), hierarchyPath, signalsCreator.Hierarchies);

            return new SignalFullNameInfo(name, sourceObject, channelDesignatorKeywords, channelDesignatorFormat, string.Empty, diffPairSuffix, busSignalSuffix, string.Empty, false);
        }

        /// <summary>
        /// When no multi-channel name is needed, the result is an empty full name. Otherwise
        /// keywords are looked up for an empty name, so only the channel parts can contribute text.
        /// </summary>
        private SignalFullNameInfo GetSignalFullNameWhenNameIsEmpty(CoreObject sourceObject, string channelDesignatorFormat, SignalNamerPriorities signalNamerPriorities)
        {
            HierarchyPath hierarchyPath = signalNamerPriorities.HierarchyPath;

            if (!ConnectionSignalUtils.NeedsMultiChannelName(sourceObject, hierarchyPath, signalsCreator.Hierarchies))
            {
                return new SignalFullNameInfo(string.Empty, sourceObject, channelDesignatorFormat, false);
            }

            ChannelDesignatorKeywords channelDesignatorKeywords = ConnectionSignalUtils.GetChannelDesignatorKeywords(string.Empty, sourceObject.GetSchematicId(), hierarchyPath, signalsCreator.Hierarchies);
            return new SignalFullNameInfo(string.Empty, sourceObject, channelDesignatorKeywords, channelDesignatorFormat, string.Empty, string.Empty, string.Empty, string.Empty, false, false);
        }

        /// <summary>
        /// The signal name is the owner's raw physical designator. The two out flags it reports
        /// feed the multi-channel decision, and the pin designator is passed as its own part of the
        /// full name.
        /// </summary>
        private SignalFullNameInfo GetSignalFullNameWhenNameComesFromPin(Pin pin, string channelDesignatorFormat, SignalNamerPriorities signalNamerPriorities)
        {
            HierarchyPath hierarchyPath = signalNamerPriorities.HierarchyPath;
            ProjectData project = signalsCreator.Project;
            ProjectHierarchies hierarchies = signalsCreator.Hierarchies;
            ProjectOptions options = signalsCreator.ProjectOptions;
            Annotations annotations = signalsCreator.Annotations;
            IOriginalProjectProvider origProjectProvider = signalsCreator.OrigProjectProvider;

            string signalName = ConnectionSignalUtils.GetRawPhysicalDesignator(pin.OwnerObject, hierarchyPath, options, project, hierarchies, annotations, origProjectProvider, out bool physicalDesignatorsDiffer, out bool logicalPathsDiffer);
            if (!ConnectionSignalUtils.NeedsMultiChannelName(pin, hierarchyPath, signalsCreator.Hierarchies, physicalDesignatorsDiffer, logicalPathsDiffer))
            {
                return new SignalFullNameInfo(signalName, pin, null, channelDesignatorFormat, string.Empty, string.Empty, string.Empty, pin.Designator, true);
            }

            ChannelDesignatorKeywords channelDesignatorKeywords = ConnectionSignalUtils.GetChannelDesignatorKeywords(signalName, pin.GetSchematicId(), hierarchyPath, signalsCreator.Hierarchies);
            return new SignalFullNameInfo(signalName, pin, channelDesignatorKeywords, channelDesignatorFormat, string.Empty, string.Empty, string.Empty, pin.Designator, true);
        }

        /// <summary>
        /// The prefix match ignores case, but the kept part is cut from the name itself, so its
        /// casing survives. For example, "ABC123" with prefix "abc" becomes name "ABC" and suffix
        /// "123". Non-bus signals and names without a match are left unchanged, with an empty
        /// suffix.
        /// </summary>
        private string ObtainBusSignalSuffixFromName(ref string name, SignalName signalName)
        {
            string busSignalSuffix = string.Empty;
            if (signalName.Signals is BusSignals busSignals && name.StartsWith(busSignals.BusPrefix, StringComparison.OrdinalIgnoreCase))
            {
                int busPrefixLength = busSignals.BusPrefix.Length;
                busSignalSuffix = name.Substring(busPrefixLength);
                name = name.Substring(0, busPrefixLength);
            }

            return busSignalSuffix;
        }

        /// <summary>
        /// On a successful parse the name is replaced by its base part. Otherwise it is left as is
        /// and no suffix is returned.
        /// </summary>
        private string ObtainDiffPairSuffixFromName(ref string name)
        {
            if (differentialPairNameResolver.TryParseSignalNameAsDiffPair(name, out DifferentialPairNameInfo diffPairInputInfo))
            {
                name = diffPairInputInfo.Name;
                return diffPairInputInfo.DiffPairSuffix;
            }

            return string.Empty;
        }

        /// <summary>
        /// A sheet number is used only when the option is on, the number is not empty, and no
        /// visited object on the same schematic is a harness net label, an IO-mode power object or
        /// a harness port. In every other case the out value is empty.
        /// </summary>
        private bool ShouldSheetNumberBeUsed(CoreObject sourceObject, HierarchyPath hierarchyPath, out string sheetNumberToUse)
        {
            if (signalsCreator.ProjectOptions.AppendSheetNumbersToLocalNets)
            {
                SchematicData sourceSchematic = signalsCreator.GetSchematic(sourceObject.GetSchematicId());
                sheetNumberToUse = DocumentPropertiesUtils.GetCorrectSheetNumber(sourceSchematic, hierarchyPath, signalsCreator.Annotations);
                if (sheetNumberToUse.Length != 0)
                {
                    bool shouldSheetNumberBeAppended = true;
                    // Every visited object is scanned and filtered by schematic id, and the scan
                    // stops at the first blocking type.
                    foreach (ObjectInfo objInfo in signalsCreator.GetVisitedObjectsManager().GetVisitedObjects().Where(obj => obj.Value.GetSchematicId() == sourceSchematic.Id))
                    {
                        if (objInfo.Type == TObjectId.TYPE_HARNESS_NET_LABEL || objInfo.Type == TObjectId.TYPE_INPUT_OUTPUT_MODE_POWER_OBJECT || objInfo.Type == TObjectId.TYPE_HARNESS_PORT)
                        {
                            shouldSheetNumberBeAppended = false;
                            break;
                        }
                    }

                    if (shouldSheetNumberBeAppended)
                    {
                        return true;
                    }
                }
            }

            sheetNumberToUse = string.Empty;
            return false;
        }

        /// <summary>
        /// A bus link needs a bus label and an index that is either in range or special. A non-bus
        /// link needs a label that is not a bus label. On a mismatch the method returns false and
        /// refuses the object when no provider is given or when every supplied connection matches
        /// the link's side. All over an empty list is true, so an empty list also refuses the
        /// object. dataProvider is used only when the ids provider is given.
        /// </summary>
        public bool IsConnectedObjectNameCorrect(BusSignals signals, Layer2Id objectId, ConnectionLink connectionLink, int? busSignalIndex, Func<IEnumerable<Layer2Id>> connectionsIdsProvider = null, IMaskingDataProvider dataProvider = null)
        {
            if (connectionLink.Is(ConnectionType.eBus))
            {
                if (!signals.IsBusSignalsLabel())
                {
                    if (connectionsIdsProvider == null || connectionsIdsProvider().Select(connId => dataProvider.GetObject<Connection>(connId)).All(conn => conn.GetConnectionType() == ConnectionType.eBus))
                    {
                        signalsCreator.RefuseObject(objectId);
                    }

                    return false;
                }

                // A missing index fails here even for a bus label.
                return busSignalIndex.HasValue && (signals.IsIndexInRange(busSignalIndex.Value) || IsSpecialBusIndex(busSignalIndex.Value));
            }

            if (signals.IsBusSignalsLabel())
            {
                if (connectionsIdsProvider == null || connectionsIdsProvider().Select(connId => dataProvider.GetObject<Connection>(connId)).All(conn => conn.GetConnectionType() != ConnectionType.eBus))
                {
                    signalsCreator.RefuseObject(objectId);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs lazily, yielding nothing until the result is enumerated. It skips local IO-mode
        /// power objects from other schematics in flattened compile, and skips ids whose schematic
        /// or object cannot be found. A local creator, or a part outside physical in a hierarchical
        /// scope, yields only the current path. Otherwise the object is yielded once per path, and
        /// the current path is dropped when ignoreCurrHierarchy is set.
        /// </summary>
        public IEnumerable<(CoreObject, SchematicData, HierarchyPath)> GetObjectsToProcess(string objectsName, TObjectId objectsType, IEnumerable<(Layer2Id , Layer2Id )> originalList,
            SchematicData currSchematic, HierarchyPath currHierarchyPath, bool ignoreCurrHierarchy = false, bool isOneOfHierarchicalScopes = false)
        {
            foreach (var (objId, schId) in originalList)
            {
                if (schId != currSchematic.Id &&
                    objectsType == TObjectId.TYPE_INPUT_OUTPUT_MODE_POWER_OBJECT &&
                    signalsCreator.HierarchyModeForCompile == TFlattenMode.FLATTEN_HIERARCHY &&
                    signalsCreator.LocalPowerObjectsCollector.IsLocal(objectsName, schId))
                    continue;

                SchematicData objSchematic = currSchematic.GetProject().GetSchematic(schId);
                CoreObject obj = objSchematic?.GetCoreObject(objId);
                if (obj == null) continue;

                if (signalsCreator.IsLocal() || (isOneOfHierarchicalScopes && objectsType == TObjectId.TYPE_PART_OUTSIDE_PHYSICAL))
                {
                    yield return (obj, objSchematic, currHierarchyPath);
                    continue;
                }

                foreach (HierarchyPath hierarchyPathToUse in GetHierarchyPathsToUse(objectsName, objectsType, currSchematic, objSchematic, currHierarchyPath))
                {
                    if (!hierarchyPathToUse.Equals(currHierarchyPath) || !ignoreCurrHierarchy)
                    {
                        yield return (obj, objSchematic, hierarchyPathToUse);
                    }
                }
            }
        }

        /// <summary>
        /// Returns every hierarchy path of the object's schematic when it differs from the current
        /// one. In flattened compile it also does so for a non-local IO-mode power object, or for a
        /// power object that is named on the current schematic and is not local. Otherwise only the
        /// current path is returned. &amp;&amp; binds tighter than || in the power-object checks.
        /// </summary>
        private IEnumerable<HierarchyPath> GetHierarchyPathsToUse(string objectsName, TObjectId objectsType, SchematicData currSchematic, SchematicData schematicToCheck, HierarchyPath currHierarchyPath)
        {
            if (currSchematic.Id != schematicToCheck.Id || (signalsCreator.HierarchyModeForCompile == TFlattenMode.FLATTEN_HIERARCHY
                      && (objectsType == TObjectId.TYPE_INPUT_OUTPUT_MODE_POWER_OBJECT && !signalsCreator.LocalPowerObjectsCollector.IsLocal(objectsName, currSchematic.Id)
                          || objectsType == TObjectId.TYPE_POWER_OBJECT && currSchematic.HasAnyPowerObjectWithGivenName(objectsName)
                          && !signalsCreator.LocalPowerObjectsCollector.IsLocal(objectsName, currSchematic.Id))))
            {
                return signalsCreator.Hierarchies.GetAllHierarchy(schematicToCheck.Id);
            }

            return new List<HierarchyPath> { currHierarchyPath };
        }
    }
}
