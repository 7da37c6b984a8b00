using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

/// <summary>
/// ViewModel class representing a Fill Primitive in the Properties Provider.
/// </summary>
internal class FillViewModel : SchPropertyViewModelBase<IFillDataObject>
{
	private readonly SchPropertiesSharedData propertiesSharedData;

	/// <summary>
	/// Construct a FillViewModel using the provided data objects.
	/// </summary>
	/// <param name="dataObjects">Pdo list used to supply values.</param>
	public FillViewModel(IReadOnlyList<IFillDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData)
		: base(dataObjects)
	{
		this.propertiesSharedData = propertiesSharedData;
	}

	public override string Name => "Fill Color";

	public bool ShowIsSolid => DataObject?.ShowIsSolid ?? false;

	public bool IsSolid
	{
		get => DataObject?.IsSolid ?? true; // Default to Solid
		set => SetValue(dataObj => dataObj.IsSolid = value, nameof(IsSolid));
	}

	public uint FillColor
	{
		get => DataObject?.FillColor ?? 0u; // Default to black
		set => SetValue(dataObj => dataObj.FillColor = value, nameof(FillColor));
	}

	protected override IEnumerable<string> GetSearchableStrings()
	{
		// Only the heading is searchable. Colour and solid state never match search text.
		yield return Name;
	}

	public override string PropAutomationId => "FillColor";

	public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

	public bool IsSolidIsDefined
	{
		// The two defined flags are checked separately, so the selection can share a fill style
		// while differing in colour.
		get => GetIsPropertyValueDefined<bool>(dataObject => dataObject.IsSolid);
	}

	public bool FillColorIsDefined
	{
		get => GetIsPropertyValueDefined<uint>(dataObject => dataObject.FillColor);
	}

	public override void ReleaseDataObjects()
	{
		ReleaseDataObjectsBase();
	}

	public override void Update()
	{
		// An empty name refreshes every bound property at once.
		OnPropertyChanged(string.Empty);
	}
}
