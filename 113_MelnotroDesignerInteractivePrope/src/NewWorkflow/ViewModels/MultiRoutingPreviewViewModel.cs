/*
 * Backs the preview panel for an interactive multi-route operation, exposing via diameter, hole
 * size, bus spacing, width mode and width as bindable properties over the process data objects.
 * Getters read from the first checked object and, for lengths, format through the length converter
 * in that object's measurement system. Length setters parse the text back, throw
 * ValidationException on bad input, and write the value to every object through the shared update
 * strategy. A layer list view model is built from the first object in the constructor and
 * refreshed together with the via-stack flag on each Update.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class MultiRoutingPreviewViewModel : PropertyViewModelBase<PcbMultiRouteInteractiveProcessDataObject>
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public MultiRoutingPreviewViewModel(IReadOnlyList<PcbMultiRouteInteractiveProcessDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // A missing stack makes the lifted comparison null > 0, which is false, so the flag is
            // false both with no stack and with zero via entries.
            IsViaStackAvailable = FirstObjectUnchecked.GetCurrentStack()?.GetState_ViaDataCount() > 0;
            UseGapFromRuleCommand = new SimpleCommand(UseGapFromRule);
            // The layer list is built and filled here so it is populated before the first binding;
            // Update repeats UpdateLayersData.
            RoutingLayersData = new RoutingLayersDataViewModel(FirstObjectUnchecked);
            RoutingLayersData.UpdateLayersData();
        }

        public override string PropAutomationId => "MultiRoutingPreview";

        public override void ReleaseDataObjects()
        {
            // The layer list was built from the first object and is released before the base
            // releases the data objects.
            RoutingLayersData.ReleaseDataObject();
            base.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public RoutingLayersDataViewModel RoutingLayersData { get; }

        public override void Update()
        {
            IsViaStackAvailable = FirstObjectUnchecked.GetCurrentStack()?.GetState_ViaDataCount() > 0;
            RoutingLayersData.UpdateLayersData();
            // IsViaStackAvailable has a private setter that raises no change of its own, so this
            // empty-name notification is what makes bindings see its recomputed value.
            OnPropertyChanged(string.Empty);   // Force refresh all
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.ViaDiameter;
            yield return Resources.ViaHoleSize;
            yield return Resources.Width;

            yield return Resources.Shortcut_ViaDiameter;
            yield return Resources.Shortcut_Width;
            yield return Resources.Via;

            yield return ViaDiameterString;
            yield return HoleSizeString;
            // Each layer adds its number and name, so searching for a layer matches this panel;
            // the null checks skip layers when the list has no data.
            if (RoutingLayersData?.LayersData is not null)
            {
                foreach (var layerData in RoutingLayersData.LayersData)
                {
                    yield return layerData.LayerNumber.ToString();
                    yield return layerData.LayerName;
                }
            }
        }

        public bool UseViaTemplates => GetFromFirstObjectChecked(static r => r.UseViaTemplates);

        public string ViaDiameterString
        {
            get => GetFromFirstObjectChecked(r => (string)lengthFormatter.Convert(r.ViaDiameter, r.MeasurementSystem)!);
            set
            {
                // Parses using the first object's measurement system and passes its current
                // diameter to the converter; on failure nothing is written, so a rejected string
                // leaves all objects at their old diameter and the message travels in the thrown
                // ValidationException.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.ViaDiameter, out var valueInt, out var errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.ViaDiameter = valueInt, PropertyId, nameof(PcbMultiRouteInteractiveProcessDataObject.ViaDiameter));
                OnPropertyChanged(nameof(ViaDiameterString));
            }
        }

        public string HoleSizeString
        {
            get => GetFromFirstObjectChecked(r => (string)lengthFormatter.Convert(r.HoleSize, r.MeasurementSystem)!);
            set
            {
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.HoleSize, out var valueInt, out var errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }
                // Same parse-then-write pattern as the via diameter: the first object's
                // measurement system is used, and the parsed value goes to every selected object.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.HoleSize = valueInt, PropertyId, nameof(PcbMultiRouteInteractiveProcessDataObject.HoleSize));
                OnPropertyChanged(nameof(HoleSizeString));
            }
        }

        public string BusSpacingString
        {
            get => GetFromFirstObjectChecked(r => (string)lengthFormatter.Convert(r.BusSpacing, r.MeasurementSystem)!);
            set
            {
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.BusSpacing, out var valueInt, out var errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }
                // BusSpacing is also changed by UseGapFromRule, which raises this property's
                // change itself.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.BusSpacing = valueInt, PropertyId, nameof(PcbMultiRouteInteractiveProcessDataObject.BusSpacing));
                OnPropertyChanged(nameof(BusSpacingString));
            }
        }

        public bool IsViaStackAvailable { get; private set; }

        /// <summary>
        /// Minimum, maximum and preferred width are read-only here and come from the first object
        /// only.
        /// </summary>
        public int MinWidth => GetFromFirstObjectChecked(static r => r.MinWidth);

        public int MaxWidth => GetFromFirstObjectChecked(static r => r.MaxWidth);

        public int PreferredWidth => GetFromFirstObjectChecked(static r => r.PreferredWidth);

        public RT_PCB.TRoutingWidthMode RoutingWidthMode
        {
            get => GetFromFirstObjectChecked(static r => r.RoutingWidthMode);
            set
            {
                // Unlike the length setters, no parsing or validation happens here; the enum value
                // is written as given to every object.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.RoutingWidthMode = value, PropertyId, nameof(PcbMultiRouteInteractiveProcessDataObject.RoutingWidthMode));
                OnPropertyChanged(nameof(RoutingWidthMode));
            }
        }

        public int Width
        {
            get => GetFromFirstObjectChecked(static r => r.Width);
            set
            {
                // The integer is written unchecked to every object, and only this property's
                // change is raised, so MinWidth, MaxWidth and PreferredWidth are not re-read until
                // Update.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.Width = value, PropertyId, nameof(PcbMultiRouteInteractiveProcessDataObject.Width));
                OnPropertyChanged(nameof(Width));
            }
        }

        /// <summary>
        /// Formats the rule's minimum clearance in the first object's units into the resource
        /// template, giving the caption for the use-gap-from-rule action.
        /// </summary>
        public string FromRuleCaption => string.Format(Resources.FromRuleTemplate, GetFromFirstObjectChecked(r => (string)lengthFormatter.Convert(r.MinClearance, r.MeasurementSystem)));

        public ICommand UseGapFromRuleCommand { get; }

        private void UseGapFromRule()
        {
            // The disposable scope records an analytics measurement for the command, tied to the
            // update strategy's current scope, and ends when the method returns.
            using var _ = new MeasureAnalyticsScope(propertiesSharedData.AnalyticsService, propertiesSharedData.UpdateStrategy.CurrentScope, nameof(UseGapFromRuleCommand));
            // Only the first object is asked to apply the rule gap, and not through the update
            // strategy; raising BusSpacingString afterwards lets the bound text pick up the new
            // spacing.
            FirstObjectUnchecked.UseGapFromRule();
            OnPropertyChanged(nameof(BusSpacingString));
        }

        public bool PickupWidthFromExistingRoutes
        {
            get => GetFromFirstObjectChecked(static r => r.PickupWidthFromExistingRoutes);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.PickupWidthFromExistingRoutes = value, PropertyId, nameof(PcbMultiRouteInteractiveProcessDataObject.PickupWidthFromExistingRoutes));
                OnPropertyChanged(nameof(PickupWidthFromExistingRoutes));
            }
        }
    }
}
