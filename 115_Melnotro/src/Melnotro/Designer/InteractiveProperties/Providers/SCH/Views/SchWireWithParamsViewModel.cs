/*
 * Extends the wire view model with a general parameters collection for wires whose data objects
 * carry their own Parameters. It re-types DataObjects to SchWireWithParamsDataObject and exposes
 * them through ISchParametrizedGroupViewModel. It keeps a SchParametersCollectionViewModel in step
 * with the base class on suspend, resume, reload and cleanup. Its own ReloadCommandsTypes runs
 * after the base class has built the add menu and replaces it with a single Parameter entry.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

public abstract class SchWireWithParamsViewModel : SchWireViewModel, ISchParametrizedGroupViewModel
{
    public bool CanShowLessParameters => false;
    public bool CanAddParametersToFavorite => false;

    [ViewGeneratorIgnore]
    public new IEnumerable<SchWireWithParamsDataObject> DataObjects
    {
        get => base.DataObjectsInternal?.Cast<SchWireWithParamsDataObject>();
        set
        {
            // Static Equals treats two nulls as equal and otherwise defers to the held sequence's
            // Equals, so assigning an equal sequence raises no notification.
            if (Equals(base.DataObjectsInternal, value))
            {
                return;
            }

            base.DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    IEnumerable<ISchParametrizedGroupDataObject> ISchParametrizedGroupViewModel.DataObjects => DataObjects;

    [ViewGeneratorIgnore]
    public SchParameterWrapperCollection Parameters => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(SchWireWithParamsDataObject.Parameters));

    [ViewGeneratorIgnore]
    public IEnumerable<SchParameterWrapperCollection> AllParameters =>
        (GetDataObjectsPropertyValues(nameof(SchWireWithParamsDataObject.Parameters)) as IEnumerable<object>)?.Cast<SchParameterWrapperCollection>();

    [HiddenForMultiselectionDissimilarObjects]
    public SchParametersCollectionViewModel ParametersViewModel => parametersViewModel;

    /// <summary>
    /// Set of preferred parameters names which should be generated to the first group of parameters
    /// </summary>
    public HashSet<string> PreferredParameters { get; } = new HashSet<string>();

    private readonly SchParametersCollectionViewModel parametersViewModel;

    /// <summary>
    /// The base constructor runs first and fills AddCommands with its three items;
    /// parametersViewModel exists only after that, so the menu is rebuilt here to use its
    /// AddItemCommand.
    /// </summary>
    protected SchWireWithParamsViewModel(INavigationSchService navigationSchService, IAnalyticsService analyticsService, ISettingsService settingsService) : base(navigationSchService, analyticsService)
    {
        parametersViewModel = new SchParametersCollectionViewModel(this, navigationSchService, settingsService, analyticsService);
        ReloadCommandsTypes();
    }

    public override void SuspendCommands()
    {
        base.SuspendCommands();
        // Null-conditional because parametersViewModel stays null until the base constructor has
        // returned.
        parametersViewModel?.SuspendCommands();
    }

    public override void ResumeCommands()
    {
        base.ResumeCommands();
        parametersViewModel?.ResumeCommands();
    }

    protected override void OnReload()
    {
        // While parameters are being edited the whole reload is skipped, including the base
        // class's collection refresh and menu rebuild, so the items being edited are not cleared.
        if (parametersViewModel is { IsEditing: true })
            return;

        if (parametersViewModel is { IsItems: true })
        {
            parametersViewModel.SaveSelectedItems();
            parametersViewModel.ClearItems();
        }

        base.OnReload();

        if (parametersViewModel != null)
        {
            parametersViewModel.ReloadParameters();
            parametersViewModel.NotifyPropertiesChanged();
            parametersViewModel.RestoreSelectedItems();
        }

        ReloadCommandsTypes();
    }

    public override void ImmediateCleanupWrappers()
    {
        parametersViewModel?.DisposeItems();
        base.ImmediateCleanupWrappers();
    }

    /// <summary>
    /// Not an override: the base ReloadCommandsTypes is private, so the base constructor and base
    /// OnReload run their own version first, and this one then clears AddCommands and leaves only
    /// the Parameter item.
    /// </summary>
    protected virtual void ReloadCommandsTypes()
    {
        AddCommands.Clear();
        AddCommands.Add(new MenuItem
        {
            Header = "Parameter",
            Command = parametersViewModel.AddItemCommand
        });
    }
}
