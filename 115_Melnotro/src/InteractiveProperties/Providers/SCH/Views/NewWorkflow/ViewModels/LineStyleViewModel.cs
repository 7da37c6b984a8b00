/*
 * Presents the line settings of schematic data objects in the properties panel: visibility, width
 * and color, plus flags for which of these to show. Each getter reads DataObject and falls back to
 * a default when it is absent. Each setter hands an assignment and the property name to SetValue.
 * The row's label comes from the data object rather than from a fixed string.
 */
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

/// <summary>
/// ViewModel class representing a LineStyle Primitive in the Properties Provider.
/// </summary>
internal class LineStyleViewModel : SchPropertyViewModelBase<ILineStyleDataObject>
{
	private readonly SchPropertiesSharedData propertiesSharedData;

	/// <summary>
	/// Construct a LineStyleViewModel using the provided data objects.
	/// </summary>
	/// <param name="dataObjects">Pdo list used to supply values.</param>
	public LineStyleViewModel(IReadOnlyList<ILineStyleDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData)
		: base(dataObjects)
	{
		this.propertiesSharedData = propertiesSharedData;
	}

	/// <summary>
	/// Null without a DataObject, so the first searchable string is then null as well.
	/// </summary>
	public override string Name => DataObject?.LineStyleName;

	public bool ShowLineStyleVisible => DataObject?.ShowLineStyleVisible ?? true;

	public bool ShowLineSize => DataObject?.ShowLineWidth ?? true;

	public bool LineStyleVisible
	{
		get => DataObject?.IsLineVisible ?? true;
		set => SetValue(dataObj => dataObj.IsLineVisible = value, nameof(LineStyleVisible));
	}

	/// <summary>
	/// Static pass-through to EnumsDescriptionUtils.LineWidthDescription, which maps TSize values
	/// to display text.
	/// </summary>
	public static Dictionary<TSize, string> LineSizeDescription => EnumsDescriptionUtils.LineWidthDescription;

	public TSize LineSize
	{
		// Without a DataObject the width reads as TSize.Small, visibility as true and color as 0.
		get => DataObject?.LineWidth ?? TSize.Small;
		set => SetValue(dataObj => dataObj.LineWidth = value, nameof(LineSize));
	}

	public uint LineColor
	{
		get => DataObject?.LineColor ?? 0u;
		set => SetValue(dataObj => dataObj.LineColor = value, nameof(LineColor));
	}

	protected override IEnumerable<string> GetSearchableStrings()
	{
		yield return Name;
		// The indexer needs a key for the current LineSize; a value missing from the dictionary
		// throws KeyNotFoundException.
		yield return LineSizeDescription[LineSize];
	}

	public override string PropAutomationId => "LineStyle";

	public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

	public bool LineStyleVisibleIsDefined
	{
		get => GetIsPropertyValueDefined<bool>(dataObject => dataObject.IsLineVisible);
	}

	public bool LineWidthIsDefined
	{
		get => GetIsPropertyValueDefined<TSize>(dataObject => dataObject.LineWidth);
	}

	public bool ColorIsDefined
	{
		get => GetIsPropertyValueDefined<uint>(dataObject => dataObject.LineColor);
	}

	public override void ReleaseDataObjects()
	{
		ReleaseDataObjectsBase();
	}

	public override void Update()
	{
		OnPropertyChanged(string.Empty);
	}
}
