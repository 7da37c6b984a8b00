/*
 * Edits the arrow style, leader shape and their sizes for one or more selected leader dimensions
 * in a property panel. The constructor builds the choice lists once, and each getter matches the
 * first object's value against an item's Model. Each setter writes to every data object through
 * the shared update strategy and then raises change notifications for the value, its defined flag
 * and the size properties tied to it. Size strings are parsed by the length converter into a queue
 * of integers, which the update lambda dequeues in object order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    class DimensionShapeAndStyleViewModel : PropertyViewModelBase<PcbLeaderDimensionDataObject>
    {
        private readonly IUpdateStrategy _updateStrategy;
        private readonly LengthValueConverter _lengthFormatter;

        public ObservableCollectionEx<DimensionStyleItemViewModel> ArrowStyles { get; } = new ObservableCollectionEx<DimensionStyleItemViewModel>();

        public ObservableCollectionEx<DimensionShapeItemViewModel> LeaderShapes { get; } = new ObservableCollectionEx<DimensionShapeItemViewModel>();

        /// <summary>
        /// Each item gets this view model as its parent, and the order of the Add calls sets the
        /// order the choices appear in.
        /// </summary>
        public DimensionShapeAndStyleViewModel(IReadOnlyList<PcbLeaderDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            _updateStrategy = propertiesSharedData.UpdateStrategy;
            _lengthFormatter = lengthFormatter;

            ArrowStyles.Add(new DimensionStyleItemViewModel(Resources.Dimension_ArrowStyleArrow, PcbLeaderDimensionArrowStyle.Arrow, this));
            ArrowStyles.Add(new DimensionStyleItemViewModel(Resources.Dimension_ArrowStyleDot, PcbLeaderDimensionArrowStyle.Dot, this));

            LeaderShapes.Add(new DimensionShapeItemViewModel(Resources.Dimension_LeaderShapeAutomatic, TShape.Auto, this));
            LeaderShapes.Add(new DimensionShapeItemViewModel(Resources.Dimension_LeaderShapeRound, TShape.Round, this));
            LeaderShapes.Add(new DimensionShapeItemViewModel(Resources.Dimension_LeaderShapeSquare, TShape.Rectangular, this));
        }

        public bool ArrowStyleIsDefined => GetIsPropertyValueDefined(dimension => dimension.ArrowStyle);

        public bool LeaderShapeIsDefined => GetIsPropertyValueDefined(dimension => dimension.Shape);

        public DimensionStyleItemViewModel SelectedArrowStyle
        {
            // FirstOrDefault yields null when no item's Model equals the first object's arrow
            // style.
            get => ArrowStyles.FirstOrDefault(item => item.Model == GetFromFirstObjectChecked(dimension => dimension.ArrowStyle));
            set
            {
                _updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.ArrowStyle = value.Model, PropertyId, "ArrowStyle", true);
                RaisePropertyChanged(nameof(SelectedArrowStyle));
                RaisePropertyChanged(nameof(ArrowStyleIsDefined));
                // StyleSize shows ArrowSize for arrows and DotSize for dots, so changing the style
                // changes which size is displayed and must be re-read.
                OnPropertyChanged(nameof(StyleSize));
                OnPropertyChanged(nameof(StyleSizeIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public DimensionShapeItemViewModel SelectedLeaderShape
        {
            get => LeaderShapes.FirstOrDefault(item => item.Model == GetFromFirstObjectChecked(dimension => dimension.Shape));
            set
            {
                _updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.Shape = value.Model, PropertyId, "Shape", true);
                RaisePropertyChanged(nameof(SelectedLeaderShape));
                RaisePropertyChanged(nameof(LeaderShapeIsDefined));
                // Whether the size can be edited depends on the shape being Auto, so all of the
                // size flags are refreshed along with the value.
                OnPropertyChanged(nameof(LeaderShapeSize));
                OnPropertyChanged(nameof(LeaderShapeSizeIsDefined));
                OnPropertyChanged(nameof(LeaderShapeSizeIsEnabled));
                OnPropertyChanged(nameof(LeaderShapeSizeIsReadOnly));
                InvokeNotifyDependentProperties();
            }
        }

        public bool LeaderShapeSizeIsDefined => GetIsPropertyValueDefined(dimension => dimension.Size);
        /// <summary>
        /// LeaderShapeIsDefined is checked first, so SelectedLeaderShape is only read when the
        /// shape is defined. For Round this gives enabled true, and LeaderShapeSizeIsReadOnly below
        /// gives the exact negation, false; for Auto the two are reversed.
        /// </summary>
        public bool LeaderShapeSizeIsEnabled => LeaderShapeIsDefined && SelectedLeaderShape.Model != TShape.Auto;
        public bool LeaderShapeSizeIsReadOnly => !LeaderShapeIsDefined || SelectedLeaderShape.Model == TShape.Auto;

        public string LeaderShapeSize
        {
            get => GetFromFirstObjectChecked(dimension => (string) _lengthFormatter.Convert(dimension.Size, dimension.MeasurementSystem));
            set
            {
                // The current sizes are passed so the converter can produce one value per object.
                // On a parse failure, the ValidationException carries the converter's message and
                // nothing is written.
                if (!_lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(d => d.Size), out var valuesInt, out var errorString))
                    throw new ValidationException(errorString);

                // Each object takes the next queued value, so this relies on the queue being in
                // the same order as DataObjectsUnchecked.
                _updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.Size = valuesInt.Dequeue(), PropertyId, "Size", true);
                OnPropertyChanged(nameof(LeaderShapeSize));
                OnPropertyChanged(nameof(LeaderShapeSizeIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// In a mixed selection, an arrow object contributes its ArrowSize and a dot object
        /// contributes its DotSize, rather than all objects contributing the same field.
        /// </summary>
        public bool StyleSizeIsDefined => GetIsPropertyValueDefined(dimension => dimension.ArrowStyle == PcbLeaderDimensionArrowStyle.Arrow ? dimension.ArrowSize : dimension.DotSize);

        public string StyleSize
        {
            get => GetFromFirstObjectChecked(dimension => (string)_lengthFormatter.Convert(dimension.ArrowStyle == PcbLeaderDimensionArrowStyle.Arrow ? dimension.ArrowSize : dimension.DotSize, dimension.MeasurementSystem));
            set
            {
                // The current values passed here match each item's style, ArrowSize for arrow
                // items and DotSize for dot items, as the update below writes them from the same
                // queue.
                if (!_lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(d => d.ArrowStyle == PcbLeaderDimensionArrowStyle.Arrow ? d.ArrowSize : d.DotSize), out var valuesInt, out var errorString))
                    throw new ValidationException(errorString);

                _updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension =>
                {
                    // The branch is taken per object, so one update can write ArrowSize on some
                    // objects and DotSize on others. Both branches dequeue exactly once, which
                    // keeps the queue aligned with the objects.
                    if (dimension.ArrowStyle == PcbLeaderDimensionArrowStyle.Arrow)
                        dimension.ArrowSize = valuesInt.Dequeue();
                    else
                        dimension.DotSize = valuesInt.Dequeue();
                }, PropertyId, "LeaderSize", true);
                OnPropertyChanged(nameof(StyleSize));
                OnPropertyChanged(nameof(StyleSizeIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public override void Update()
        {
            // An empty property name tells WPF bindings that all properties changed, so every
            // getter is read again.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// These are the panel's labels plus its current values. A selection with no matching item
        /// yields null here.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Dimension_ArrowStyle;
            yield return Resources.Dimension_LeaderShape;
            yield return Resources.Dimension_LeaderArrowSize;
            yield return SelectedLeaderShape?.Name;
            yield return SelectedArrowStyle?.Name;
            yield return StyleSize;
            yield return LeaderShapeSize;
        }

        public override string PropAutomationId => "ArrowShapeAndStyle";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// An empty array means this panel declares no dependent property ids.
        /// </summary>
        public override Guid[] DependentPropertiesIds => [];
    }
}
