using Melnotro.Designer.InteractiveProperties.Common.Contracts;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

/// <summary>
/// ViewModel class representing a DesignItemId Primitive in the Properties Provider.
/// </summary>
internal class DesignItemIdViewModel : SchPropertyViewModelBase<IVaultSourceDataObject>
{
	private readonly SchPropertiesSharedData propertiesSharedData;

	/// <summary>
	/// Construct a DesignItemIdViewModel using the provided data objects.
	/// </summary>
	/// <param name="dataObjects">Pdo list used to supply values.</param>
	/// <param name="propertiesSharedData">Collection of information shared by multiple dataobjects.</param>
	public DesignItemIdViewModel(IReadOnlyList<IVaultSourceDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData)
		: base(dataObjects)
	{
		this.propertiesSharedData = propertiesSharedData;
	}

	public override string Name => "Revision ID";

	public string DesignItemId
	{
		get => DataObject?.DesignItemId;
		set => SetValue(dataObj => dataObj.DesignItemId = value, nameof(DesignItemId));
	}

	protected override IEnumerable<string> GetSearchableStrings()
	{
		yield return Name;
		// Null when there is no data object, so the search sequence may hold a null entry.
		yield return DesignItemId;
	}

	public override string PropAutomationId => "DesignItemId";

	/// <summary>
	/// Taken from the shared data rather than the data objects, so every view model holding the
	/// same shared instance reports the same value.
	/// </summary>
	public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

	public bool DesignItemIdIsDefined
	{
		get => GetIsPropertyValueDefined<string>(dataObject => dataObject.DesignItemId);
	}

	public override void ReleaseDataObjects()
	{
		ReleaseDataObjectsBase();
	}

	public override void Update()
	{
		// An empty name raises a change for every property at once, refreshing values and
		// IsDefined flags together.
		OnPropertyChanged(string.Empty);
	}
}
