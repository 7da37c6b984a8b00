/*
 * View-model base for a paste or mask expansion layer row in a pad-stack editor. It exposes the
 * layer's shape or expansion-mode choice, X/Y offsets and shared-union lock over a list of pads.
 * Getters read the first pad on FirstDataObjectLayer, while setters write every pad on the layer
 * that LayerMatcher resolves for it, through UpdateStrategy. After each write the class raises
 * property-change notifications, fires LayerPropertyChanged and asks the owner to refresh
 * dependent properties. Update re-reads the current shape from the pads and then reports every
 * property as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Classes;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Basic;
using DevExpress.Mvvm.Native;

// ReSharper disable once CheckNamespace
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
    /// <summary>
    /// Base class for a Paste or Mask expansion layer, which share some logic.
    /// </summary>
    internal abstract class PadExpansionLayerViewModel : PadLayerViewModelBase
    {
        // Backing fields.
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private ShapeViewModel selectedShape;

        /// <summary>
        /// Mixes two kinds of identifier, expansion modes and real shapes, which IsExpansionMode
        /// tells apart only by IdType. A new entry's IdType decides its group, and the order here
        /// becomes the order of Shapes.
        /// </summary>
        protected static readonly ShapeId[] AvailableShapeIds =
        {
            // Expansion mode
            new ShapeId(RT_PCB.TMaskExpansionMode.TME_FromRules, typeof(RT_PCB.TMaskExpansionMode)),
            new ShapeId(RT_PCB.TMaskExpansionMode.TME_Manual, typeof(RT_PCB.TMaskExpansionMode)),
            // Shapes
            new ShapeId(RT_PCB.TShape.ST_Round, typeof(RT_PCB.TShape)), 
            new ShapeId(RT_PCB.TShape.ST_Rectangular, typeof(RT_PCB.TShape)), 
            new ShapeId(RT_PCB.TShape.ST_Octagonal, typeof(RT_PCB.TShape)),
            new ShapeId(RT_PCB.TShape.ST_RoundedRectangular, typeof(RT_PCB.TShape)),
            new ShapeId(RT_PCB.TShapeSubKind.ST_CustomShape_Rectangle, typeof(RT_PCB.TShapeSubKind)),
            new ShapeId(RT_PCB.TShapeSubKind.ST_CustomShape_Circle, typeof(RT_PCB.TShapeSubKind)),
            new ShapeId(RT_PCB.TShape.ST_Polygonal, typeof(RT_PCB.TShape))
        };

        protected static readonly DoubleConvertorPercentageSettings PasteExpansionPercentConvertorSettings = new DoubleConvertorPercentageSettings
        {
            Factor = 1, RoundDigits = 3
        };

        protected readonly ILayerMatcher LayerMatcher;
        protected readonly IUpdateStrategy UpdateStrategy;
        protected readonly LengthValueConverter LengthFormatter;
        protected readonly ShapeService ShapeService;
        /// <summary>
        /// Resolved for the first pad only and used by the getters. Setters instead resolve a layer
        /// per pad with LayerMatcher.GetLayerForPad.
        /// </summary>
        protected readonly TV7_Layer FirstDataObjectLayer;

        /// <summary>
        /// dataObjects must hold at least one pad because dataObjects[0] is read. The base class
        /// receives the matcher's default layer ID, not FirstDataObjectLayer.
        /// </summary>
        protected PadExpansionLayerViewModel(IReadOnlyList<PcbPadDataObject> dataObjects, ILayerMatcher layerMatcher,
            string name, SolidColorBrush color, IPropertyViewModelBase owner, PcbPropertiesSharedData propertiesSharedData,
            LengthValueConverter lengthFormatter, DoublePercentageConvertor percentageConvertor,
            BytePercentageConvertor bytePercentageConvertor, ShapeService shapeService) : 
            base(dataObjects, layerMatcher.GetDefaultLayer().ID, owner)
        {
            LayerMatcher = layerMatcher;
            this.propertiesSharedData = propertiesSharedData;
            UpdateStrategy = propertiesSharedData.UpdateStrategy;
            LengthFormatter = lengthFormatter;
            ShapeService = shapeService;

            Name = name;
            Color = color;
            FirstDataObjectLayer = layerMatcher.GetLayerForPad(dataObjects[0]);

            // Must follow the field assignments above, since selecting the current shape uses
            // ShapeService, LayerMatcher and FirstDataObjectLayer.
            SetupShapes();

            LayerRegularShapeData = new LayerRegularShapeData(dataObjects, layerMatcher, FirstDataObjectLayer,
                propertiesSharedData, lengthFormatter, percentageConvertor, bytePercentageConvertor, shapeService, 
                owner);
        }

        /// <summary>
        /// Releases the data-object references held here and those held by the nested
        /// LayerRegularShapeData.
        /// </summary>
        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            LayerRegularShapeData.ReleaseDataObjectsBase();
        }

        public ObservableCollectionEx<ShapeViewModel> Shapes { get; } = new ObservableCollectionEx<ShapeViewModel>();
        public LayerRegularShapeData LayerRegularShapeData { get; }

        /// <summary>
        /// Invoked when the shape has been changed as the result of a user. Is used to refresh the Size and Shape layer.
        /// </summary>
        public event EventHandler LayerPropertyChanged;
        public override string Name { get; }
        public sealed override SolidColorBrush Color { get; }

        public bool IsDefinedExpansionMode
        {
            get
            {
                // The lambda yields a bool per pad (whether its shape id is an expansion mode), so
                // the result concerns that bool across the pads, not the shape itself.
                return GetIsPropertyValueDefined(
                    p => ShapeService.GetPasteSolderShapeId(p, LayerMatcher.GetLayerForPad(p)).IdType ==
                         typeof(RT_PCB.TMaskExpansionMode));
            }
        }

        public bool IsExpansionMode
        {
            // False whenever nothing is selected, which includes pads that disagree on the shape
            // or an id missing from Shapes.
            get { return SelectedShape != null && SelectedShape.ShapeId.IdType == typeof(RT_PCB.TMaskExpansionMode); }
        }

        public bool IsDefinedShape
        {
            get
            {
                return GetIsPropertyValueDefined(p => ShapeService.GetPasteSolderShapeId(p, LayerMatcher.GetLayerForPad(p)));
            }
        }

        public ShapeViewModel SelectedShape
        {
            get { return selectedShape; }
            set
            {
                // A null selection is ignored: the stored selection, the pads and the
                // notifications are all left untouched.
                if (value == null)
                {
                    return;
                }

                selectedShape = value;
                // Writes the chosen id to every pad, each on its own layer, inside one
                // suspend-modify update tagged "LayerSizesAndShapes".
                UpdateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
                    p => ShapeService.SetPasteSolderShapeId(p, selectedShape.ShapeId, LayerMatcher.GetLayerForPad(p)), 
                    Owner.PropertyId, "LayerSizesAndShapes");

                // A shape change can alter the expansion-mode, rule-expansion and shared-union
                // values, so they are re-notified too. LayerRegularShapeData is refreshed before
                // the subclass hook and the LayerPropertyChanged event run.
                OnPropertyChanged(nameof(SelectedShape));
                OnPropertyChanged(nameof(IsDefinedShape));
                OnPropertyChanged(nameof(IsExpansionMode));
                OnPropertyChanged(nameof(IsDefinedExpansionMode));
                OnPropertyChanged(nameof(IsRuleExpansion));
                OnPropertyChanged(nameof(SharedUnionLocked));
                OnPropertyChanged(nameof(SharedUnionUnLockedCaption));
                LayerRegularShapeData.UpdateOnShapeChanged();

                OnNewShapeSelected();

                InvokeLayerPropertyChanged();
                Owner.InvokeNotifyDependentProperties();
            }
        }

        public bool SharedUnionLocked
        {
            get
            {
                // Reads the lock state of the first pad only.
                return GetFromFirstObjectChecked(f => f.GetSharedUnionLocked(FirstDataObjectLayer));
            }
            set
            {
                // Writes only the first pad, directly rather than through UpdateStrategy. It then
                // also asks the shared data to refresh its notification messages.
                FirstObjectUnchecked.SetSharedUnionLocked(FirstDataObjectLayer, value);

                OnPropertyChanged(nameof(SharedUnionLocked));
                OnPropertyChanged(nameof(SharedUnionUnLockedCaption));
                InvokeLayerPropertyChanged();
                Owner.InvokeNotifyDependentProperties();
                propertiesSharedData.InvokeUpdateNotificationMessages();
            }
        }

        public string SharedUnionUnLockedCaption
        {
            get
            {
                // Shows the Complete caption while unlocked and the Edit caption while locked.
                return !SharedUnionLocked ? Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.PadEditMode_Custom_Complete
                    : Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties.Resources.PadEditMode_Custom_Edit;
            }
        }

        public bool IsDefinedXOffset
        {
            get
            {
                return GetIsPropertyValueDefined<SmartNumericValue<int>>(p => p.GetXPadOffsetOnLayer(LayerMatcher.GetLayerForPad(p)));
            }
        }

        public string XOffsetString
        {
            get
            {
                return GetFromFirstObjectChecked(f =>
                {
                    return LengthFormatter.Convert(f.GetXPadOffsetOnLayer(FirstDataObjectLayer),
                        f.MeasurementSystem);
                });
            }
            set
            {
                // Parses the text against each pad's current offset and returns a queue with one
                // value per pad. The update below dequeues one value per pad, so the nth value
                // lands on the nth pad only while both walks use the same order. On failure the
                // converter's error is thrown and no pad changes.
                if (!LengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(p => p.GetXPadOffsetOnLayer(LayerMatcher.GetLayerForPad(p))),
                    out var valuesInt, out string error))
                {
                    throw new ValidationException(error);
                }

                UpdateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
                    p => p.SetXPadOffsetOnLayer(LayerMatcher.GetLayerForPad(p), valuesInt.Dequeue()), Owner.PropertyId,
                    "LayerSizesAndShapes");

                OnPropertyChanged(nameof(XOffsetString));
                OnPropertyChanged(nameof(IsDefinedXOffset));
                InvokeLayerPropertyChanged();
                Owner.InvokeNotifyDependentProperties();
            }
        }

        public bool IsDefinedYOffset
        {
            get
            {
                return GetIsPropertyValueDefined<SmartNumericValue<int>>(p => p.GetYPadOffsetOnLayer(LayerMatcher.GetLayerForPad(p)));
            }
        }

        public string YOffsetString
        {
            get
            {
                return GetFromFirstObjectChecked(f => 
                    LengthFormatter.Convert(f.GetYPadOffsetOnLayer(FirstDataObjectLayer), 
                        f.MeasurementSystem));
            }
            set
            {
                // Same parse-then-dequeue flow as XOffsetString, applied to the Y offset.
                if (!LengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(p => p.GetYPadOffsetOnLayer(LayerMatcher.GetLayerForPad(p))),
                    out var valuesInt, out string error))
                {
                    throw new ValidationException(error);
                }

                UpdateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
                    p => p.SetYPadOffsetOnLayer(LayerMatcher.GetLayerForPad(p), valuesInt.Dequeue()), Owner.PropertyId,
                    "LayerSizesAndShapes");

                OnPropertyChanged(nameof(YOffsetString));
                OnPropertyChanged(nameof(IsDefinedYOffset));
                InvokeLayerPropertyChanged();
                Owner.InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// Assigns the backing field without going through the setter, so nothing is written to the
        /// pads. The empty property name then tells WPF bindings that every property changed.
        /// </summary>
        public void Update()
        {
            SetupSelectedShape();
            OnPropertyChanged("");
        }

        protected abstract void OnNewShapeSelected();

        public bool IsRuleExpansion
        {
            // True as soon as any pad's shape on its own layer uses rule expansion.
            get { return DataObjectsChecked.Any(p => ShapeService.GetIsRuleExpansionShape(p, LayerMatcher.GetLayerForPad(p))); }
        }

        protected void InvokeLayerPropertyChanged()
        {
            LayerPropertyChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetupShapes()
        {
            // Builds one view model per available id, named by ShapeService, without raising
            // collection change events.
            Shapes.ReplaceAllSuppressChangeEvents(AvailableShapeIds.Select(s => new ShapeViewModel(ShapeService.GetShapeName(s), s, Owner)));

            SetupSelectedShape();
        }

        private void SetupSelectedShape()
        {
            // When the pads do not share one shape, the selection is cleared through the field, so
            // no update is written.
            if (!IsDefinedShape)
            {
                selectedShape = null;
                return;
            }
            
            var selectedShapeId = ShapeService.GetPasteSolderShapeId(FirstObjectUnchecked, FirstDataObjectLayer);
            // Matches by ShapeId.Equals. If the first pad's id is not among AvailableShapeIds, the
            // selection stays null.
            selectedShape = Shapes.FirstOrDefault(s => s.ShapeId.Equals(selectedShapeId));
        }

    }
}
