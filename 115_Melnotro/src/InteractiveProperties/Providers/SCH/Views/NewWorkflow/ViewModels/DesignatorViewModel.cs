/*
 * Exposes the designator of schematic data objects to the properties panel: its text, visibility
 * and lock state. Each getter reads DataObject and falls back to null or false when it is absent.
 * Each setter hands an assignment and the property name to SetValue. A navigate command is offered
 * only in double-click display mode; it passes the checked data objects and a property name to the
 * navigation service. Update raises a change with an empty name so bindings re-read every
 * property.
 */
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

/// <summary>
/// ViewModel class representing a Designator Primitive in the Properties Provider.
/// </summary>
internal class DesignatorViewModel : SchPropertyViewModelBase<IDesignatorDataObject>
{
	private readonly SchPropertiesSharedData propertiesSharedData;
	private readonly INavigationSchService navigationSchService;
	private ICommand navigateToObjectCommand;

	/// <summary>
	/// Construct a DesignatorViewModel using the provided data objects.
	/// </summary>
	/// <param name="dataObjects">Pdo list used to supply values.</param>
	public DesignatorViewModel(IReadOnlyList<IDesignatorDataObject> dataObjects,
		SchPropertiesSharedData propertiesSharedData,
		INavigationSchService navigationSchService) : base(dataObjects)
	{
		this.navigationSchService = navigationSchService;
		this.propertiesSharedData = propertiesSharedData;
	}

	public override string Name => "Designator";

	public string Designator
	{
		get => DataObject?.Designator;
		set => SetValue(dataObj => dataObj.Designator = value, nameof(Designator));
	}

	public bool Visible
	{
		get => DataObject?.DesignatorVisible ?? false;
		set => SetValue(dataObj => dataObj.DesignatorVisible = value, nameof(Visible));
	}

	/// <summary>
	/// Read only, and false without a DataObject; unlike IsLocked it has no setter and no IsDefined
	/// counterpart.
	/// </summary>
	public bool ShowIsLocked => DataObject?.ShowDesignatorLocked ?? false;

	public bool IsLocked
	{
		get => DataObject?.DesignatorLocked ?? false;
		set => SetValue(dataObj => dataObj.DesignatorLocked = value, nameof(IsLocked));
	}

	/// <summary>
	/// True only when the panel's DisplayMode is DoubleClickObject; every other display mode gives
	/// false.
	/// </summary>
	public bool CanNavigateToObject => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.DoubleClickObject;

	/// <summary>
	/// Built on first access and cached in navigateToObjectCommand, so every later read returns the
	/// same instance.
	/// </summary>
	public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToObject));
	/// <summary>
	/// Cast requires each checked data object to implement INavigableToParameterDataObject; one
	/// that does not throws InvalidCastException once the sequence is enumerated.
	/// </summary>
	private void NavigateToObject(string propertyName)
	{
		// If the command is invoke the NavigationSchService will always be created, but return it here to satisfy inspections.
		navigationSchService?.NavigateToObjectsWithParameter(DataObjectsChecked.Cast<INavigableToParameterDataObject>(), propertyName);
	}

	protected override IEnumerable<string> GetSearchableStrings()
	{
		yield return Name;
		yield return Designator;
	}

	public override string PropAutomationId => "Designator";

	public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

	public bool DesignatorIsDefined
	{
		get => GetIsPropertyValueDefined<string>(dataObject => dataObject.Designator);
	}

	public bool DesignatorVisibleIsDefined
	{
		get => GetIsPropertyValueDefined<bool>(dataObject => dataObject.DesignatorVisible);
	}

	public bool DesignatorLockedIsDefined
	{
		get => GetIsPropertyValueDefined<bool>(dataObject => dataObject.DesignatorLocked);
	}

	public override void ReleaseDataObjects()
	{
		ReleaseDataObjectsBase();
	}

	public override void Update()
	{
		// An empty property name is the INotifyPropertyChanged signal that all properties changed,
		// so Designator, Visible, IsLocked and the IsDefined flags refresh together.
		OnPropertyChanged(string.Empty);
	}
}
