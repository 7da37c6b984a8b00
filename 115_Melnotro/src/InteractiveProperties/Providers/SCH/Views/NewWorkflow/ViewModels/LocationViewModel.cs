/*
 * Presents the X and Y position of schematic data objects in the properties panel as
 * SmartNumericValue<int> values. Both coordinates read DataObject, fall back to 0 when it is
 * absent, and write back through SetValue with the property name.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

/// <summary>
/// ViewModel class representing a Location Primitive in the Properties Provider.
/// </summary>
internal class LocationViewModel : SchPropertyViewModelBase<ILocationDataObject>
{
	private readonly SchPropertiesSharedData propertiesSharedData;

	/// <summary>
	/// Construct a LocationViewModel using the provided data objects.
	/// </summary>
	/// <param name="dataObjects">Pdo list used to supply values.</param>
	public LocationViewModel(IReadOnlyList<ILocationDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData) : base(dataObjects)
	{
		this.propertiesSharedData = propertiesSharedData;
	}

	public override string Name => "(X/Y)";

	public SmartNumericValue<int> X
	{
		get => DataObject?.X ?? 0;
		set => SetValue(dataObj => dataObj.X = value, nameof(X));
	}

	public SmartNumericValue<int> Y
	{
		get => DataObject?.Y ?? 0;
		set => SetValue(dataObj => dataObj.Y = value, nameof(Y));
	}

	protected override IEnumerable<string> GetSearchableStrings()
	{
		yield return Name;
		// Each coordinate becomes a search term made of its text followed directly by
		// MeasurementSystem, with no separator between them.
		yield return $"{X}{MeasurementSystem}";
		yield return $"{Y}{MeasurementSystem}";
	}

	public override string PropAutomationId => "Location";

	public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

	public bool XIsDefined
	{
		get => GetIsPropertyValueDefined<int>(dataObject => dataObject.X);
	}

	public bool YIsDefined
	{
		get => GetIsPropertyValueDefined<int>(dataObject => dataObject.Y);
	}

	public override void ReleaseDataObjects()
	{
		ReleaseDataObjectsBase();
	}

	public override void Update()
	{
		// An empty name tells listeners that every property changed, so X, Y and both IsDefined
		// flags refresh together.
		OnPropertyChanged(string.Empty);
	}
}
