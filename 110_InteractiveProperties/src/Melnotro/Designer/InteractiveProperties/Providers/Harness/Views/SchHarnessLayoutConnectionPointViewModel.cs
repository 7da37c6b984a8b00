/*
 * View model for a harness layout connection point in the schematic property panel. Scalar
 * properties such as designator, position, rotation, colors, style and designator flags are read
 * and written by name through GetDataObjectPropertyValue and SetDataObjectPropertyValue on the
 * assigned data objects. It also owns child view models for connectors, parameters, associated
 * parts and physical models, which it builds in the constructor with itself as owner. A reload
 * runs the connector pass and then the parameter pass, and each pass keeps the user's selection
 * across the rebuild. Physical model changes go through the first data object only, which needs
 * footprint data that is fetched asynchronously for an associated part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using InteractiveProperties.Providers.Harness.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.UI.Contracts.Services;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.Properties;
using InteractiveProperties.Providers.Harness.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using Rt_Schematic;
using ModelType = InteractiveProperties.Providers.Harness.Views.ViewModels.Utils.ModelType;
using EnumsDescriptionUtils = InteractiveProperties.Providers.Harness.Views.ViewModels.EnumsDescriptionUtils;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
  /// <summary>
  /// Implements the associated-part, physical-model and parametrized-group source interfaces so
  /// that the child view models can ask this instance for data. The explicit DataObjects
  /// implementations hand back the same sequence, typed for each interface.
  /// </summary>
  [WarmUp]
  public class SchHarnessLayoutConnectionPointViewModel : SchGraphicalObjectViewModel, IAssociatedPartSource, ISchPhysicalModelSource, ISchParametrizedGroupViewModel
  {
    public Dictionary<THarnessLayoutConnectionPointStyle, string> HarnessLayoutConnectionPointStyleDescription => EnumsDescriptionUtils.HarnessLayoutConnectionPointStyleDescription;

    private readonly INavigationSchService navigationSchService;

    public HashSet<string> PreferredParameters { get; } = new HashSet<string>();

    private readonly SchParametersCollectionViewModel parametersViewModel;

    /// <summary>
    /// Set by OnDataObjectUnassigned and cleared at the end of OnReload. While it is set, OnReload
    /// does not put back the physical model type that was visible before.
    /// </summary>
    private bool dataObjectUnassigned = false;

    /// <summary>
    /// parametersViewModel and AddCommands must exist before ReloadCommandsTypes runs, because that
    /// method clears AddCommands and reads parametersViewModel.AddItemCommand.
    /// </summary>
    public SchHarnessLayoutConnectionPointViewModel(INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService, ILibraryHelperService libraryHelperService, IPcbFootprintService pcbFootprintService)
    {
      this.navigationSchService = navigationSchService;
      parametersViewModel = new SchParametersCollectionViewModel(this, navigationSchService, settingsService, analyticsService);
      ConnectorCollectionViewModel = new SchHarnessConnectorCollectionViewModel(this);
      AssociatedParts = new AssociatedPartsViewModel(this, libraryHelperService, pcbFootprintService);
      PhysicalModelViewModel = new SchHarnessPhysicalModelsWithComponentSelectorCollectionViewModel(this, this);
      AddCommands = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.MenuItem>();

      // Lets physical models that depend on an associated part be removed before the part itself
      // goes.
      AssociatedParts.OnBeforeAssociatedPartRemove += OnBeforeAssociatedPartRemove;

      ReloadCommandsTypes();
    }

    /// <summary>
    /// Read by property name from the data objects and cast. A null value stays null, but a value
    /// of another type throws InvalidCastException.
    /// </summary>
    public SchHarnessConnectionPointConnectorWrapperCollection Connectors => (SchHarnessConnectionPointConnectorWrapperCollection)GetDataObjectPropertyValue(nameof(Connectors));

    [HiddenForMultiselection]
    public SchHarnessConnectorCollectionViewModel ConnectorCollectionViewModel { get; }
    [HiddenForMultiselection]
    public SchHarnessPhysicalModelsWithComponentSelectorCollectionViewModel PhysicalModelViewModel { get; }

    /// <summary>
    /// Always false for connection points.
    /// </summary>
    public bool IsLocketByImportToConstraintManager => false;

    IEnumerable<IAssociatedPartsOwnerDataObject> IAssociatedPartSource.DataObjects => DataObjects;

    [HiddenForMultiselection]
    public AssociatedPartsViewModel AssociatedParts { get; }

    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
      return new List<Type>() { typeof(HarnessLayoutConnectionPointBehavior) };
    }

    /// <summary>
    /// Only Designator edits pass through BackspaceRemovalValueConverter; every other property gets
    /// null.
    /// </summary>
    public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
    {
      if (propertyName == nameof(Designator))
        return BackspaceRemovalValueConverter.Default;

      return null;
    }

    /// <summary>
    /// True only when the object is in none of the library, placing, primitive-defaults, dragging
    /// or dialog states.
    /// </summary>
    public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

    public override string DefaultFocusedPropertyName => nameof(Designator);

    /// <summary>
    /// The setter compares with the current value first, so assigning "CP1" when the designator is
    /// already "CP1" writes nothing and raises no PropertyChanged.
    /// </summary>
    public string Designator { get => (string)GetDataObjectPropertyValue(nameof(Designator)); set { if (!object.Equals(Designator, value)) { SetDataObjectPropertyValue(nameof(Designator), value); OnPropertyChanged(nameof(Designator)); } } }

    /// <summary>
    /// The base suspends first, then the connector collection, and ResumeCommands below keeps the
    /// same order.
    /// </summary>
    public override void SuspendCommands()
    {
      base.SuspendCommands();
      ConnectorCollectionViewModel.SuspendCommands();
    }

    public override void ResumeCommands()
    {
      base.ResumeCommands();
      ConnectorCollectionViewModel.ResumeCommands();
    }

    /// <summary>
    /// The visible model type is captured before the two reload passes because rebuilding the
    /// physical model view model can change it. It is written back only when no data object was
    /// unassigned since the last reload. After that, the connector AddItemCommand re-evaluates
    /// whether it can run, and the unassign flag is reset.
    /// </summary>
    protected override void OnReload()
    {
      ModelType? visibleType = PhysicalModelViewModel?.VisibleModelType;
      OnReloadConnectors();
      OnReloadParameters();
      if (visibleType != null && !dataObjectUnassigned)
        PhysicalModelViewModel.VisibleModelType = visibleType.Value;
      (ConnectorCollectionViewModel?.AddItemCommand as RelayCommand)?.RaiseCanExecuteChanged();
      dataObjectUnassigned = false;
    }

    /// <summary>
    /// Returns early while a connector is being edited, so the edit in progress is not thrown away.
    /// Existing items are cleared only when there are items, with their selection saved first.
    /// Associated parts are then reloaded before base.OnReload, so the rebuilt connectors and
    /// physical models can see current parts. Selection in both collections is restored after the
    /// change notifications.
    /// </summary>
    private void OnReloadConnectors()
    {
      if (ConnectorCollectionViewModel.IsEditing)
        return;
      if (ConnectorCollectionViewModel.IsItems)
      {
        ConnectorCollectionViewModel.SaveSelectedItems();
        ConnectorCollectionViewModel.ClearItems();
      }
      AssociatedParts.Reload();
      base.OnReload();
      ConnectorCollectionViewModel.NotifyPropertiesChanged();
      ConnectorCollectionViewModel.RestoreSelectedItems();
      if (PhysicalModelViewModel != null)
      {
        PhysicalModelViewModel.SaveSelectedItems();
        PhysicalModelViewModel.NotifyPropertiesChanged();
        PhysicalModelViewModel.RestoreSelectedItems();
      }
    }

    /// <summary>
    /// Follows the same save, clear, reload, notify and restore sequence as the connector pass, and
    /// also skips while a parameter is being edited. base.OnReload runs again here, and at the end
    /// the add-command menu is rebuilt.
    /// </summary>
    private void OnReloadParameters()
    {

      if (parametersViewModel != null && parametersViewModel.IsEditing)
        return;
      if (parametersViewModel != null && parametersViewModel.IsItems)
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

    /// <summary>
    /// Connector item wrappers are disposed right after the base cleanup.
    /// </summary>
    public override void ImmediateCleanupWrappers()
    {
      base.ImmediateCleanupWrappers();
      ConnectorCollectionViewModel.DisposeItems(null);
    }

    public bool IsModelAvailable => true;

    /// <summary>
    /// Comes from the first data object only, and is null when no data objects are assigned.
    /// </summary>
    public IEnumerable<SchPhysicalModelWrapper> PhysicalModels => DataObjects?.FirstOrDefault()?.PhysicalModels;

    /// <summary>
    /// Returns null when there is no data object, because the null-conditional calls fall through.
    /// </summary>
    public ISch_ImageParameter CreateImageParameter()
    {
      var dataObject = DataObjects?.FirstOrDefault();
      return dataObject?.CreateImageParameter();
    }

    /// <summary>
    /// If associatedPart is null, the first data object is asked to add one, and when that returns
    /// true the last entry in AssociatedParts.AssociatedParts is taken as the new part. The method
    /// returns null when there is still no part, when no footprint data comes back, or when the
    /// parameter is not an ISchImageParameter. Otherwise the footprint path, pattern, managed flag,
    /// part name and part unique id are written inside the callback passed to the data object's
    /// UpdatePhysicalModel, after datamodelSetter has run.
    /// </summary>
    public async Task<ISch_ImageParameter> UpdatePhysicalModel(ISch_ImageParameter parameter, bool isMainModel, SchHarnessAssociatedPartWrapper associatedPart, Action datamodelSetter)
    {
      if (associatedPart == null)
        if (DataObjects?.FirstOrDefault()?.AddAssociatedPart() ?? false)
          associatedPart = AssociatedParts.AssociatedParts.LastOrDefault();
      if (associatedPart == null)
        return null;

      var footprintData = await AssociatedParts.GetFootprintDataAsync(associatedPart);

      if (footprintData == null)
        return null;
      // When no parameter is passed, a new image parameter is created and marked as the main
      // model.
      if (parameter == null)
      {
        parameter = CreateImageParameter();
        (parameter as SCHInterfaces.ISchImageParameter)?.SetState_IsMainModel(true);
      }
      if (parameter is SCHInterfaces.ISchImageParameter schImageParameter)
      {
        return DataObjects?.FirstOrDefault()?.UpdatePhysicalModel(parameter, () =>
        {
          datamodelSetter();
          schImageParameter.SetState_LibraryPath(footprintData.FilePath);
          schImageParameter.SetState_ModelName(footprintData.Pattern);
          schImageParameter.SetState_IsModelManaged(footprintData.IsManaged);
          schImageParameter.SetState_ViewName(associatedPart.PartName);
          schImageParameter.SetState_AssociatedPartUniqueId(associatedPart.Part.GetState_UniqueId());
        });
      }
      return null;
    }

    public void RemovePhysicalModel(SchPhysicalModelWrapper parameter)
    {
      DataObjects?.FirstOrDefault()?.RemovePhysicalModel(parameter);
    }

    /// <summary>
    /// Compares by reference, so only physical model view models whose selected associated part
    /// wrapper is this exact instance are removed. An equal-looking but different wrapper is kept.
    /// </summary>
    private void OnBeforeAssociatedPartRemove(SchHarnessAssociatedPartWrapper associatedPart)
    {
      foreach (SchHarnessPhysicalModelViewModelBase vm in PhysicalModelViewModel.PhysicalModels)
      {
        if (vm is SchHarnessPhysicalModelWithAssociatedPartsSourceViewModel wrapperVM 
          && ReferenceEquals(wrapperVM.SelectedAssociatedPart.AssociatedPartWrapper, associatedPart))
        {
          RemovePhysicalModel(wrapperVM.PhysicalModel);
        }
      }
    }

    /// <summary>
    /// Both capabilities are turned off for connection points.
    /// </summary>
    public bool CanShowLessParameters => false;

    public bool CanAddParametersToFavorite => false;

    private ICommand navigateToObjectCommand;
    /// <summary>
    /// Created on first access and reused after that. The command parameter is the property name to
    /// navigate by.
    /// </summary>
    public ICommand NavigateToObjectCommand => navigateToObjectCommand ??= new RelayCommand<string>(NavigateToProperty);

    /// <summary>
    /// Passes every assigned data object, not only the first, together with the property name.
    /// </summary>
    private void NavigateToProperty(string propertyName)
    {
      navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
    }

    IEnumerable<ISchParametrizedGroupDataObject> ISchParametrizedGroupViewModel.DataObjects => DataObjects;

    [ViewGeneratorIgnore]
    public SchParameterWrapperCollection Parameters => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(Parameters));

    [HiddenForMultiselectionDissimilarObjects]
    public SchParametersCollectionViewModel ParametersViewModel => parametersViewModel;

    public System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.MenuItem> AddCommands { get; }

    /// <summary>
    /// Clears AddCommands and re-adds a single "Parameter" menu item, so the menu always points at
    /// parametersViewModel's current AddItemCommand.
    /// </summary>
    private void ReloadCommandsTypes()
    {
      AddCommands.Clear();
      AddCommands.Add(new System.Windows.Controls.MenuItem() { Header = "Parameter", Command = parametersViewModel.AddItemCommand });
    }

    /// <summary>
    /// The flag only takes effect on the next OnReload, which keeps the previous visible model type
    /// from being restored.
    /// </summary>
    public override void OnDataObjectUnassigned(IDataObject dataObject)
    {
      base.OnDataObjectUnassigned(dataObject);
      dataObjectUnassigned = true;
    }

    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SchHarnessLayoutConnectionPointDataObject);

    /// <summary>
    /// The getter casts each element lazily. The setter compares references and raises
    /// PropertyChanged only when a different sequence instance is assigned.
    /// </summary>
    [ViewGeneratorIgnore]
    public IEnumerable<SchHarnessLayoutConnectionPointDataObject> DataObjects { get => DataObjectsInternal?.Cast<SchHarnessLayoutConnectionPointDataObject>(); set { if (DataObjectsInternal != value) { DataObjectsInternal = value; OnPropertyChanged(nameof(DataObjects)); } } }

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => Resources.ConnectionPointText;
    /// <summary>
    /// The supress flag ignores a nested assignment to X made while SetX is still running, for
    /// example from a change notification. The finally block clears the flag even if SetX throws,
    /// so later assignments still go through. Y, Rotation, Color, Style, BorderColor, AreaColor,
    /// DesignatorVisible and DesignatorLocked use the same guard with their own flags.
    /// </summary>
    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> X
    {
      get => GetX();
      set
      {
        if (!supressX)
        {
          try
          {
            supressX = true;
            SetX(value);
          }
          finally
          {
            supressX = false;
          }
        }
      }
    }
    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> Y
    {
      get => GetY();
      set
      {
        if (!supressY)
        {
          try
          {
            supressY = true;
            SetY(value);
          }
          finally
          {
            supressY = false;
          }
        }
      }
    }
    public TRotationBy90 Rotation
    {
      get => GetRotation();
      set
      {
        if (!supressRotation)
        {
          try
          {
            supressRotation = true;
            SetRotation(value);
          }
          finally
          {
            supressRotation = false;
          }
        }
      }
    }
    public uint Color
    {
      get => GetColor();
      set
      {
        if (!supressColor)
        {
          try
          {
            supressColor = true;
            SetColor(value);
          }
          finally
          {
            supressColor = false;
          }
        }
      }
    }
    public THarnessLayoutConnectionPointStyle Style
    {
      get => GetStyle();
      set
      {
        if (!supressStyle)
        {
          try
          {
            supressStyle = true;
            SetStyle(value);
          }
          finally
          {
            supressStyle = false;
          }
        }
      }
    }
    /// <summary>
    /// Read-only: there is no setter and no supress flag for Font.
    /// </summary>
    public SchFontWrapper Font => GetFont();
    public uint BorderColor
    {
      get => GetBorderColor();
      set
      {
        if (!supressBorderColor)
        {
          try
          {
            supressBorderColor = true;
            SetBorderColor(value);
          }
          finally
          {
            supressBorderColor = false;
          }
        }
      }
    }
    public uint AreaColor
    {
      get => GetAreaColor();
      set
      {
        if (!supressAreaColor)
        {
          try
          {
            supressAreaColor = true;
            SetAreaColor(value);
          }
          finally
          {
            supressAreaColor = false;
          }
        }
      }
    }
    public bool DesignatorVisible
    {
      get => GetDesignatorVisible();
      set
      {
        if (!supressDesignatorVisible)
        {
          try
          {
            supressDesignatorVisible = true;
            SetDesignatorVisible(value);
          }
          finally
          {
            supressDesignatorVisible = false;
          }
        }
      }
    }
    public bool DesignatorLocked
    {
      get => GetDesignatorLocked();
      set
      {
        if (!supressDesignatorLocked)
        {
          try
          {
            supressDesignatorLocked = true;
            SetDesignatorLocked(value);
          }
          finally
          {
            supressDesignatorLocked = false;
          }
        }
      }
    }

    /// <summary>
    /// One re-entrancy flag for each settable property, so a guard on one property never blocks
    /// another.
    /// </summary>
    private bool supressX;

    private bool supressY;

    private bool supressRotation;

    private bool supressColor;

    private bool supressStyle;

    private bool supressBorderColor;

    private bool supressAreaColor;

    private bool supressDesignatorVisible;

    private bool supressDesignatorLocked;

    #region CoreProperties
    /// <summary>
    /// Returns null when no data objects are assigned. Otherwise the stored value must be a boxed
    /// int, because it is unboxed to int before being converted to SmartNumericValue&lt;int&gt;.
    /// </summary>
    private SmartNumericValue<int> GetX()
    {
      if (DataObjectsInternal == null)
        return null;
      return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
    }

    /// <summary>
    /// Writes to the data objects and then raises PropertyChanged for X on every call, because this
    /// path has no equality check.
    /// </summary>
    private void SetX(SmartNumericValue<int> newValue)
    {
      SetDataObjectPropertyValue(nameof(X), newValue);
      OnPropertyChanged(nameof(X));
    }

    private SmartNumericValue<int> GetY()
    {
      if (DataObjectsInternal == null)
        return null;
      return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
    }

    private void SetY(SmartNumericValue<int> newValue)
    {
      SetDataObjectPropertyValue(nameof(Y), newValue);
      OnPropertyChanged(nameof(Y));
    }

    /// <summary>
    /// Returns 0 as the enum value when no data objects are assigned, and the color, style and flag
    /// getters below fall back to 0 or false in the same way.
    /// </summary>
    private TRotationBy90 GetRotation()
    {
      if (DataObjectsInternal == null)
        return 0;
      return (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
    }

    private void SetRotation(TRotationBy90 newValue)
    {
      SetDataObjectPropertyValue(nameof(Rotation), newValue);
      OnPropertyChanged(nameof(Rotation));
    }

    private uint GetColor()
    {
      if (DataObjectsInternal == null)
        return 0;
      return (uint)GetDataObjectPropertyValue(nameof(Color));
    }

    private void SetColor(uint newValue)
    {
      SetDataObjectPropertyValue(nameof(Color), newValue);
      OnPropertyChanged(nameof(Color));
    }

    private THarnessLayoutConnectionPointStyle GetStyle()
    {
      if (DataObjectsInternal == null)
        return 0;
      return (THarnessLayoutConnectionPointStyle)GetDataObjectPropertyValue(nameof(Style));
    }

    private void SetStyle(THarnessLayoutConnectionPointStyle newValue)
    {
      SetDataObjectPropertyValue(nameof(Style), newValue);
      OnPropertyChanged(nameof(Style));
    }

    /// <summary>
    /// Returns null when no data objects are assigned, like GetX.
    /// </summary>
    private SchFontWrapper GetFont()
    {
      if (DataObjectsInternal == null)
        return null;
      return (SchFontWrapper)GetDataObjectPropertyValue(nameof(Font));
    }

    private uint GetBorderColor()
    {
      if (DataObjectsInternal == null)
        return 0;
      return (uint)GetDataObjectPropertyValue(nameof(BorderColor));
    }

    private void SetBorderColor(uint newValue)
    {
      SetDataObjectPropertyValue(nameof(BorderColor), newValue);
      OnPropertyChanged(nameof(BorderColor));
    }

    private uint GetAreaColor()
    {
      if (DataObjectsInternal == null)
        return 0;
      return (uint)GetDataObjectPropertyValue(nameof(AreaColor));
    }

    private void SetAreaColor(uint newValue)
    {
      SetDataObjectPropertyValue(nameof(AreaColor), newValue);
      OnPropertyChanged(nameof(AreaColor));
    }

    /// <summary>
    /// Unboxes straight to bool, so the stored value must be a boxed bool when data objects exist.
    /// </summary>
    private bool GetDesignatorVisible()
    {
      if (DataObjectsInternal == null)
        return false;
      return (bool)GetDataObjectPropertyValue(nameof(DesignatorVisible));
    }

    private void SetDesignatorVisible(bool newValue)
    {
      SetDataObjectPropertyValue(nameof(DesignatorVisible), newValue);
      OnPropertyChanged(nameof(DesignatorVisible));
    }

    private bool GetDesignatorLocked()
    {
      if (DataObjectsInternal == null)
        return false;
      return (bool)GetDataObjectPropertyValue(nameof(DesignatorLocked));
    }

    private void SetDesignatorLocked(bool newValue)
    {
      SetDataObjectPropertyValue(nameof(DesignatorLocked), newValue);
      OnPropertyChanged(nameof(DesignatorLocked));
    }
    #endregion
  }
}
