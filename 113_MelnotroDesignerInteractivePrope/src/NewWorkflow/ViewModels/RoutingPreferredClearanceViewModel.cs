/*
 * Exposes the preferred clearance settings of routing data objects: an apply flag, an adjust-vias
 * flag and the added clearance ratio as editable text. The apply flag drives the rest, because
 * both enabled flags are read straight from it, so its setter announces every dependent property.
 * The ratio text is formatted and parsed with the ratio converter, and calculated input is
 * resolved against the current ratio. All writes go through the shared update strategy to every
 * object in DataObjectsUnchecked.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingPreferredClearanceViewModel : PropertyViewModelBase<BasePcbRoutingInteractiveProcessDataObject>
    {
        /// <summary>
        /// One converter both formats the ratio for display and parses edited text back into a
        /// number.
        /// </summary>
        private readonly RationValueConverter ratioConverter;
        private readonly IUpdateStrategy updateStrategy;

        public RoutingPreferredClearanceViewModel(IReadOnlyList<BasePcbRoutingInteractiveProcessDataObject> dataObjects, RationValueConverter ratioConverter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.ratioConverter = ratioConverter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId => "RoutingPreferredClearance";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override bool IsVisibleOverride()
        {
            // Data objects here are typed as the base routing class, so IsQuickRouting is read
            // directly without any type test.
            return !GetFromFirstObjectChecked(r => r.IsQuickRouting);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Routing_ApplyTraceCentering;
            yield return Resources.Routing_AdjustVias;
            yield return Resources.Routing_AddedClearanceRatio;
            // The current ratio text is included so that a search for the displayed value also
            // matches this property.
            yield return PreferredClearanceRatioString;
        }

        public bool PreferredClearanceApply
        {
            get => GetFromFirstObjectChecked(r => r.PreferredClearanceApply);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.PreferredClearanceApply = value, PropertyId, nameof(PreferredClearanceApply));
                // The setter announces more than its own name: the adjust-vias value, the ratio
                // text and both enabled flags. The enabled flags return PreferredClearanceApply,
                // so bindings on them must re-evaluate when it changes.
                OnPropertyChanged(nameof(PreferredClearanceApply));
                OnPropertyChanged(nameof(PreferredClearanceAdjustVias));
                OnPropertyChanged(nameof(PreferredClearanceRatioString));
                OnPropertyChanged(nameof(IsPreferredClearanceAdjustViasEnabled));
                OnPropertyChanged(nameof(IsPreferredClearanceRatioEnabled));
            }
        }

        public bool PreferredClearanceAdjustVias
        {
            get => GetFromFirstObjectChecked(r => r.PreferredClearanceAdjustVias);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.PreferredClearanceAdjustVias = value, PropertyId, nameof(PreferredClearanceAdjustVias));
                OnPropertyChanged(nameof(PreferredClearanceAdjustVias));
            }
        }

        public string PreferredClearanceRatioString
        {
            get => GetFromFirstObjectChecked(r => (string)ratioConverter.Convert((SmartNumericValue<double>)r.PreferredClearanceRatio, null));
            set
            {
                // This variable is assigned only after a successful parse. A failure throws before
                // ExecuteUpdate, so the 0.0 default is never written.
                var numericValue = 0.0;
                try {
                    var convertedValue = (SmartNumericValue<double>)ratioConverter.ConvertBack(value, null);
                    // Calculated input uses the current PreferredClearanceRatio as its parameter,
                    // so the new ratio is derived from the one being replaced.
                    if (convertedValue.IsCalculated)
                    {
                        convertedValue.SetNumericParam(GetFromFirstObjectChecked(r => r.PreferredClearanceRatio));
                    }

                    numericValue = convertedValue.Compute();
                }
                catch (Exception ex)
                {
                    // Any parse or compute failure is rethrown as a ValidationException carrying
                    // the original message.
                    throw new ValidationException(ex.Message);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.PreferredClearanceRatio = numericValue, PropertyId, nameof(BasePcbRoutingInteractiveProcessDataObject.PreferredClearanceRatio));
                OnPropertyChanged(nameof(PreferredClearanceRatioString));
            }
        }

        /// <summary>
        /// Both enabled flags mirror the apply flag, so they are false whenever
        /// PreferredClearanceApply is false.
        /// </summary>
        public bool IsPreferredClearanceAdjustViasEnabled => PreferredClearanceApply;

        public bool IsPreferredClearanceRatioEnabled => PreferredClearanceApply;
    }
}
