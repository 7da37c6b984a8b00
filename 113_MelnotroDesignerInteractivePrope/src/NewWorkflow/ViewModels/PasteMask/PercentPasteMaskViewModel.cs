/*
 * Edits the paste mask expansion of selected pads. Each pad holds both a length value and a
 * percentage, and UsePercentPasteMaskExpansion picks which one applies. The main string shows the
 * first object's active form, and the secondary string shows the other form. Typed text is tried
 * as a length first and otherwise as a percentage. Whichever parses is written to every object
 * with the matching flag, through the shared update strategy with modification suspended. The
 * related property names are then raised, and the owner refreshes its dependents.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Edp.Interfaces;
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PasteMask
{
    internal class PercentPasteMaskViewModel : BasePasteMaskViewModel
    {
        /// <summary>
        /// Shared by every Convert and TryConvertBack call here, so the displayed percentage and
        /// the parsed one use the same factor and rounding.
        /// </summary>
        private static readonly DoubleConvertorPercentageSettings ConvertorPercentageSettings = new()
        {
            Factor = 1.0,
            RoundDigits = 0
        };
        private readonly DoublePercentageConvertor percentageConvertor;
        private readonly PcbPropertiesSharedData propertiesSharedData;

        public bool PasteMaskExpansionUsePercent
        {
            get
            {
                return GetFromFirstObjectChecked((PcbPrimitiveDataObject f) => f.UsePercentPasteMaskExpansion);
            }
        }

        public override bool IsDefinedMaskExpansionComplex
        {
            get
            {
                // The percentage decides only when all objects agree on the mode flag and the
                // first object uses percent. With mixed modes or length mode, the length value
                // decides.
                if (GetIsPropertyValueDefined((PcbPrimitiveDataObject primitive) => primitive.UsePercentPasteMaskExpansion)
                    && PasteMaskExpansionUsePercent)
                {
                    return GetIsPropertyValueDefined((PcbPrimitiveDataObject primitive) => primitive.PasteMaskExpansionPercent);
                }

                return GetIsPropertyValueDefined((PcbPrimitiveDataObject primitive) => primitive.PasteMaskExpansion);
            }
        }

        public override string PasteMaskExpansionString
        {
            get
            {
                if (!DataObjectsValid)
                {
                    // Returns null before FirstObjectUnchecked is touched when the data objects
                    // are not valid.
                    return null;
                }

                if (!FirstObjectUnchecked.UsePercentPasteMaskExpansion)
                {
                    return (string)lengthFormatter.Convert(FirstObjectUnchecked.PasteMaskExpansion,
                        FirstObjectUnchecked.MeasurementSystem);
                }

                return (string)percentageConvertor.Convert(FirstObjectUnchecked.PasteMaskExpansionPercent,
                    ConvertorPercentageSettings);
            }

            set
            {
                // Length parsing comes first, and its error message is discarded. Each object
                // dequeues its own length, in DataObjectsUnchecked order, and is switched to
                // length mode.
                if (lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked((PcbPrimitiveDataObject p) => p.PasteMaskExpansion), out Queue<int> lengthResults, out _))
                {
                    updateStrategy.ExecuteUpdate(DataObjectsUnchecked, delegate (PcbPrimitiveDataObject primitive)
                    {
                        primitive.PasteMaskExpansion = lengthResults.Dequeue();
                        primitive.UsePercentPasteMaskExpansion = false;
                    }, Owner.PropertyId, "PasteMaskExpansion", suspendModify: true);
                }
                else
                {
                    // Only text that is not a valid length reaches here. If it is not a valid
                    // percentage either, the percentage converter's message is what the user sees.
                    if (!percentageConvertor.TryConvertBack(value, ConvertorPercentageSettings, out var percentageResult, out var errorMessage))
                    {
                        throw new ValidationException(errorMessage);
                    }

                    updateStrategy.ExecuteUpdate(DataObjectsUnchecked, delegate (PcbPrimitiveDataObject primitive)
                    {
                        // Unlike the length branch, one parsed percentage is written to every
                        // object.
                        primitive.PasteMaskExpansionPercent = percentageResult;
                        primitive.UsePercentPasteMaskExpansion = true;
                    }, Owner.PropertyId, "PasteMaskExpansion", suspendModify: true);
                }

                // Both strings and the defined flag depend on the mode that was just written, so
                // all of them are raised together.
                OnPropertyChanged("PasteMaskExpansionUsePercent");
                OnPropertyChanged("PasteMaskExpansionString");
                OnPropertyChanged("IsDefinedMaskExpansionComplex");
                OnPropertyChanged("PasteMaskExpansionSecondaryString");
                Owner.InvokeNotifyDependentProperties();
            }
        }

        public string PasteMaskExpansionSecondaryString
        {
            get
            {
                if (!IsDefinedMaskExpansionComplex)
                {
                    // A mixed selection shows "*" instead of a secondary value.
                    return "*";
                }

                // Shows the inactive form. A pad in length mode shows its percentage here, and a
                // pad in percent mode shows its length.
                if (!PasteMaskExpansionUsePercent)
                {
                    return GetFromFirstObjectChecked((PcbPrimitiveDataObject f) => (string)percentageConvertor.Convert(f.PasteMaskExpansionPercent,
                        ConvertorPercentageSettings));
                }

                return GetFromFirstObjectChecked((PcbPrimitiveDataObject f) => (string)lengthFormatter.Convert(f.PasteMaskExpansion,
                    f.MeasurementSystem));
            }
        }

        public PercentPasteMaskViewModel(IReadOnlyList<PcbPadDataObject> dataObjects, LengthValueConverter lengthFormatter, DoublePercentageConvertor percentageConvertor, PcbPropertiesSharedData propertiesSharedData, PropertyViewModelBase<PcbPrimitiveDataObject> owner)
            : base(dataObjects, lengthFormatter, propertiesSharedData.UpdateStrategy, owner)
        {
            this.percentageConvertor = percentageConvertor;
            this.propertiesSharedData = propertiesSharedData;
        }

        public override IEnumerable<string> GetSearchableStrings()
        {
            // The main string is null when the data objects are not valid.
            yield return PasteMaskExpansionString;
            yield return PasteMaskExpansionSecondaryString;
        }
    }
}
