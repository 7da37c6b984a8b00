/*
 * View model for one copper-layer row of the pad stack editor, editing every selected pad on that
 * layer at once. The constructor does three things: it fills the shape list, builds a
 * LayerRegularShapeData for the size fields, and creates one PcbThermalReliefWrapper per pad. Each
 * edit runs a per-pad lambda through the shared update strategy's ExecuteUpdateWithSuspendModify,
 * then raises property changes and calls Owner.InvokeNotifyDependentProperties so the rest of the
 * panel refreshes. Displayed values are read from the first pad, and separate IsDefined...
 * properties come from GetIsPropertyValueDefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
	internal class PadCopperLayerViewModel : PadLayerViewModelBase
	{
		public ObservableCollectionEx<ShapeViewModel> Shapes { get; } = new ObservableCollectionEx<ShapeViewModel>();

		public PadCopperLayerViewModel(IReadOnlyList<PcbPadDataObject> dataObjects, Basic.TV7_Layer layer, string name, 
			SolidColorBrush color, IPropertyViewModelBase owner, PcbPropertiesSharedData propertiesSharedData,
			LengthValueConverter lengthFormatter, DoublePercentageConvertor percentageConvertor, 
			BytePercentageConvertor bytePercentageConvertor, ShapeService shapeService, int number)
			: base(dataObjects, layer.ID, owner)
		{
			this.name = name;
			this.color = color;
			this.propertiesSharedData = propertiesSharedData;
			this.layer = layer;
			updateStrategy = propertiesSharedData.UpdateStrategy;
			this.lengthFormatter = lengthFormatter;
			this.percentageConvertor = percentageConvertor;
			this.bytePercentageConvertor = bytePercentageConvertor;
			this.shapeService = shapeService;

			// The fields must be assigned first, because SetupShapes reads shapeService and layer
			// through IsDefinedShape and GetCopperShapeId.
			SetupShapes();

			LayerRegularShapeData = new LayerRegularShapeData(dataObjects, new OneLayerMatcher(layer), layer, propertiesSharedData,
				lengthFormatter, percentageConvertor, bytePercentageConvertor, shapeService, owner);

			// Builds the wrappers last. CanEditThermalRelief, ThermalReliefDescription and the
			// edit command all index into them.
			InitThermalReliefWrappers();

			EditCustomReliefCommand = new SimpleCommand(OnEditCustomRelief);
			EditThremalReliefCommand = new SimpleCommand(OnEditThremalRelief);
			AutomationId = $"CopperLayerRow_{number}";
		}

		/// <summary>
		/// Drops the pad references held by this row and by its shape data. Once it runs,
		/// thermalReliefWrappers is null, so the wrapper-based members have nothing to read.
		/// </summary>
		public override void ReleaseDataObjects()
		{
			base.ReleaseDataObjectsBase();
			LayerRegularShapeData.ReleaseDataObjectsBase();
			thermalReliefWrappers = null;
		}

		public override string Name => name;
		public override string AutomationId { get; }
		public override SolidColorBrush Color => color;

		public LayerRegularShapeData LayerRegularShapeData
		{
			get => layerRegularShapeData;
			private set => Set(ref layerRegularShapeData, value);
		}

		public bool IsDefinedShape => GetIsPropertyValueDefined(p => shapeService.GetCopperShapeId(p, layer));

		public ShapeViewModel SelectedShape
		{
			get => selectedShape;
			set
			{
				// A null selection, for example from a cleared binding, is ignored, so the pads
				// keep their current shape.
				if (value == null)
					return;

				selectedShape = value;
				// Writes the chosen shape id onto every pad for this layer only, in one
				// suspended-modify update.
				updateStrategy.ExecuteUpdateWithSuspendModify(
					DataObjectsUnchecked,
					p => shapeService.SetCopperShapeId(p, selectedShape.ShapeId, layer),
					Owner.PropertyId,
					"LayerSizesAndShapes",
					true);

				OnPropertyChanged(nameof(SelectedShape));
				OnPropertyChanged(nameof(IsDefinedShape));
				// Lets the size fields follow the new shape, since the regular-shape data depends
				// on it.
				LayerRegularShapeData.UpdateOnShapeChanged();
				Owner.InvokeNotifyDependentProperties();
			}
		}

		public bool IsDefinedCustomThermalRelief => GetIsPropertyValueDefined(p => p.GetIsCustomThermalRelief(layer));

		public bool IsCustomThermalRelief
		{
			get => GetFromFirstObjectChecked(f => f.GetIsCustomThermalRelief(layer));
			set
			{
				// Each pad's callback increments a counter so the wrappers are rebuilt once, after
				// the last pad is changed. With 3 pads, currentIndex runs 1, 2, 3 and the rebuild
				// happens in the third call. This assumes one call per pad.
				var dataObjectCount = DataObjectsUnchecked.Count;
				var currentIndex = 1;
				updateStrategy.ExecuteUpdateWithSuspendModify(
					DataObjectsUnchecked,
					pad =>
					{
						pad.SetIsCustomThermalRelief(layer, value);
						if (currentIndex >= dataObjectCount)
							InitThermalReliefWrappers();
						currentIndex++;
					},
					Owner.PropertyId,
					"LayerSizesAndShapes",
					true);

				OnPropertyChanged(nameof(IsCustomThermalRelief));
				OnPropertyChanged(nameof(IsDefinedCustomThermalRelief));
				OnPropertyChanged(nameof(ShowEditCustomRelief));
				OnPropertyChanged(nameof(CanEditThermalRelief));
				Owner.InvokeNotifyDependentProperties();
			}
		}

		/// <summary>
		/// Custom relief editing opens on the first pad only, so it is offered only for a single
		/// selection.
		/// </summary>
		public bool CanEditCustomRelief => !IsMultiselect;

		/// <summary>
		/// Shown only in regular edit mode, and only when every checked pad reports that the
		/// custom-relief info should be shown.
		/// </summary>
		public bool ShowEditCustomRelief => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.RegularEditMode &&
											DataObjectsChecked.All(p => p.ShowEditCustomReliefInfo(layer));

		/// <summary>
		/// Requires custom relief to be on and defined, and every pad's wrapper to allow editing.
		/// </summary>
		public bool CanEditThermalRelief => IsCustomThermalRelief && IsDefinedCustomThermalRelief &&
											thermalReliefWrappers.All(p => p.CanEditThermalRelief);

		public string ThermalReliefDescription
		{
			get
			{
				// The text is shown only when all wrappers give one identical description. Two
				// pads with the same text show that text. Differing texts, or no wrappers at all,
				// show the "..." placeholder.
				if (!GetThermalReliefDescriptionIsDefined())
					return UndefinedValueThermalReliefDescription;

				return thermalReliefWrappers[0].ThermalReliefDescription;
			}
		}

		public ICommand EditCustomReliefCommand { get; }
		public ICommand EditThremalReliefCommand { get; }

		public bool IsDefinedXPadOffsetAllLayers => GetIsPropertyValueDefined(p => (SmartNumericValue<int>) p.XPadOffsetAllLayers);
		public bool IsDefinedYPadOffsetAllLayers => GetIsPropertyValueDefined(p => (SmartNumericValue<int>) p.YPadOffsetAllLayers);

		public string XPadOffsetAllLayersString
		{
			get
			{
				// Returns null when the data objects are not valid. Otherwise it formats the first
				// pad's offset in that pad's measurement system.
				if (!DataObjectsValid)
					return null;

				var measurementSystem = ((BasePcbDataObject) FirstObjectUnchecked).MeasurementSystem;
				return (string) lengthFormatter.Convert(FirstObjectUnchecked.XPadOffsetAllLayers, measurementSystem);
			}
			set
			{
				// This can throw ValidationException for unparsable input. In that case no pad is
				// changed.
				SetXPadOffsetAllLayers(value);
				Owner.InvokeNotifyDependentProperties();
			}
		}

		public string YPadOffsetAllLayersString
		{
			get
			{
				if (!DataObjectsValid)
					return null;

				var measurementSystem = ((BasePcbDataObject) FirstObjectUnchecked).MeasurementSystem;
				return (string) lengthFormatter.Convert(FirstObjectUnchecked.YPadOffsetAllLayers, measurementSystem);
			}
			set
			{
				SetYPadOffsetAllLayersString(value);
				Owner.InvokeNotifyDependentProperties();
			}
		}

		public bool IsCenterOffsetVisible => GetIsCenterOffsetVisible();

		/// <summary>
		/// Collapsed rows contribute only the name, the sizes and the shape name. The detail
		/// strings are added only while the row is expanded.
		/// </summary>
		public override IEnumerable<string> GetSearchableStrings()
		{
			yield return Name;
			yield return LayerRegularShapeData.XSizeString;
			yield return LayerRegularShapeData.YSizeString;
			if (SelectedShape != null)
				yield return SelectedShape.Name;
			if (IsExpanded)
			{
				foreach (var s in LayerRegularShapeData.GetSearchableStringsForDetails())
					yield return s;
				yield return Resources.PadLayerEditor_ThermalRelief;
				if (ShowEditCustomRelief)
					yield return Resources.LayerEditor_EditCustomRelief;

				if (IsCenterOffsetVisible)
				{
					yield return Resources.PadLayerEditor_CenterOffset;
					yield return XPadOffsetAllLayersString;
					yield return YPadOffsetAllLayersString;
				}

				yield return ThermalReliefDescription;
			}
		}

		private void OnEditCustomRelief()
		{
			FirstObjectUnchecked.EditCustomRelief(layer);
		}

		/// <summary>
		/// The dialog opens once, inside the first pad's callback, using wrapper 0. If it returns
		/// true, that wrapper's data is copied onto every pad. If it returns false, each callback
		/// returns without changes.
		/// </summary>
		private void OnEditThremalRelief()
		{
			var firstCall = true;
			var dialogResult = false;
			updateStrategy.ExecuteUpdateWithSuspendModify(
				DataObjectsUnchecked,
				pad =>
				{
					if (firstCall)
					{
						dialogResult = thermalReliefWrappers[0].EditThremalRelief();
						firstCall = false;
					}

					if (!dialogResult)
						return;

					pad.SetThermalReliefData(layer, thermalReliefWrappers[0].ThermalReliefData);
				},
				Owner.PropertyId,
				"LayerSizesAndShapes",
				true);

			OnPropertyChanged(nameof(ThermalReliefDescription));
		}

		private bool GetThermalReliefDescriptionIsDefined()
		{
			// Distinct().Count() == 1 means all wrappers agree. An empty array gives 0 and counts
			// as undefined.
			return thermalReliefWrappers.Select(t => t.ThermalReliefDescription).Distinct().Count() == 1;
		}

		private void InitThermalReliefWrappers()
		{
			thermalReliefWrappers = DataObjectsUnchecked.Select(
				p => new PcbThermalReliefWrapper(layer, p)).ToArray();
		}

		private void SetupShapes()
		{
			// POLYGON is filtered out unless PcbHelper.IsPadCustomShapeDonut() is true. The type
			// check keeps all TShape entries, because only TShapeSubKind ids can match POLYGON.
			var ids = PcbHelper.IsPadCustomShapeDonut()
				? AvailableShapeIds
				: AvailableShapeIds.Where(s => s.IdType != typeof(RT_PCB.TShapeSubKind) ||
											   !s.Id.Equals(RT_PCB.TShapeSubKind.POLYGON));

			var shapes = ids.Select(s => new ShapeViewModel(shapeService.GetShapeName(s), s, Owner));
			Shapes.ReplaceAllSuppressChangeEvents(shapes);

			// The backing field is set directly so that initialising the list does not issue an
			// update.
			if (!IsDefinedShape)
			{
				selectedShape = null;
				return;
			}

			var selectedShapeId = shapeService.GetCopperShapeId(FirstObjectUnchecked, layer);
			// Stays null if the first pad's shape id is not among the offered shapes.
			selectedShape = Shapes.FirstOrDefault(s => s.ShapeId.Equals(selectedShapeId));
		}

		public void SetXPadOffsetAllLayers(string value)
		{
			// TryConvertBack receives the current offset of every pad and returns a queue of new
			// values. The lambda dequeues one value per pad, so the queue order must match
			// DataObjectsUnchecked order.
			if (!lengthFormatter.TryConvertBack(value, ((BasePcbDataObject)FirstObjectUnchecked).MeasurementSystem,
				GetDataObjectsValuesUnchecked(pad => pad.XPadOffsetAllLayers),
				out var valuesInt,
				out var error))
			{
				throw new ValidationException(error);
			}

			updateStrategy.ExecuteUpdateWithSuspendModify(
				DataObjectsUnchecked,
				pad => pad.XPadOffsetAllLayers = valuesInt.Dequeue(),
				Owner.PropertyId,
				nameof(FirstObjectUnchecked.XPadOffsetAllLayers),
				true);

			OnPropertyChanged(nameof(XPadOffsetAllLayersString));
			OnPropertyChanged(nameof(IsDefinedXPadOffsetAllLayers));
		}

		public void SetYPadOffsetAllLayersString(string value)
		{
			if (!lengthFormatter.TryConvertBack(value, ((BasePcbDataObject)FirstObjectUnchecked).MeasurementSystem,
				GetDataObjectsValuesUnchecked(pad => pad.YPadOffsetAllLayers),
				out var valuesInt,
				out var error))
			{
				throw new ValidationException(error);
			}

			updateStrategy.ExecuteUpdateWithSuspendModify(
				DataObjectsUnchecked,
				pad => pad.YPadOffsetAllLayers = valuesInt.Dequeue(),
				Owner.PropertyId,
				nameof(FirstObjectUnchecked.YPadOffsetAllLayers),
				true);

			OnPropertyChanged(nameof(YPadOffsetAllLayersString));
			OnPropertyChanged(nameof(IsDefinedYPadOffsetAllLayers));
		}

		public bool GetIsCenterOffsetVisible()
		{
			// The center offset appears only under a PadViaStackViewModel owner in SIMPLE pad
			// mode, and only when every pad's simple-mode type has the RegularPad flag.
			if (!(Owner is PadViaStackViewModel padStackOwner))
				return false;

			if (padStackOwner.SelectedMode.Model == RT_PCB.TPadMode.SIMPLE)
			{
				return DataObjectsUnchecked.All(pad => pad.GetSimpleModePadType().HasFlag(SimpleModePadType.RegularPad));
			}

			return false;
		}

		/// <summary>
		/// Mixes TShape and TShapeSubKind values. ShapeId.IdType tells which enum a given Id
		/// belongs to.
		/// </summary>
		private static readonly ShapeId[] AvailableShapeIds =
		{
			new ShapeId(RT_PCB.TShape.ROUND, typeof(RT_PCB.TShape)),
			new ShapeId(RT_PCB.TShape.RECTANGLE, typeof(RT_PCB.TShape)),
			new ShapeId(RT_PCB.TShape.OCTAGONAL, typeof(RT_PCB.TShape)),
			new ShapeId(RT_PCB.TShape.CUSTOM, typeof(RT_PCB.TShape)),
			new ShapeId(RT_PCB.TShapeSubKind.ROUNDED_RECTANGLE, typeof(RT_PCB.TShapeSubKind)),
			new ShapeId(RT_PCB.TShapeSubKind.POLYGON, typeof(RT_PCB.TShapeSubKind)),
			new ShapeId(RT_PCB.TShape.TRAPEZIUM, typeof(RT_PCB.TShape))
		};

		/// <summary>
		/// Placeholder shown when the selected pads' thermal relief descriptions differ.
		/// </summary>
		private const string UndefinedValueThermalReliefDescription = "...";

		private readonly IUpdateStrategy updateStrategy;
		private readonly LengthValueConverter lengthFormatter;
		private readonly DoublePercentageConvertor percentageConvertor;
		private readonly BytePercentageConvertor bytePercentageConvertor;
		private readonly ShapeService shapeService;
		private readonly string name;
		private readonly SolidColorBrush color;
		private readonly PcbPropertiesSharedData propertiesSharedData;
		private readonly Basic.TV7_Layer layer;
		/// <summary>
		/// Rebuilt whenever custom relief is toggled. Set to null by ReleaseDataObjects.
		/// </summary>
		private PcbThermalReliefWrapper[] thermalReliefWrappers;
		private ShapeViewModel selectedShape;
		private LayerRegularShapeData layerRegularShapeData;
	}
}
