/*
 * Row view model for one paste layer of the selected pads, adding paste mask expansion, percentage
 * expansion and enable state to the expansion-layer base. Every write goes through UpdateStrategy
 * across all unchecked data objects, and each pad is resolved to its own layer by LayerMatcher,
 * while getters read only the first pad on FirstDataObjectLayer. The two size columns switch
 * meaning with IsExpansionMode, so setters raise change notifications for every derived property.
 * After each edit the layer and the owner are notified so dependent views refresh.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack;

internal class PadPasteLayerViewModel(
	IReadOnlyList<PcbPadDataObject> dataObjects,
	ILayerMatcher layerMatcher,
	string name,
	SolidColorBrush color,
	IPropertyViewModelBase owner,
	PcbPropertiesSharedData propertiesSharedData,
	LengthValueConverter lengthFormatter,
	ShapeService shapeService,
	DoublePercentageConvertor percentageConvertor,
	BytePercentageConvertor bytePercentageConvertor,
	int number)
	: PadExpansionLayerViewModel(dataObjects, layerMatcher, name, color, owner, propertiesSharedData,
	lengthFormatter, percentageConvertor, bytePercentageConvertor, shapeService), ILayerViewBase
{
	/// <summary>
	/// Captures the constructor parameter in a field so member bodies can use the converter after
	/// construction.
	/// </summary>
	private readonly DoublePercentageConvertor percentageConvertor = percentageConvertor;

	/// <summary>
	/// Detail strings are returned only for an expanded row: in expansion mode, or when the mode is
	/// not defined, only the paste expansion label is returned; otherwise it returns the shape
	/// details and offsets.
	/// </summary>
	public override IEnumerable<string> GetSearchableStrings()
	{
		yield return Name;

		yield return Size0String;
		yield return Size1String;

		if (SelectedShape != null)
		{
			yield return SelectedShape.Name;
		}

		if (IsExpanded)
		{
			if (IsExpansionMode || !IsDefinedExpansionMode)
			{
				yield return Resources.PadLayerEditor_PasteExpansion;
			}
			else
			{
				foreach (var value in LayerRegularShapeData.GetSearchableStringsForDetails())
				{
					yield return value;
				}

				yield return Resources.PadLayerEditor_Offset;
				yield return XOffsetString;
				yield return YOffsetString;
			}

			yield return Resources.PadLayerEditor_Enabled;
		}
	}

	public override string AutomationId { get; } = $"PasteLayerRow_{number}";

	/// <summary>
	/// Reads each pad on its own matched layer, unlike the string getter, which shows only the
	/// first pad's value.
	/// </summary>
	public bool IsDefinedMaskExpansion => 
		GetIsPropertyValueDefined(p => p.GetMaskExpansion(LayerMatcher.GetLayerForPad(p)));

	public string MaskExpansionString
	{
		get => GetFromFirstObjectChecked(f => (string)LengthFormatter.Convert(f.GetMaskExpansion(FirstDataObjectLayer), f.MeasurementSystem));
		set
		{
			SetMaskExpansionString(value);

			InvokeLayerPropertyChanged();
			Owner.InvokeNotifyDependentProperties();
		}
	}

	private void SetMaskExpansionString(string value)
	{
		// TryConvertBack receives every pad's current value and returns one int per pad in a
		// queue; the update lambda dequeues one per pad, so it relies on the queue holding an
		// entry for each pad in the same order.
		if (!LengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
			GetDataObjectsValuesUnchecked(p => p.GetMaskExpansion(LayerMatcher.GetLayerForPad(p))),
			out Queue<int> valuesInt, out string resultMessageText))
		{
			// Unparseable text throws before any pad is modified.
			throw new ValidationException(resultMessageText);
		}

		UpdateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
			p => p.SetMaskExpansion(LayerMatcher.GetLayerForPad(p), valuesInt.Dequeue()), Owner.PropertyId, "LayerSizesAndShapes");

		OnPropertyChanged(nameof(MaskExpansionString));
		OnPropertyChanged(nameof(IsDefinedMaskExpansion));
	}
	public bool IsDefinedPasteMaskExpansionPercent =>
		GetIsPropertyValueDefined(p => p.GetPasteMaskExpansionPercent(LayerMatcher.GetLayerForPad(p)));
	public string PasteMaskExpansionPercentString
	{
		get => GetFromFirstObjectChecked(f => (string)percentageConvertor.Convert(f.GetPasteMaskExpansionPercent(FirstDataObjectLayer),
			PasteExpansionPercentConvertorSettings));

		set
		{
			SetPasteMaskExpansionPercentString(value);

			InvokeLayerPropertyChanged();
			Owner.InvokeNotifyDependentProperties();
		}
	}

	public bool PasteMaskExpansionUsePercent => GetFromFirstObjectChecked(f => f.GetUsePercentPasteMaskExpansion(FirstDataObjectLayer));

	/// <summary>
	/// &amp;&amp; binds tighter than ?:, so the condition is "use-percent flag defined and the
	/// first pad uses percent"; if the pads disagree on the flag, the length value decides.
	/// </summary>
	public bool IsMaskExpansionComplexDefined =>
		GetIsPropertyValueDefined(p => p.GetUsePercentPasteMaskExpansion(LayerMatcher.GetLayerForPad(p)))
			&& PasteMaskExpansionUsePercent
			? GetIsPropertyValueDefined(p => p.GetPasteMaskExpansionPercent(LayerMatcher.GetLayerForPad(p)))
			: GetIsPropertyValueDefined(p => p.GetMaskExpansion(LayerMatcher.GetLayerForPad(p)));

	public string MaskExpansionPrimaryString
	{
		get
		{
			// With no valid data objects the binding gets null instead of a value.
			if (!DataObjectsValid)
				return null!;

			return !FirstObjectUnchecked.GetUsePercentPasteMaskExpansion(FirstDataObjectLayer)
				? (string)LengthFormatter.Convert(FirstObjectUnchecked.GetMaskExpansion(FirstDataObjectLayer), FirstObjectUnchecked.MeasurementSystem)
				: (string)percentageConvertor.Convert(FirstObjectUnchecked.GetPasteMaskExpansionPercent(FirstDataObjectLayer), ConvertorPercentageSettings);
		}
		set
		{
			// Text the length converter accepts always updates the absolute expansion. Only text
			// it rejects is tried as a percentage, and if that also fails, the percentage error
			// message is thrown and the length error is discarded.
			if (LengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.GetMaskExpansion(LayerMatcher.GetLayerForPad(p))),
					out Queue<int> lengthResults, out _))
			{
				UpdateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
					p => p.SetMaskExpansion(LayerMatcher.GetLayerForPad(p), lengthResults.Dequeue()), Owner.PropertyId, "LayerSizesAndShapes");
			}
			else
			{
				if (!percentageConvertor.TryConvertBack(value, ConvertorPercentageSettings, out double percentageResult, out string resultMessage))
				{
					throw new ValidationException(resultMessage);
				}

				UpdateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
					p => p.SetPasteMaskExpansionPercent(LayerMatcher.GetLayerForPad(p), percentageResult), Owner.PropertyId, "LayerSizesAndShapes");
			}
			// The primary and secondary strings and both size columns come from the same stored
			// values, so all of them are raised after either kind of write.
			OnPropertyChanged(nameof(PasteMaskExpansionUsePercent));
			OnPropertyChanged(nameof(MaskExpansionPrimaryString));
			OnPropertyChanged(nameof(IsMaskExpansionComplexDefined));
			OnPropertyChanged(nameof(MaskExpansionSecondaryString));
			OnPropertyChanged(nameof(Size0String));
			OnPropertyChanged(nameof(Size1String));
			OnPropertyChanged(nameof(IsDefinedSize0));
			OnPropertyChanged(nameof(IsDefinedSize1));

			InvokeLayerPropertyChanged();
			Owner.InvokeNotifyDependentProperties();
		}
	}

	/// <summary>
	/// Shows whichever representation the primary string does not: the length when percent is in
	/// use, otherwise the percentage; "*" when the combined value is not defined.
	/// </summary>
	public string MaskExpansionSecondaryString
		=> IsMaskExpansionComplexDefined
			? PasteMaskExpansionUsePercent
				? GetFromFirstObjectChecked(f => (string)LengthFormatter.Convert(f.GetMaskExpansion(FirstDataObjectLayer), f.MeasurementSystem))
				: GetFromFirstObjectChecked(f => (string)percentageConvertor.Convert(f.GetPasteMaskExpansionPercent(FirstDataObjectLayer),
					ConvertorPercentageSettings))
			: "*";

	/// <summary>
	/// Used by the primary and secondary strings, while PasteMaskExpansionPercentString uses
	/// PasteExpansionPercentConvertorSettings, a separate settings object.
	/// </summary>
	private static readonly DoubleConvertorPercentageSettings ConvertorPercentageSettings = new()
	{
		Factor = 1,
		RoundDigits = 3
	};

	/// <summary>
	/// In expansion mode column 0 is the absolute mask expansion and column 1 the percentage;
	/// otherwise they are the regular shape's X and Y sizes.
	/// </summary>
	public bool IsDefinedSize0 => IsExpansionMode ? IsDefinedMaskExpansion : LayerRegularShapeData.IsDefinedXSize;

	public string Size0String
	{
		get => IsExpansionMode ? MaskExpansionString : LayerRegularShapeData.XSizeString;
		set
		{
			if (IsExpansionMode)
			{
				SetMaskExpansionString(value);
			}
			else
			{
				LayerRegularShapeData.SetXSizeString(value);
			}

			// Both columns, their defined flags and the expansion strings are raised, because a
			// write to either column can change what the others display.
			OnPropertyChanged(nameof(Size0String));
			OnPropertyChanged(nameof(Size1String));
			OnPropertyChanged(nameof(IsDefinedSize0));
			OnPropertyChanged(nameof(IsDefinedSize1));
			OnPropertyChanged(nameof(PasteMaskExpansionUsePercent));

			OnPropertyChanged(nameof(MaskExpansionPrimaryString));
			OnPropertyChanged(nameof(IsMaskExpansionComplexDefined));
			OnPropertyChanged(nameof(MaskExpansionSecondaryString));

			InvokeLayerPropertyChanged();
			Owner.InvokeNotifyDependentProperties();
		}
	}

	public bool IsDefinedSize1 => IsExpansionMode ? IsDefinedPasteMaskExpansionPercent : LayerRegularShapeData.IsDefinedYSize;

	public string Size1String
	{
		get => IsExpansionMode ? PasteMaskExpansionPercentString : LayerRegularShapeData.YSizeString;
		set
		{
			if (IsExpansionMode)
			{
				SetPasteMaskExpansionPercentString(value);
			}
			else
			{
				LayerRegularShapeData.SetYSizeString(value);
			}

			OnPropertyChanged(nameof(Size0String));
			OnPropertyChanged(nameof(Size1String));
			OnPropertyChanged(nameof(IsDefinedSize0));
			OnPropertyChanged(nameof(IsDefinedSize1));
			OnPropertyChanged(nameof(PasteMaskExpansionUsePercent));

			OnPropertyChanged(nameof(MaskExpansionPrimaryString));
			OnPropertyChanged(nameof(IsMaskExpansionComplexDefined));
			OnPropertyChanged(nameof(MaskExpansionSecondaryString));

			InvokeLayerPropertyChanged();
			Owner.InvokeNotifyDependentProperties();
		}
	}

	/// <summary>
	/// In expansion mode the sizes are read-only if any checked pad is not in manual expansion mode
	/// or has its paste layer disabled; with no checked pads Any returns false, so the sizes stay
	/// editable.
	/// </summary>
	public bool IsSizeReadonly => !IsExpansionMode
		? LayerRegularShapeData.IsXySizeReadonly
		: DataObjectsChecked.Any(p =>
		{
			var layer = LayerMatcher.GetLayerForPad(p);
			return p.GetMaskExpansionMode(layer) != RT_PCB.TMaskExpansionMode.emManualMode
				   || !p.GetEnablePasteLayer(layer);
		});

	/// <summary>
	/// Requires a single selection and every checked pad to have its paste layer enabled.
	/// </summary>
	public bool IsCustomShapeEditable => !IsMultiselect && DataObjectsChecked
		.All(p => p.GetEnablePasteLayer(LayerMatcher.GetLayerForPad(p)));

	public bool IsDefinedEnabled =>
		GetIsPropertyValueDefined(p => p.GetEnablePasteLayer(LayerMatcher.GetLayerForPad(p)));

	public bool IsEnabled
	{
		get => GetFromFirstObjectChecked(f => f.GetEnablePasteLayer(FirstDataObjectLayer));
		set
		{
			// The same flag is written to each pad on its matched layer; IsSizeReadonly and
			// IsCustomShapeEditable are raised afterwards because both read the enable state.
			UpdateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked,
				p => p.SetEnablePasteLayer(LayerMatcher.GetLayerForPad(p), value), Owner.PropertyId, "LayerSizesAndShapes");

			OnPropertyChanged(nameof(IsEnabled));
			OnPropertyChanged(nameof(IsDefinedEnabled));
			OnPropertyChanged(nameof(IsSizeReadonly));
			OnPropertyChanged(nameof(IsCustomShapeEditable));

			InvokeLayerPropertyChanged();
			Owner.InvokeNotifyDependentProperties();
		}
	}

	protected override void OnNewShapeSelected()
	{
		// A new shape can change which values the size columns and enable state show, so they are
		// read again.
		OnPropertyChanged(nameof(Size0String));
		OnPropertyChanged(nameof(Size1String));
		OnPropertyChanged(nameof(IsEnabled));
		OnPropertyChanged(nameof(IsDefinedEnabled));
		OnPropertyChanged(nameof(IsSizeReadonly));
	}
	
	private void SetPasteMaskExpansionPercentString(string value)
	{
		// A single parsed percentage is written to every pad, unlike the length path, which
		// converts a value per pad.
		if (!percentageConvertor.TryConvertBack(value, PasteExpansionPercentConvertorSettings, out double valueDouble, out string resultMessage))
		{
			throw new ValidationException(resultMessage);
		}

		UpdateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, 
			p => p.SetPasteMaskExpansionPercent(LayerMatcher.GetLayerForPad(p), valueDouble), Owner.PropertyId, "LayerSizesAndShapes");
		
		OnPropertyChanged(nameof(PasteMaskExpansionPercentString));
		OnPropertyChanged(nameof(IsDefinedPasteMaskExpansionPercent));
	}
}
