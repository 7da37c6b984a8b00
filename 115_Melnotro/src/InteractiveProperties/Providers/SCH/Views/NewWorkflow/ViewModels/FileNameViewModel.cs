/*
 * Presents the file name of schematic data objects in the properties panel, with its visibility,
 * its read-only state and a navigate command. Values come from DataObject and are written back
 * through SetValue. Unlike the visibility setter, the name setter first checks ReadOnly.
 * Navigation is offered only in double-click display mode and passes the checked data objects and
 * the property name to the navigation service. Update notifies with an empty name so every binding
 * re-reads.
 */
using Melnotro.Controls.Wpf;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

/// <summary>
/// ViewModel class representing a FileName Primitive in the Properties Provider.
/// </summary>
internal class FileNameViewModel : SchPropertyViewModelBase<IFileNameDataObject>
{
	private readonly SchPropertiesSharedData propertiesSharedData;
	private readonly INavigationSchService navigationSchService;
	private ICommand navigateToObjectCommand;

	/// <summary>
	/// Construct a FileNameViewModel using the provided data objects.
	/// </summary>
	/// <param name="dataObjects">Pdo list used to supply values.</param>
	public FileNameViewModel(IReadOnlyList<IFileNameDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData, INavigationSchService navigationSchService)
		: base(dataObjects)
	{
		this.navigationSchService = navigationSchService;
		this.propertiesSharedData = propertiesSharedData;
	}

	public override string Name => "File Name";

	public string FileName
	{
		get => DataObject?.FileName;
		set
		{
			// Writes are dropped silently while read-only. Because ReadOnly is true when there is
			// no DataObject, setting FileName then does nothing.
			if (ReadOnly)
			{
				return;
			}

			SetValue(dataObj => dataObj.FileName = value, nameof(FileName));
		}
	}

	public bool Visible
	{
		get => DataObject?.FileNameVisible ?? false;
		set => SetValue(dataObj => dataObj.FileNameVisible = value, nameof(Visible));
	}

	/// <summary>
	/// Defaults to true, the opposite of Visible's false default, so a missing DataObject blocks
	/// editing of the name.
	/// </summary>
	public bool ReadOnly => DataObject?.FileNameReadOnly ?? true;

	public bool CanNavigateToObject => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.DoubleClickObject;

	/// <summary>
	/// Created once on first access and reused on every later read.
	/// </summary>
	public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToObject));
	private void NavigateToObject(string propertyName)
	{
		// If the command is invoke the NavigationSchService will always be created, but return it here to satisfy inspections.
		navigationSchService?.NavigateToObjectsWithParameter(DataObjectsChecked.Cast<INavigableToParameterDataObject>(), propertyName);
	}

	/// <summary>
	/// The search terms are the label and the current file name; the name is null when there is no
	/// DataObject.
	/// </summary>
	protected override IEnumerable<string> GetSearchableStrings()
	{
		yield return Name;
		yield return FileName;
	}

	public override string PropAutomationId => "FileName";

	public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

	public bool FileNameIsDefined
	{
		get => GetIsPropertyValueDefined<string>(dataObject => dataObject.FileName);
	}

	public bool FileNameVisibleIsDefined
	{
		get => GetIsPropertyValueDefined<bool>(dataObject => dataObject.FileNameVisible);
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
