/*
 * Gathers usage figures about a loaded project and sends them to analytics under the "SCH.Project"
 * scope. SendStatistics first makes sure there is at least one schematic. ProcessSchematics then
 * walks each schematic once and fills out-parameters: flags for hidden pins, internal pull-up or
 * pull-down resistors, component classes and multifunctional pin names, a count of text frames
 * with parameters, and per-object-id counts of links in text frames. Only after this gathering are
 * the values handed, inside a delegate, to ContextSwitcher.MainContextSync for the analytics
 * calls. SheetSymbolDesignatorInUse is set from outside the class and reported as it stands.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Base.Utils.FormulaEvaluator;
using Melnotro.Sch.Core.Design;
using RT_Workspace;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Performance
{
    public partial class ProjectContentTracker
    {
        private const string ScopeName = "SCH.Project";
        /// <summary>
        /// Each key is made with nameof, so its text equals the constant's own name; renaming a
        /// constant changes the key sent to analytics.
        /// </summary>
        private const string HiddenPinsExist = nameof(HiddenPinsExist);
        private const string InternalPullUpDownResistorsExist = nameof(InternalPullUpDownResistorsExist);
        private const string ComponentClasses = nameof(ComponentClasses);
        private const string AlternativeNamesForMultifunctionalPins = nameof(AlternativeNamesForMultifunctionalPins);
        private const string SheetSymbolDesignatorSpecialStringExist = nameof(SheetSymbolDesignatorSpecialStringExist);
        private const string ParametersUsedInTextFramesOrNotes = nameof(ParametersUsedInTextFramesOrNotes);
        private const string TotalReferenceInTextFrames = nameof(TotalReferenceInTextFrames);
        private const string ReferenceToDesignatorsInTextFrames = nameof(ReferenceToDesignatorsInTextFrames);
        private const string ReferenceToNetsInTextFrames = nameof(ReferenceToNetsInTextFrames);

        private readonly ProjectData projectData;
        public bool SheetSymbolDesignatorInUse { get; set; }

        public ProjectContentTracker(ProjectData projectData)
        {
            this.projectData = projectData;
        }

        public void SendStatistics()
        {
            // With no project data or no schematics nothing is sent at all, not even false flags
            // or zero counts.
            if (projectData == null)
            {
                return;
            }

            bool noSchematics = !projectData.Schematics.Values.Any();
            if (noSchematics)
            {
                return;
            }

            ProcessSchematics(out bool hasProjectHiddenPins, out bool hasInternalPullUpDownResistors, out bool hasComponentClasses,
                out bool hasCustomNamesForMultifunctionalPins, out int textFramesWithParametersCount, out var referenceInTextFrames);

            ContextSwitcher.MainContextSync(() =>
            {
                AnalyticsUtils.TrackBool(ScopeName, HiddenPinsExist, hasProjectHiddenPins);
                AnalyticsUtils.TrackBool(ScopeName, InternalPullUpDownResistorsExist, hasInternalPullUpDownResistors);
                AnalyticsUtils.TrackBool(ScopeName, ComponentClasses, hasComponentClasses);
                AnalyticsUtils.TrackBool(ScopeName, AlternativeNamesForMultifunctionalPins, hasCustomNamesForMultifunctionalPins);
                AnalyticsUtils.TrackBool(ScopeName, SheetSymbolDesignatorSpecialStringExist, SheetSymbolDesignatorInUse);
                AnalyticsUtils.TrackValue(ScopeName, ParametersUsedInTextFramesOrNotes, textFramesWithParametersCount);

                // Sums the counts for every object id found, not only designators and nets; an
                // empty dictionary gives 0.
                int totalReferenceInTextFrames = referenceInTextFrames.Select(i => i.Value).Sum();
                AnalyticsUtils.TrackValue(ScopeName, TotalReferenceInTextFrames, totalReferenceInTextFrames);

                // TryGetValue leaves the out value at 0 when the id never appeared, so a missing
                // id is reported as zero.
                referenceInTextFrames.TryGetValue(TWorkspaceObjectId.eDesignator, out int referenceToDesignatorsInTextFrames);
                AnalyticsUtils.TrackValue(ScopeName, ReferenceToDesignatorsInTextFrames, referenceToDesignatorsInTextFrames);

                referenceInTextFrames.TryGetValue(TWorkspaceObjectId.eNetName, out int referenceToNetsInTextFrames);
                AnalyticsUtils.TrackValue(ScopeName, ReferenceToNetsInTextFrames, referenceToNetsInTextFrames);
            });
        }

        private void ProcessSchematics(out bool hasProjectHiddenPins, out bool hasInternalPullUpDownResistors,
            out bool hasComponentClasses, out bool hasCustomNamesForMultifunctionalPins, out int textFramesWithParametersCount,
            out Dictionary<TWorkspaceObjectId, int> referenceInTextFrames)
        {
            // Every flag starts false and is only ever set to true by the helpers, so once a
            // schematic proves a feature, later schematics cannot clear it.
            hasProjectHiddenPins = false;
            hasInternalPullUpDownResistors = false;
            hasComponentClasses = false;
            hasCustomNamesForMultifunctionalPins = false;
            referenceInTextFrames = new Dictionary<TWorkspaceObjectId, int>();
            textFramesWithParametersCount = 0;
            foreach (SchematicData schematic in projectData.Schematics.Values)
            {
                // Pins of a schematic are scanned only while at least one of the three pin flags
                // is still false; once all are true, the remaining schematics skip pin iteration.
                if (!hasProjectHiddenPins || !hasInternalPullUpDownResistors || !hasCustomNamesForMultifunctionalPins)
                {
                    ProcessPins(schematic, ref hasProjectHiddenPins, ref hasInternalPullUpDownResistors,
                        ref hasCustomNamesForMultifunctionalPins);
                }

                if (!hasComponentClasses)
                {
                    ProcessParameterSets(schematic, ref hasComponentClasses);
                }

                // Text frames are counted on every schematic, with no early exit, because this is
                // a running total rather than a flag.
                ProcessTextFrames(schematic, ref textFramesWithParametersCount);

                if (schematic.HasAnyTextsWithLinks())
                {
                    foreach (var linksInLabels in schematic.GetLinksInTextFrameCountByObjectId())
                    {
                        // Merges each schematic's per-id link counts into one project total: if
                        // schematic A reports 2 designator links and B reports 3, the eDesignator
                        // entry ends at 5.
                        if (referenceInTextFrames.ContainsKey(linksInLabels.Key))
                        {
                            referenceInTextFrames[linksInLabels.Key] += linksInLabels.Value;
                        }
                        else
                        {
                            referenceInTextFrames[linksInLabels.Key] = linksInLabels.Value;
                        }
                    }
                }
            }
        }

        private void ProcessPins(SchematicData schematicData, ref bool hasProjectHiddenPins, ref bool hasInternalPullUpDownResistors,
            ref bool hasCustomNamesForMultifunctionalPins)
        {
            // Each test runs only while its flag is false, so a pin is not queried again for a
            // flag that is already proven.
            foreach (Pin pin in schematicData.GetCoreObjectsByType<Pin>())
            {
                if (!hasProjectHiddenPins && pin.SchData.GetIsHidden())
                {
                    hasProjectHiddenPins = true;
                }

                if (!hasInternalPullUpDownResistors && pin.SchData.GetSymbolInner().OneOf(TIeeeSymbol.PullupResistor, TIeeeSymbol.PulldownResistor))
                {
                    hasInternalPullUpDownResistors = true;
                }

                if (!hasCustomNamesForMultifunctionalPins)
                {
                    // A pin counts as multifunctional when it has any selected or any defined
                    // function.
                    if (pin.SchData.GetSelectedFunctions().GetFunctionCount() > 0 || pin.SchData.GetDefinedFunctions().GetFunctionCount() > 0)
                    {
                        hasCustomNamesForMultifunctionalPins = true;
                    }
                }

                // Stops the scan as soon as all three flags are true; otherwise every pin of the
                // schematic is visited.
                if (hasProjectHiddenPins && hasInternalPullUpDownResistors && hasCustomNamesForMultifunctionalPins)
                {
                    return;
                }
            }
        }

        private void ProcessParameterSets(SchematicData schematicData, ref bool hasComponentClasses)
        {
            // Returns at the first parameter set with any component class; if none has one, the
            // flag keeps its false value.
            foreach (ParameterSet parameterSet in schematicData.GetObjectsByType<ParameterSet>())
            {
                if (parameterSet.GetComponentClasses().Count > 0)
                {
                    hasComponentClasses = true;
                    return;
                }
            }
        }
    }
}
