/*
 * Presents the properties of the selected data-source tables in a property panel. Each bound
 * property reads and writes its value on the data objects through the base class's
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue. The Explore commands open server
 * pickers and pass the choice through the same setters, so a picked value is stored and announced
 * just like a typed one. The two mapping collection view models take this view model as their
 * parent; OnReload empties them before the base reload and refreshes them afterwards. Initialize
 * subscribes to reset messages and Dispose unsubscribes from them.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using ComponentSync.Server;
using ComponentSync.Server.Resources;
using InteractiveProperties.Providers.ComponentSync.DataModel;
using InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers;
using InteractiveProperties.Providers.ComponentSync.Views.Messages;
using LibraryMigrator.Contracts;
using LibraryMigrator.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

using ComponentTemplateViewModel = ComponentSync.Server.ViewModels.ComponentTemplateViewModel;
using ComponentTypeViewModel = ComponentSync.Server.ViewModels.ComponentTypeViewModel;

namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels;

public class DataSourceTablePropertiesViewModel : StrictlyTypedViewModel
{
    private readonly IEventAggregator eventAggregator;
    /// <summary>
    /// Re-entrancy guards, one per guarded setter. While a setter is writing, any nested call to
    /// the same setter returns at once, so a notification that leads back into the setter cannot
    /// write a second time.
    /// </summary>
    private bool isComponentTemplateChanging;
    private bool isComponentTypeChanging;
    private bool isKeyParameterChanging;
    private bool isLifeCycleDefinitionChanging;
    private bool isRevisionNamingSchemeChanging;
    private bool isKeepLifecycleStateChanging;

    /// <summary>
    /// Kept so that Dispose can remove the same subscription that Initialize created.
    /// </summary>
    private ISubscription<ResetToDefaultMessage> resetToDefaultMessageSubscription;

    public DataSourceTablePropertiesViewModel(IEventAggregator eventAggregator, IAnalyticsService analyticsService)
    {
        this.eventAggregator = eventAggregator;

        // Both collections are created once, with this view model as their parent. OnReload only
        // clears and refreshes them; it never replaces them.
        ParameterMappingCollectionViewModel = new ParameterMappingCollectionViewModel(this, analyticsService);
        PartChoiceMappingCollectionViewModel = new PartChoiceMappingCollectionViewModel(this, analyticsService);

        ExploreComponentTypeCommand = new SimpleCommand(ExploreComponentTypeCommandExecute);
        ExploreComponentTemplateCommand = new SimpleCommand(ExploreComponentTemplateCommandExecute);
        ExploreComponentFolderPathCommand = new SimpleCommand(ExploreComponentFolderPathCommandExecute);
    }

    public override Type DataObjectType => typeof(DataSourceTableDataObject);

    public override string DataObjectTypeDisplayName
    {
        get
        {
            // With no table selected, the title is empty rather than a formatted string with a
            // missing name.
            if (DataObject is null)
            {
                return string.Empty;
            }

            return string.Format(LocalizedStrings.DataSourceTableProperties_Title_0Table, DataObject?.DataSourceTable.FullName);
        }
    }

    public override void Initialize()
    {
        // The reset handler becomes live only here, not in the constructor; it is paired with the
        // UnSubscribe call in Dispose.
        resetToDefaultMessageSubscription = eventAggregator.Subscribe<ResetToDefaultMessage>(ResetToDefaultMessageHandler);

        base.Initialize();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The subscription is released only on an explicit dispose, not when the disposing
            // argument is false.
            eventAggregator.UnSubscribe(resetToDefaultMessageSubscription);
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns only the first DataSourceTableDataObject from the selected objects
    /// </summary>
    [ViewGeneratorIgnore]
    public DataSourceTableDataObject DataObject => DataObjects?.FirstOrDefault();

    /// <summary>
    /// Returns a strongly typed enumeration of all selected DataSourceTableDataObject
    /// </summary>
    [ViewGeneratorIgnore]
    public IEnumerable<DataSourceTableDataObject> DataObjects => base.DataObjects?.Cast<DataSourceTableDataObject>() ?? Enumerable.Empty<DataSourceTableDataObject>();

    public ParameterMappingCollectionViewModel ParameterMappingCollectionViewModel { get; }

    /// <summary>
    /// False when nothing is selected, so the part-choice UI stays unsupported without a table.
    /// </summary>
    public bool IsPartChoiceMappingsSupported => DataObject?.IsPartChoiceMappingsSupported ?? false;

    public PartChoiceMappingCollectionViewModel PartChoiceMappingCollectionViewModel { get; }

    /// <summary>
    /// Null when nothing is selected. The source lists and the combo-box lookups below dereference
    /// it directly, so they need a selected table.
    /// </summary>
    public ServiceLocator ServiceLocator => DataObject?.ServiceLocator;

    public override bool NeedsDisplayObjectCount => false;

    protected override void OnReload()
    {
        // Selections are saved and the items cleared only when IsItems is true. The base reload
        // then swaps the data, and afterwards both collections are refreshed and their saved
        // selections put back.
        if (ParameterMappingCollectionViewModel.IsItems)
        {
            ParameterMappingCollectionViewModel.SaveSelectedItems();
            ParameterMappingCollectionViewModel.ClearItems();
        }

        if (PartChoiceMappingCollectionViewModel.IsItems)
        {
            PartChoiceMappingCollectionViewModel.SaveSelectedItems();
            PartChoiceMappingCollectionViewModel.ClearItems();
        }

        base.OnReload();

        ParameterMappingCollectionViewModel.NotifyPropertiesChanged();
        ParameterMappingCollectionViewModel.RestoreSelectedItems();
        PartChoiceMappingCollectionViewModel.NotifyPropertiesChanged();
        PartChoiceMappingCollectionViewModel.RestoreSelectedItems();
    }

    public ComponentTypeViewModel ComponentType
    {
        get
        {
            // The data object stores only an id string. Each read looks it up again by name in a
            // freshly fetched list of available types.
            var componentTypeId = GetDataObjectPropertyValue<string>();
            return ComponentTypeViewModel.FindByName(ComponentTypeSource, componentTypeId);
        }
        set
        {
            if (isComponentTypeChanging)
            {
                return;
            }

            try
            {
                isComponentTypeChanging = true;
                // Only a real type stores its Hrid. A null value, or an entry whose IsNoTemplate
                // is true, stores an empty string: for example, choosing the no-template entry
                // writes "" rather than that entry's Hrid.
                SetDataObjectPropertyValue(value?.IsNoTemplate == false ? value.Hrid : string.Empty);
                OnPropertyChanged();
            }
            finally
            {
                isComponentTypeChanging = false;
            }
        }
    }
    /// <summary>
    /// Rebuilt from the server data provider on every read, so each access fetches a new list.
    /// </summary>
    public List<ComponentTypeViewModel> ComponentTypeSource => ComponentTypeViewModel.GetAvailable(ServiceLocator.ServerDataProvider);
    public ComponentTemplateViewModel ComponentTemplate
    {
        get
        {
            var componentTemplateInfo = GetDataObjectPropertyValue<ComponentTemplateInfo>();
            // Matched by RevisionGuid, not by reference, because the list is rebuilt on each read.
            // A null stored value selects the first entry that has no template info, if there is
            // one.
            return ComponentTemplateSource.FirstOrDefault(vm =>
                componentTemplateInfo is null ? vm.ComponentTemplateInfo is null : vm.ComponentTemplateInfo?.RevisionGuid == componentTemplateInfo.RevisionGuid);
        }

        set
        {
            if (isComponentTemplateChanging)
            {
                return;
            }

            try
            {
                isComponentTemplateChanging = true;
                // A null value stores null template info.
                SetDataObjectPropertyValue(value?.ComponentTemplateInfo);
            }
            finally
            {
                isComponentTemplateChanging = false;
            }

            // Raised after the flag is cleared, unlike in ComponentType. A handler that sets
            // ComponentTemplate again during this notification is therefore not ignored.
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Like ComponentTypeSource, this list is fetched anew from the server on each access.
    /// </summary>
    public List<ComponentTemplateViewModel> ComponentTemplateSource => ComponentTemplateViewModel.GetAvailable(ServiceLocator.ServerDataProvider);

    public string KeyParameter
    {
        get => GetDataObjectPropertyValue<string>();
        set
        {
            if (isKeyParameterChanging)
            {
                return;
            }

            try
            {
                isKeyParameterChanging = true;
                SetDataObjectPropertyValue(value);
                OnPropertyChanged();
            }
            finally
            {
                isKeyParameterChanging = false;
            }
        }
    }

    /// <summary>
    /// Lists the current value first, then the sorted component parameters of the included mappings
    /// from the first selected table, leaving out "ID". For example, KeyParameter "Custom" with
    /// included parameters ID, Value and Code gives Custom, Code, Value.
    /// </summary>
    public string[] KeyParameterSource
    {
        get
        {
            List<string> result = new();

            // There's a property KeyParameter, add it here to support values created by the user.
            if (!string.IsNullOrEmpty(KeyParameter))
            {
                result.Add(KeyParameter);
            }

            // With no table selected, the null-conditional chain yields null and the ?? turns it
            // into an empty sequence, so only the current value, if any, is offered.
            result.AddRange(
                DataObjects.FirstOrDefault()?.ParameterMappings
                .Where(p => p.IsIncluded)
                .Select(p => p.ComponentParameter)
                .Where(p => p != "ID")
                .OrderBy(p => p)
                ?? Enumerable.Empty<string>()
            );

            return result.ToArray();
        }
    }

    public string FolderPath
    {
        get => GetDataObjectPropertyValue<string>();
        set
        {
            SetDataObjectPropertyValue(value);
            OnPropertyChanged();
        }
    }

    public LifeCycleDefinition LifeCycleDefinition
    {
        get => GetDataObjectPropertyValue<LifeCycleDefinition>();
        set
        {
            if (isLifeCycleDefinitionChanging)
            {
                return;
            }

            isLifeCycleDefinitionChanging = true;
            try
            {
                SetDataObjectPropertyValue(value);
                OnPropertyChanged();
            }
            finally
            {
                isLifeCycleDefinitionChanging = false;
            }
        }
    }

    public RevisionNamingScheme RevisionNamingScheme
    {
        get => GetDataObjectPropertyValue<RevisionNamingScheme>();
        set
        {
            if (isRevisionNamingSchemeChanging)
            {
                return;
            }

            isRevisionNamingSchemeChanging = true;
            try
            {
                SetDataObjectPropertyValue(value);
                OnPropertyChanged();
            }
            finally
            {
                isRevisionNamingSchemeChanging = false;
            }
        }
    }

    /// <summary>
    /// False when nothing is selected.
    /// </summary>
    public bool IsKeepLifecycleStateSupported => DataObject?.IsKeepLifecycleStateSupported ?? false;

    public bool KeepLifecycleState
    {
        get => GetDataObjectPropertyValue<bool>();
        set
        {
            if (isKeepLifecycleStateChanging)
            {
                return;
            }

            isKeepLifecycleStateChanging = true;
            try
            {
                SetDataObjectPropertyValue(value);
                OnPropertyChanged();
            }
            finally
            {
                isKeepLifecycleStateChanging = false;
            }
        }
    }

    #region Custom ComboBox editors
    /// <summary>
    /// Supplies the combo-box choices for LifeCycleDefinition and RevisionNamingScheme. Both
    /// lookups pass the same fixed id string to their manager; any other property falls back to the
    /// base list.
    /// </summary>
    public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
    {
        switch (prop.Name)
        {
            case nameof(LifeCycleDefinition):
                return ServiceLocator.ServerDataProvider.GetLifeCycleDefinitionManager().FindLifeCycleDefinitionList("CB3C11C4-E317-11DF-B822-12313F0024A2");

            case nameof(RevisionNamingScheme):
                return ServiceLocator.ServerDataProvider.GetRevisionNamingSchemeManager().FindRevisionNamingSchemeList("CB3C11C4-E317-11DF-B822-12313F0024A2");

            default:
                return base.GetPropertyPossibleValues(prop);
        }
    }
    #endregion

    #region Galaxy view commands
    public ICommand ExploreComponentTypeCommand { get; }
    public ICommand ExploreComponentTemplateCommand { get; }
    public ICommand ExploreComponentFolderPathCommand { get; }

    private void ExploreComponentTypeCommandExecute()
    {
        // A missing ServiceLocator yields null here, which the check below treats like a cancelled
        // choice.
        var family = ServiceLocator?.X2Interactor.ChooseComponentTypeFromServer();
        if (string.IsNullOrWhiteSpace(family))
        {
            return;
        }

        // The chosen name is resolved against a fresh list and assigned through the ComponentType
        // setter, so it is stored and announced like a user edit.
        ComponentType = ComponentTypeViewModel.FindByName(ComponentTypeSource, family);
    }

    /// <summary>
    /// The source list is refreshed if it changed, then the chosen template is matched against it
    /// by RevisionGuid and assigned.
    /// </summary>
    private void ExploreComponentTemplateCommandExecute()
    {
        bool isSourceChanged = false;
        var componentTemplateInfo = ServiceLocator?.X2Interactor.ChooseComponentTemplateFromServer(out isSourceChanged);
        if (componentTemplateInfo == null)
        {
            return;
        }

        if (isSourceChanged)
        {
            OnPropertyChanged(nameof(ComponentTemplateSource));
        }

        // If no entry has the chosen RevisionGuid, null is assigned, and the setter stores null
        // template info.
        ComponentTemplate = ComponentTemplateSource.FirstOrDefault(vm => vm.ComponentTemplateInfo?.RevisionGuid == componentTemplateInfo.RevisionGuid);
    }

    private void ExploreComponentFolderPathCommandExecute()
    {
        string folderPath = ServiceLocator.X2Interactor.ChooseFolderPathFromServer();

        // A cancelled or empty choice leaves the current folder path unchanged.
        if (string.IsNullOrEmpty(folderPath))
        {
            return;
        }

        FolderPath = folderPath;
    }

    #endregion

    #region Reset To Defaults

    /// <summary>
    /// Resets every selected table in turn. BeginUpdate and EndUpdate put the whole batch in one
    /// update, and the finally makes the refresh run even if a reset throws.
    /// </summary>
    private async void ResetToDefaultMessageHandler(ResetToDefaultMessage msg)
    {
        if (DataObjects is null)
        {
            return;
        }

        BeginUpdate();
        try
        {
            foreach (var dataSourceTableDataObject in DataObjects)
            {
                // Each table's reset is awaited before the next one starts, so resets never
                // overlap.
                await dataSourceTableDataObject.TableMapper.ResetMappingToDefault();
            }
        }
        finally
        {
            EndUpdate(true);
        }
    } 

    #endregion
}
