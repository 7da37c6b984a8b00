/*
 * Shows and edits the bus text style of the selected objects. The getter reads DataObject and
 * falls back to the enum's default when there is none. The setter hands SetValue an action that
 * sets the style on a data object. Update raises a change with an empty name, which by the
 * INotifyPropertyChanged convention stands for all properties.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using Rt_Schematic;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

/// <summary>
/// ViewModel class representing a Bus Text Style Primitive in the Properties Provider.
/// </summary>
internal class BusTextStyleViewModel : SchPropertyViewModelBase<IBusTextStyleDataObject>
{
	private readonly SchPropertiesSharedData propertiesSharedData;

	public BusTextStyleViewModel(IReadOnlyList<IBusTextStyleDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData)
		: base(dataObjects)
	{
		this.propertiesSharedData = propertiesSharedData;
	}

	public override string Name => "Bus Text Style";

	/// <summary>
	/// Taken from EnumsDescriptionUtils on every read; it maps each style to its text.
	/// </summary>
	public static Dictionary<TBusTextStyle, string> BusTextStyleDescription => EnumsDescriptionUtils.BusTextStyleDescription;

	public TBusTextStyle BusTextStyle
	{
		get => DataObject?.BusTextStyle ?? default;
		set => SetValue(dataObj => dataObj.BusTextStyle = value, nameof(BusTextStyle));
	}

	/// <summary>
	/// Only the name is searched, not the style value.
	/// </summary>
	protected override IEnumerable<string> GetSearchableStrings()
	{
		yield return Name;
	}

	public override string PropAutomationId => "BusTextStyle";

	/// <summary>
	/// Read from the shared data on every get, so it follows that shared state.
	/// </summary>
	public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

	public bool BusTextStyleIsDefined
	{
		get => GetIsPropertyValueDefined<TBusTextStyle>(dataObject => dataObject.BusTextStyle);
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
