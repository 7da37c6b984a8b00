/*
 * Exposes the row and column margins and spacings of one embedded board array as editable length
 * strings, plus a child-board flag and a layer-stack compatibility message. Each getter formats a
 * value from the first object in that object's own measurement system. Each setter parses against
 * the first object and throws a Contracts validation exception before any write if parsing fails.
 * Otherwise the shared update strategy assigns the integer to the data objects, and the setter
 * then notifies the string, its IsDefined flag and the dependent properties, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// Besides this attribute, the constructor enforces the one-object rule at run time.
    /// </summary>
    [ForSingleSelectionOnly]
    internal class BoardArrayArrangeViewModel : InteractiveProperties.Views.NewWorkflow.PropertyViewModelBase<PcbEmbeddedBoardArrayDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        public BoardArrayArrangeViewModel(IReadOnlyList<PcbEmbeddedBoardArrayDataObject> dataObjects,
                                          LengthValueConverter lengthFormatter,
                                          PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;

            // This check runs after the base constructor and the field assignments. A list of zero
            // or two objects throws an ArgumentException here.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("PcbEmbeddedBoardArrayDataObject is for single selection only");
            }
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Paired with ColumnMargin and notified again after every write to it, so a bound view
        /// sees the flag and the text change together.
        /// </summary>
        public bool ColumnMarginIsDefined =>
            GetIsPropertyValueDefined(boardArray => boardArray.ColMargin);

        public string ColumnMargin
        {
            get => GetFromFirstObjectChecked(boardArray =>
                (string)lengthFormatter.Convert(boardArray.ColMargin, boardArray.MeasurementSystem));
            set
            {
                // Parsing uses the first object's measurement system and current column margin,
                // while the resulting integer is written to every object handed to the update
                // strategy.
                if (!lengthFormatter.TryConvertBack(value,
                        FirstObjectUnchecked.MeasurementSystem,
                        FirstObjectUnchecked.ColMargin,
                        out int intValue,
                        out string errorMessage))
                {
                    // The qualified name picks the Contracts exception rather than the
                    // DataAnnotations type of the same name that is also imported.
                    throw new InteractiveProperties.Contracts.ValidationException(errorMessage);
                }

                // The update is named ColMargin, after the data object's property, not after the
                // view-model name ColumnMargin.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    boardArray => { boardArray.ColMargin = intValue; },
                    PropertyId,
                    "ColMargin");

                OnPropertyChanged(nameof(ColumnMargin));
                OnPropertyChanged(nameof(ColumnMarginIsDefined));
                // Called last, after this property's own notifications. DependentPropertiesIds is
                // empty for this view model.
                InvokeNotifyDependentProperties();
            }
        }

        public bool ColumnSpacingIsDefined =>
            GetIsPropertyValueDefined(boardArray => boardArray.ColSpacing);

        public string ColumnSpacing
        {
            get => GetFromFirstObjectChecked(boardArray =>
                (string)lengthFormatter.Convert(boardArray.ColSpacing, boardArray.MeasurementSystem));
            set
            {
                if (!lengthFormatter.TryConvertBack(value,
                        FirstObjectUnchecked.MeasurementSystem,
                        FirstObjectUnchecked.ColSpacing,
                        out int intValue,
                        out string errorMessage))
                {
                    throw new InteractiveProperties.Contracts.ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    boardArray => { boardArray.ColSpacing = intValue; },
                    PropertyId,
                    "ColSpacing");

                OnPropertyChanged(nameof(ColumnSpacing));
                OnPropertyChanged(nameof(ColumnSpacingIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool RowMarginIsDefined =>
            GetIsPropertyValueDefined(boardArray => boardArray.RowMargin);

        public string RowMargin
        {
            get => GetFromFirstObjectChecked(boardArray =>
                (string)lengthFormatter.Convert(boardArray.RowMargin, boardArray.MeasurementSystem));
            set
            {
                if (!lengthFormatter.TryConvertBack(value,
                        FirstObjectUnchecked.MeasurementSystem,
                        FirstObjectUnchecked.RowMargin,
                        out int intValue,
                        out string errorMessage))
                {
                    throw new InteractiveProperties.Contracts.ValidationException(errorMessage);
                }

                // nameof(RowMargin) yields "RowMargin", which is also the data object's property
                // name, so no string literal is needed here, unlike in the column setters.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    boardArray => { boardArray.RowMargin = intValue; },
                    PropertyId,
                    nameof(RowMargin));

                OnPropertyChanged(nameof(RowMargin));
                OnPropertyChanged(nameof(RowMarginIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool RowSpacingIsDefined =>
            GetIsPropertyValueDefined(boardArray => boardArray.RowSpacing);

        public string RowSpacing
        {
            get => GetFromFirstObjectChecked(boardArray =>
                (string)lengthFormatter.Convert(boardArray.RowSpacing, boardArray.MeasurementSystem));
            set
            {
                if (!lengthFormatter.TryConvertBack(value,
                        FirstObjectUnchecked.MeasurementSystem,
                        FirstObjectUnchecked.RowSpacing,
                        out int intValue,
                        out string errorMessage))
                {
                    throw new InteractiveProperties.Contracts.ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    boardArray => { boardArray.RowSpacing = intValue; },
                    PropertyId,
                    nameof(RowSpacing));
                
                OnPropertyChanged(nameof(RowSpacing));
                OnPropertyChanged(nameof(RowSpacingIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// True only when every selected array is a child board. With the single-selection check in
        /// the constructor, that is just the one object.
        /// </summary>
        public bool IsChildBoard => DataObjectsChecked.All(boardArray => boardArray.IsChildBoard);

        public string CompatibleInfo
        {
            get
            {
                // If any object reports incompatible layer stacks, the not-compatible message is
                // returned. Only when all are compatible does the compatible message come back.
                if (!DataObjectsChecked.All(boardArray => boardArray.LayerStacksCompatible))
                {
                    return Properties.Resources.EmbeddedBoardArray_ChildAndParentNotCompatible;
                }

                return Properties.Resources.EmbeddedBoardArray_ChildAndParentCompatible;
            }
        }

        /// <summary>
        /// Current values come first and the fixed labels follow. CompatibleInfo is added to the
        /// search strings only when IsChildBoard is true.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return RowMargin;
            yield return RowSpacing;
            yield return ColumnMargin;
            yield return ColumnSpacing;
            yield return Properties.Resources.EmbeddedBoardArray_ColumnMargin;
            yield return Properties.Resources.EmbeddedBoardArray_ColumnSpacing;
            yield return Properties.Resources.EmbeddedBoardArray_RowMargin;
            yield return Properties.Resources.EmbeddedBoardArray_RowSpacing;
            if (IsChildBoard)
            {
                yield return CompatibleInfo;
            }
        }

        public override string PropAutomationId => "Arrange";
        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();
    }
}
