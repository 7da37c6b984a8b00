/*
 * Presents miter size and minimum arc size of routing data objects as editable ratio text. Getters
 * format the stored doubles through the ratio converter. Setters parse text back with the same
 * converter, resolve calculated input against the current value, and push the result to all
 * objects through the shared update strategy. Each size has its own visibility rule, and the panel
 * shows when either one applies. The search strings and the arc text follow the arc visibility.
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
    internal class RoutingMiterAndArcSizeViewModel : PropertyViewModelBase<IRoutingMiterAndArcSizeDataObject>
    {
        /// <summary>
        /// One converter both formats values for display and parses edited text, so displayed and
        /// entered ratios share a format.
        /// </summary>
        private readonly RationValueConverter ratioConverter;
        private readonly IUpdateStrategy updateStrategy;

        public RoutingMiterAndArcSizeViewModel(IReadOnlyList<IRoutingMiterAndArcSizeDataObject> dataObjects, RationValueConverter ratioConverter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.ratioConverter = ratioConverter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId => "RoutingMiterAndArcSize";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.MiterRatio;
            yield return MiterSizeString;

            if (IsMinArcSizeVisible)
            {
                yield return Resources.MinArcRatio;
                yield return MinArcSizeString;
            }
        }

        protected override bool IsVisibleOverride()
        {
            return IsMiterSizeVisible || IsMinArcSizeVisible;
        }

        public string MiterSizeString
        {
            get => GetFromFirstObjectChecked(r => (string)ratioConverter.Convert((SmartNumericValue<double>)r.MiterSize, null));
            set
            {
                // This variable is assigned only after a successful parse. On failure the setter
                // throws before any update, so the 0.0 default never reaches the data objects.
                var numericValue = 0.0;
                try
                {
                    var convertedValue = (SmartNumericValue<double>)ratioConverter.ConvertBack(value, null);
                    // Calculated input is evaluated against a parameter, and here that parameter
                    // is the current miter size, so the result is derived from the value being
                    // replaced.
                    if (convertedValue.IsCalculated)
                    {
                        convertedValue.SetNumericParam(GetFromFirstObjectChecked(r => r.MiterSize));
                    }

                    numericValue = convertedValue.Compute();
                }
                catch (Exception ex)
                {
                    // Any parse or compute failure, whatever its exception type, is rethrown as a
                    // ValidationException that keeps the original message.
                    throw new ValidationException(ex.Message);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.MiterSize = numericValue, PropertyId, nameof(IRoutingMiterAndArcSizeDataObject.MiterSize));
                OnPropertyChanged(nameof(MiterSizeString));
            }
        }

        public string MinArcSizeString
        {
            get
            {
                // Returns null instead of formatted text when the arc size does not apply, and
                // GetSearchableStrings skips the arc strings in that same case.
                return IsMinArcSizeVisible
                    ? GetFromFirstObjectChecked(r => (string)ratioConverter.Convert((SmartNumericValue<double>)r.MinimumArcSize, null))
                    : null;
            }
            set
            {
                // This setter follows the same parse, compute and validate steps as
                // MiterSizeString, with MinimumArcSize as the parameter for calculated input.
                var numericValue = 0.0;
                try
                {
                    var convertedValue = (SmartNumericValue<double>)ratioConverter.ConvertBack(value, null);
                    if (convertedValue.IsCalculated)
                    {
                        convertedValue.SetNumericParam(GetFromFirstObjectChecked(r => r.MinimumArcSize));
                    }

                    numericValue = convertedValue.Compute();
                }
                catch (Exception ex)
                {
                    throw new ValidationException(ex.Message);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.MinimumArcSize = numericValue, PropertyId, nameof(IRoutingMiterAndArcSizeDataObject.MinimumArcSize));
                OnPropertyChanged(nameof(MinArcSizeString));
            }
        }

        public bool IsMiterSizeVisible => GetFromFirstObjectChecked(r => !(r is BasePcbRoutingInteractiveProcessDataObject { IsQuickRouting: true }));

        public bool IsMinArcSizeVisible
        {
            get
            {
                var allApplicable = false;

                // The diff pair test runs first, so diff pair objects return false before the
                // other type tests are reached.
                if (GetFromFirstObjectChecked(r => r is PcbDiffPairRoutingInteractiveProcessDataObject))
                {
                    return false;
                }

                if (GetFromFirstObjectChecked(r => r is PcbRoutingInteractiveProcessDataObject))
                {
                    // For example, a routing object not in quick routing, with FollowMode false
                    // and corner style Arc45, shows the arc size. The same object with any other
                    // corner style does not.
                    return GetFromFirstObjectChecked(r => r is PcbRoutingInteractiveProcessDataObject d &&
                                                          d.IsQuickRouting is false && 
                                                          (d.FollowMode || d.PcbRoutingCornerStyle == PcbRoutingCornerStyle.Arc45));
                }

                // Hugging style data objects show the arc size only when their hugging style is
                // Arc.
                if (GetFromFirstObjectChecked(r=> r is IRoutingHuggingStyleDataObject))
                {
                    return GetFromFirstObjectChecked(r => ((IRoutingHuggingStyleDataObject)r).HuggingStyle == RT_PCB.THuggingStyle.Arc);
                }
                // Any other data object type falls through to here and the arc size stays hidden.
                return allApplicable;
            }
        }
    }
}
