/*
 * View model for the hole row of the pad layer editor. Its colour comes from the hole layer, and
 * hole size, length, shape, tolerance and rotation are handled by a nested PadHoleViewModel. The
 * class itself edits the X/Y copper offset shared by all layers of each pad. Offsets are read from
 * the first pad, and parsed text is written to every pad through the update strategy.
 * GetSearchableStrings supplies the row's text for search, adding the detail labels and values
 * only while the row is expanded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Classes;
using Basic;

// ReSharper disable once CheckNamespace
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
    /// <summary>
    /// View model for the layer in the Pad Layer editor representing pad holes.
    /// </summary>
    internal class PadHoleLayerViewModel : PadLayerViewModelBase
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        /// <summary>
        /// The base class receives the hole layer's ID. The same update strategy and length
        /// formatter are shared with the nested hole view model.
        /// </summary>
        public PadHoleLayerViewModel(IReadOnlyList<PcbPadDataObject> dataObjects, TV7_Layer holeLayer, 
            IPropertyViewModelBase owner, IUpdateStrategy updateStrategy, LengthValueConverter lengthFormatter,
            ShapeService shapeService) : 
            base(dataObjects, holeLayer.ID, owner)
        {
            this.updateStrategy = updateStrategy;
            this.lengthFormatter = lengthFormatter;
            Color = new SolidColorBrush(holeLayer.LayerColor().PcbColorToColor());
            PadHoleViewModel = new PadHoleViewModel(dataObjects, updateStrategy, lengthFormatter, owner, shapeService);
        }

        /// <summary>
        /// Releases the data-object references held here and those held by the nested
        /// PadHoleViewModel.
        /// </summary>
        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            PadHoleViewModel.ReleaseDataObjectsBase();
        }

        /// <summary>
        /// A collapsed row yields the name, size, length and the shape name when one is selected.
        /// An expanded row adds the field labels together with the tolerance, rotation and
        /// copper-offset values.
        /// </summary>
        public override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return PadHoleViewModel.SizeString;
            yield return PadHoleViewModel.LengthString;
            if (PadHoleViewModel.SelectedShape != null)
            {
                yield return PadHoleViewModel.SelectedShape.Name;
            }
            if (IsExpanded)
            {
                yield return Properties.Resources.PadLayerEditor_HoleShape;
                yield return Properties.Resources.PadLayerEditor_HoleSize;
                yield return Properties.Resources.PadLayerEditor_Tolerance;
                yield return PadHoleViewModel.HolePositiveToleranceString;
                yield return PadHoleViewModel.HoleNegativeToleranceString;
                yield return Properties.Resources.PadLayerEditor_HoleLength;
                yield return Properties.Resources.PadLayerEditor_HoleRotation;
                yield return PadHoleViewModel.RotationString;
                yield return Properties.Resources.PadLayerEditor_CopperOffset;
                yield return CopperOffsetXString;
                yield return CopperOffsetYString;
                yield return Properties.Resources.PadLayerEditor_Plated;
            }
        }

        public override SolidColorBrush Color { get; }
        public override string Name => Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.PadShape_PadHole;

        public override string AutomationId => "HoleRow";

        public PadHoleViewModel PadHoleViewModel { get; }

        public bool IsCopperOffsetXDefined
        {
            get
            {
                // Uses the offset stored for all layers, not a per-layer value.
                return GetIsPropertyValueDefined(p => p.XPadOffsetAllLayers);
            }
        }

        public string CopperOffsetXString
        {
            get
            {
                return GetFromFirstObjectChecked(f =>
                {
                    return lengthFormatter.Convert(f.XPadOffsetAllLayers,
                        f.MeasurementSystem);
                });
            }
            set
            {
                // The converter's own error text is discarded and a generic invalid-input message
                // is thrown instead. No pad is changed when parsing fails.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(p => p.XPadOffsetAllLayers),
                    out var valuesInt, out string _))
                {
                    throw new ValidationException(Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.Invalid_Input);
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
                    p => 
                    {
                        // For each pad, the mask-layer structure is reset before the offset
                        // changes and rebuilt afterwards, so this reset, set, update order must be
                        // kept. Values are dequeued one per pad, in the same order the converter
                        // produced them.
                        p.ResetPadStructureOnMaskLayers();
                        p.XPadOffsetAllLayers = valuesInt.Dequeue();
                        p.UpdatePadStructureOnMaskLayers();
                    }, Owner.PropertyId,
                    PadPropertyNames.LayerSizesAndShapes);

                OnPropertyChanged(nameof(CopperOffsetXString));
                OnPropertyChanged(nameof(IsCopperOffsetXDefined));
                Owner.InvokeNotifyDependentProperties();
            }
        }

        public bool IsCopperOffsetYDefined
        {
            get
            {
                return GetIsPropertyValueDefined(p => p.YPadOffsetAllLayers);
            }
        }

        public string CopperOffsetYString
        {
            get
            {
                return GetFromFirstObjectChecked(f => 
                    lengthFormatter.Convert(f.YPadOffsetAllLayers, 
                        f.MeasurementSystem));
            }
            set
            {
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(p => p.YPadOffsetAllLayers),
                    out var valuesInt, out string _))
                {
                    throw new ValidationException(Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.Invalid_Input);
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
                    p => 
                    {
                        // Same reset, set, update sequence as the X offset, applied to the Y
                        // offset.
                        p.ResetPadStructureOnMaskLayers();
                        p.YPadOffsetAllLayers = valuesInt.Dequeue();
                        p.UpdatePadStructureOnMaskLayers(); 
                    }, Owner.PropertyId,
                    PadPropertyNames.LayerSizesAndShapes);

                OnPropertyChanged(nameof(CopperOffsetYString));
                OnPropertyChanged(nameof(IsCopperOffsetYDefined));
                Owner.InvokeNotifyDependentProperties();
            }
        }
    }
}
