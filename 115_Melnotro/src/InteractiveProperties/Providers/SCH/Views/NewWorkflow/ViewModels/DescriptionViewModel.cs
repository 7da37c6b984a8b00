/*
 * Shows and edits the description text of the selected objects. The getter gives null when there
 * is no data object. Each set hands SetValue an action that writes the text to a data object.
 * Update raises a change with an empty name, so every bound property is read again.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

/// <summary>
/// ViewModel class representing a Description Primitive in the Properties Provider.
/// </summary>
internal class DescriptionViewModel : SchPropertyViewModelBase<IDescriptionDataObject>
{
	private readonly SchPropertiesSharedData propertiesSharedData;

	public DescriptionViewModel(IReadOnlyList<IDescriptionDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData)
		: base(dataObjects)
	{
		this.propertiesSharedData = propertiesSharedData;
	}

	public override string Name => "Description";

	public string Description
	{
		get => DataObject?.Description;
		set => SetValue(dataObj => dataObj.Description = value, nameof(Description));
	}

	protected override IEnumerable<string> GetSearchableStrings()
	{
		yield return Name;
		// The description is searched as well as the name, and it is null when there is no data
		// object.
		yield return Description;
	}

	public override string PropAutomationId => "Description";

	public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

	public bool DescriptionIsDefined
	{
		get => GetIsPropertyValueDefined<string>(dataObject => dataObject.Description);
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
