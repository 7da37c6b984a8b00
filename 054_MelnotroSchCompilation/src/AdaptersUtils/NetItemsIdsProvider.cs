/*
 * Builds the text id of a net item from a pin or a signal-carrying schematic object. A pin's id is
 * its pin name. For a trace object or harness entry, the bus signals are first fetched in a form
 * that accounts for repeat values. The name part then comes from a harness entry path, a single
 * bus member, a parsed differential pair or the raw text. The multi-channel form wraps that name
 * part in the project's channel designator format when the hierarchy needs it, keeping any
 * differential-pair suffix at the end. The local power objects and the designator format are
 * gathered once at construction and reused on every call.
 */
using System;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project;
using RT_Workspace;
using Project = Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public class NetItemsIdsProvider
    {
        public NetItemsIdsProvider(ProjectData projectData, ProjectHierarchies hierarchies, Project.ProjectOptions projectOptions,
            DifferentialPairNameResolver differentialPairNameResolver, TFlattenMode hierarchyMode)
        {
            this.hierarchies = hierarchies;
            this.hierarchyMode = hierarchyMode;
            this.differentialPairNameResolver = differentialPairNameResolver;
            localPowerObjectsCollector = new LocalPowerObjectsCollector(projectData.Schematics);
            channelDesignatorFormat = projectOptions.GetChannelDesignatorFormatOrDefault();
        }

        public string GetIdWithoutMultiChannelPart(BaseObjectInfo baseObjectInfo)
        {
            // Discards the separate name part and suffix, keeping only their concatenation, or the
            // pin name for a pin.
            return GetIdWithoutMultiChannelPart(baseObjectInfo, out _, out _);
        }

        public string GetIdWithMultiChannelPart(BaseObjectInfo baseObjectInfo)
        {
            // Both parts are needed so the multi-channel name can be built from the name part
            // alone, with the suffix re-appended after it.
            string idWithoutMultiChannelPart = GetIdWithoutMultiChannelPart(baseObjectInfo, out string namePart, out string diffPairSuffix);
            // Pins and other info types have no multi-channel form, so they return the plain id.
            if (baseObjectInfo is ObjectInfo objectInfo)
                return GetIdWithMultiChannelPart(objectInfo, namePart, diffPairSuffix);

            return idWithoutMultiChannelPart;
        }

        private string GetIdWithoutMultiChannelPart(BaseObjectInfo baseObjectInfo, out string namePart, out string diffPairSuffix)
        {
            string idWithoutMultiChannelPart = string.Empty;
            switch (baseObjectInfo)
            {
                case PinInfo pin:
                    idWithoutMultiChannelPart = pin.PinName;
                    namePart = idWithoutMultiChannelPart;
                    diffPairSuffix = string.Empty;
                    break;
                case ObjectInfo objectInfo:
                    idWithoutMultiChannelPart = GetIdWithoutMultiChannelPart(objectInfo, out namePart, out diffPairSuffix);
                    break;
                // Any info type other than a pin or an object yields an empty id and empty parts.
                default:
                    namePart = string.Empty;
                    diffPairSuffix = string.Empty;
                    break;
            }

            return idWithoutMultiChannelPart;
        }

        private string GetIdWithoutMultiChannelPart(ObjectInfo objectInfo, out string namePart, out string diffPairSuffix)
        {
            CoreObject coreObject = objectInfo.Value;
            // Only trace objects and harness entries carry signal text. Any other object, or one
            // whose bus signals resolve to null, falls through to empty results.
            if (coreObject is ITraceObject || coreObject is HarnessEntry)
            {
                Melnotro.Sch.Core.Model.BusSignals? busSignals = GetBusSignalsInAppropriateForm(coreObject, objectInfo.RepeatValue);
                if (busSignals != null)
                {
                    if (objectInfo.HarnessEntriesPath != null)
                    {
                        // The harness part is joined to the raw text with a dot, so raw text "BUS"
                        // and harness part "A" give "BUS.A". An empty harness part leaves just the
                        // raw text.
                        var harnessEntryPartOfName = ConnectionSignalUtils.GetHarnessEntriesPartOfSignalName(objectInfo.HarnessEntriesPath, objectInfo.BusSignalIndex, 0);
                        namePart = harnessEntryPartOfName.Length == 0 ? busSignals.RawText : busSignals.RawText + "." + harnessEntryPartOfName;
                        diffPairSuffix = string.Empty;
                    }
                    else if (objectInfo.BusSignalIndex != null && !ConnectionSignalUtils.IsWideOrBusSignalCreationIndex(objectInfo.BusSignalIndex.Value))
                    {
                        // A specific member index, other than the wide or bus creation index,
                        // selects that single signal's name.
                        namePart = busSignals.GetSignalName(objectInfo.BusSignalIndex.Value);
                        diffPairSuffix = string.Empty;
                    }
                    else if (differentialPairNameResolver.TryParseSignalNameAsDiffPair(busSignals.RawText, out DifferentialPairNameInfo information))
                    {
                        // A differential-pair name is split so the suffix can stay outside the
                        // multi-channel wrapping.
                        namePart = information.Name;
                        diffPairSuffix = information.DiffPairSuffix;
                    }
                    else
                    {
                        namePart = busSignals.RawText;
                        diffPairSuffix = string.Empty;
                    }

                    // The plain id is the name part followed by the suffix. Only the
                    // differential-pair branch makes the suffix non-empty.
                    return namePart + diffPairSuffix;
                }
            }

            namePart = string.Empty;
            diffPairSuffix = string.Empty;
            return string.Empty;
        }

        /// <summary>
        /// Picks the signals of each supported object kind. Net labels and sheet entries under a
        /// repeat get a single non-bus signal built from the repeated name.
        /// </summary>
        private Melnotro.Sch.Core.Model.BusSignals? GetBusSignalsInAppropriateForm(CoreObject coreObject, int? repeatValue)
        {
            switch (coreObject)
            {
                case NetLabel netLabel:
                {
                    if (repeatValue != null)
                    {
                        // The repeat value is appended to the label text, so text "D" with repeat
                        // 3 gives "D3".
                        return Melnotro.Sch.Core.Model.BusSignals.CreateFromNonBusLabel(netLabel.Text + repeatValue.Value);
                    }

                    return netLabel.Signals.Value;
                }
                case CrossSheetConnector ccConn:
                {
                    return ccConn.GetPin().Signals.Value;
                }
                case Port port:
                {
                    return port.Signals.Value;
                }
                case PowerObject power:
                {
                    return power.GetPin().Signals.Value;
                }
                case SheetEntry entry:
                {
                    SheetEntry sheetEntry = entry;
                    // A sheet entry uses its repeat name only when one exists; otherwise its
                    // normal signals are used.
                    if (repeatValue != null && sheetEntry.TryGetRepeatName(
                        out string repeatName))
                    {
                        return Melnotro.Sch.Core.Model.BusSignals.CreateFromNonBusLabel(repeatName);
                    }

                    return sheetEntry.Signals.Value;
                }
                case HarnessEntry harnessEntry:
                {
                    return harnessEntry.Signals.Value;
                }
            }

            // Any other object kind yields null, which makes the caller return empty ids.
            return null;
        }

        private string GetIdWithMultiChannelPart(ObjectInfo objectInfo, string namePart, string diffPairSuffix)
        {
            string GetFullNamePart()
            {
                CoreObject coreObject = objectInfo.Value;
                // Objects without signal text keep the name part unchanged.
                if (!(coreObject is ITraceObject) && !(coreObject is HarnessEntry))
                    return namePart;

                Layer2Id layer2Id = coreObject.GetSchematicId();

                // In eFLAT_AUTO mode, power objects that are not local to their schematic keep the
                // bare name.
                if (hierarchyMode.Equals(TFlattenMode.eFLAT_AUTO) && coreObject is PowerObject powerObject && 
                    !localPowerObjectsCollector.IsLocal(powerObject.GetName(), layer2Id))
                {
                    return namePart;
                }

                HierarchyPath hierarchyPath = objectInfo.HierarchyPath;
                // No channel designator is added when the object and its hierarchy path don't need
                // a multi-channel name.
                if (!ConnectionSignalUtils.NeedsMultiChannelName(coreObject, hierarchyPath, hierarchies))
                    return namePart;

                // Keywords derived from the name part, the schematic and the hierarchy path fill
                // in the project's designator format.
                ChannelDesignatorKeywords keywords = ConnectionSignalUtils.GetChannelDesignatorKeywords(namePart, layer2Id, hierarchyPath, hierarchies);
                return ConnectionSignalUtils.GetMultiChannelName(channelDesignatorFormat, keywords);
            }

            // The differential-pair suffix goes after the whole multi-channel name, not inside it.
            return GetFullNamePart() + diffPairSuffix;
        }

        private readonly ProjectHierarchies hierarchies;
        private readonly TFlattenMode hierarchyMode;
        private readonly LocalPowerObjectsCollector localPowerObjectsCollector;
        private readonly string channelDesignatorFormat;
        private readonly DifferentialPairNameResolver differentialPairNameResolver;
    }
}
