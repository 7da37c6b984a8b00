/*
 * Reports a project's option settings to analytics under the "Sch.PrjOption" scope. SendStatistics
 * first reads the hierarchy mode, works out the automatic cross-reference state and builds the
 * list of differential pair suffixes. It then makes all the tracking calls inside the delegate
 * given to ContextSwitcher.MainContextSync. A null options object means nothing is sent.
 */
using System.Collections.Generic;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Project = Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Data.Project.Annotation;
using RT_ProductFeatureInterfaces;

namespace Melnotro.Sch.Core.Performance
{
    public class ProjectOptionsTracker
    {
        private const string ScopeName = "Sch.PrjOption";

        /// <summary>
        /// Keys are made with nameof, so the reported text is the constant's name;
        /// RemovingNetLabels and ChangingSchematicPins carry PinSwapByNetLabel and PinSwapByPin,
        /// whose names differ from the keys.
        /// </summary>
        private const string NetIdentifierScope = nameof(NetIdentifierScope);
        private const string AllowPortsToNameNets = nameof(AllowPortsToNameNets);
        private const string AllowSheetEntriesToNameNets = nameof(AllowSheetEntriesToNameNets);
        private const string AllowSinglePinNets = nameof(AllowSinglePinNets);
        private const string AppendSheetNumbersToLocalNets = nameof(AppendSheetNumbersToLocalNets);
        private const string HigherLevelNamesTakePriority = nameof(HigherLevelNamesTakePriority);
        private const string PowerPortNamesTakePriority = nameof(PowerPortNamesTakePriority);
        private const string RemovingNetLabels = nameof(RemovingNetLabels);
        private const string ChangingSchematicPins = nameof(ChangingSchematicPins);
        private const string AutomaticCrossRef = nameof(AutomaticCrossRef);
        private const string CustomDiffPairSuffixes = "DiffPair.CustomSuffixes";

        /// <summary>
        /// Static, so one resolved instance is shared by all trackers; it is filled on the first
        /// SchematicFeatures call and reused after that.
        /// </summary>
        private static ISchematicFeatures schematicFeatures;

        private readonly Project.ProjectOptions projectOptions;

        public ProjectOptionsTracker(Project.ProjectOptions projectOptions)
        {
            this.projectOptions = projectOptions;
        }

        public void SendStatistics()
        {
            if (projectOptions == null)
            {
                return;
            }

            var hierarchyMode = projectOptions.HierarchyMode;
            int autoCrossRefsValue = GetAutoCrossReferencesValue(out string autoCrossRefsDescription);
            var customSuffixes = CollectCustomDiffPairSuffixes();

            ContextSwitcher.MainContextSync(() =>
            {
                // The hierarchy mode is sent both as its integer value and as its enum name.
                AnalyticsUtils.TrackValueWithDescription(ScopeName, NetIdentifierScope, (int)hierarchyMode, hierarchyMode.ToString());
                AnalyticsUtils.TrackBool(ScopeName, AllowPortsToNameNets, projectOptions.AllowPortsToNameNets);
                AnalyticsUtils.TrackBool(ScopeName, AllowSheetEntriesToNameNets, projectOptions.AllowSheetEntriesToNameNets);
                AnalyticsUtils.TrackBool(ScopeName, AllowSinglePinNets, projectOptions.AllowSinglePinNets);
                AnalyticsUtils.TrackBool(ScopeName, AppendSheetNumbersToLocalNets, projectOptions.AppendSheetNumbersToLocalNets);
                AnalyticsUtils.TrackBool(ScopeName, HigherLevelNamesTakePriority, projectOptions.HigherLevelNamesTakePriority);
                AnalyticsUtils.TrackBool(ScopeName, PowerPortNamesTakePriority, projectOptions.PowerPortNamesTakePriority);
                AnalyticsUtils.TrackBool(ScopeName, RemovingNetLabels, projectOptions.PinSwapByNetLabel);
                AnalyticsUtils.TrackBool(ScopeName, ChangingSchematicPins, projectOptions.PinSwapByPin);
                AnalyticsUtils.TrackValueWithDescription(ScopeName, AutomaticCrossRef, autoCrossRefsValue, autoCrossRefsDescription);
                // Makes one feature call per suffix pair, each under the name
                // "Sch.PrjOption.DiffPair.CustomSuffixes"; with no pairs, no call is made.
                customSuffixes.ForEach(s => AnalyticsUtils.TrackFeature($"{ScopeName}.{CustomDiffPairSuffixes}", s));
            });
        }

        private static ISchematicFeatures SchematicFeatures() =>
            schematicFeatures ?? (schematicFeatures = IoCProvider.Resolve<ISchematicFeatures>());

        /// <summary>
        /// Has three states. It returns 2 and "DISABLED" when the schematic feature for automatic
        /// cross references is off, whatever the project says. Otherwise it returns 1 and "ON" or 0
        /// and "OFF" from the project option. The feature check comes first, so the project value
        /// is never read while the feature is off.
        /// </summary>
        private int GetAutoCrossReferencesValue(out string description)
        {
            int value;
            if (!SchematicFeatures().UseAutomaticCrossReferences())
            {
                value = 2;
                description = "DISABLED";
            }
            else if (projectOptions.AreAutoCrossReferencesEnabled())
            {
                value = 1;
                description = "ON";
            }
            else
            {
                value = 0;
                description = "OFF";
            }

            return value;
        }

        /// <summary>
        /// Turns each suffix pair into its positive and negative parts joined by one space, keeping
        /// the project's order; a pair with positive "_P" and negative "_N" gives "_P _N".
        /// </summary>
        private IReadOnlyList<string> CollectCustomDiffPairSuffixes()
        {
            var list = new List<string>();
            foreach (Project.DifferentialPairSuffix differentialPairSuffix in projectOptions.DiffPairSuffixes)
            {
                list.Add($"{differentialPairSuffix.Positive} {differentialPairSuffix.Negative}");
            }

            return list;
        }
    }
}
