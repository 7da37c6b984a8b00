/*
 * Presents one or more selected schematic wires as a single property-panel view model. Scalar wire
 * properties are read and written through the base GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue helpers over the DataObjects set. Rule and parameter edits either go
 * to every data object or act on the first one and then copy to the rest. Four nested collection
 * view models take this instance as their source and are suspended, resumed, cleared and refreshed
 * in step with it. The AddCommands menu is rebuilt after construction and after each OnReload, so
 * its Rule entry follows the current constraint-manager lock state.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SCH.Views.Behaviors;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using static InteractiveProperties.Providers.SCH.Views.Properties.Resources;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

[WarmUp]
[MarkPropertiesToViewUpdate]
public class SchWireViewModel : SchPolygonViewModel, INetParametersSource, IConstraintParametersSource
{
    #region Behavior support
    /// <summary>
    /// Builds a fresh list on each call that names the location, net parameters and polygon
    /// behaviors for this view model.
    /// </summary>
    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        // we need to call base behavior types because 
        // they bring in functionality we need for Wires
        // if for some reason in the future we don't, we need to
        // fix up the required behavior types in Wire ViewModel
        // and Poly as needed
        return new List<Type>
        {
                typeof(SchLocationBehavior),
                typeof(SchNetParametersBehavior),
                typeof (SchPolygonBehavior)
        };
    }

    #endregion

    /// <summary>
    /// The nested collection view models receive this instance as their source; AddCommands must
    /// exist and the nested view models must already be created before ReloadCommandsTypes runs,
    /// because it reads their AddItemCommand properties.
    /// </summary>
    public SchWireViewModel(INavigationSchService navigationSchService, IAnalyticsService analyticsService)
    {
        NetClassesCollectionViewModel = new SchNetClassesCollectionViewModel(this, navigationSchService, analyticsService);
        NetParametersCollectionViewModel = new SchNetParametersCollectionViewModel(this, navigationSchService, analyticsService);
        NetRulesCollectionViewModel = new SchNetRulesCollectionViewModel(this, navigationSchService, analyticsService);
        ConstraintNetPropertiesCollectionViewModel = new SchDirectiveConstraintManagerRulesCollectionViewModel(this);
        AddCommands = new ObservableCollection<MenuItem>();
        ReloadCommandsTypes();
    }

    [UseInViewUpdate]
    public bool IsReadOnly => GetIsReadOnly();

    /// <summary>
    /// Casts whatever the base helper returns for the named SchWireDataObject property; a value of
    /// any other type makes the cast throw.
    /// </summary>
    public SchParameterWrapperCollection NetParameters => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(SchWireDataObject.NetParameters));
    public SchParameterWrapperCollection NetRules => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(SchWireDataObject.NetRules));
    public SchParameterWrapperCollection NetClasses => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(SchWireDataObject.NetClasses));
    /// <summary>
    /// Uses the plural GetDataObjectsPropertyValues and casts each element lazily, so a wrong
    /// element type fails only when the sequence is enumerated.
    /// </summary>
    public IEnumerable<ConstraintParameterWrapperCollection> ConstraintNetProperties => GetDataObjectsPropertyValues(nameof(SchWireDataObject.ConstraintNetProperties)).Cast<ConstraintParameterWrapperCollection>();

    /// <summary>
    /// Only the first data object handles the rule; when there are no data objects the result is
    /// null.
    /// </summary>
    public ConstraintRuleWrapper AddOrUpdateConstraintRule(ConstraintRuleWrapper constraintParameterWrapper)
    {
        return DataObjects.FirstOrDefault()?.AddOrUpdateConstraintRule(constraintParameterWrapper);
    }

    /// <summary>
    /// Validation asks only the first data object and reports false when there is none.
    /// </summary>
    public bool IsConstraintClassNameValid(string newName)
    {
        return DataObjects.FirstOrDefault()?.IsConstraintClassNameValid(newName) ?? false;
    }

    [UseInViewUpdate]
    public bool IsPhysicalNameDefined => IsPropertyValueDefined(nameof(PhysicalName));
    [UseInViewUpdate]
    public bool IsNetNameDefined => IsPropertyValueDefined(nameof(NetName));
    [UseInViewUpdate]
    public bool IsDifferentialPairDefined => IsPropertyValueDefined(nameof(DifferentialPair));

    [ViewGeneratorIgnore]
    public bool IsLocketByImportToConstraintManager => DataObjects?.Any(wireDataObject => wireDataObject.IsLocketByImportToConstraintManager) ?? true;
    
    /// <summary>
    /// Adds the parameter to every data object and returns the wrapper created by the last one;
    /// returns null when there are no data objects.
    /// </summary>
    public SchParameterWrapper AddParameter(string name, string value)
    {
        SchParameterWrapper ret = null;
        foreach (SchWireDataObject dataObject in DataObjects)
        {
            ret = dataObject.AddParameter(name, value);
        }

        return ret;
    }

    /// <summary>
    /// Creates an empty-valued "Rule" parameter on the first wire and lets that wire edit it; a
    /// cancelled edit removes it again and yields null.
    /// </summary>
    public SchParameterWrapper AddRule()
    {
        SchWireDataObject mainWire = DataObjects.FirstOrDefault();
        SchParameterWrapper newWrapper = mainWire?.AddParameter("Rule", string.Empty);

        if (newWrapper == null)
        {
            return newWrapper;
        }

        if (!mainWire.EditRule(newWrapper))
        {
            mainWire.RemoveWrapper(newWrapper);
            return null;
        }

        // On success the first wire's own wrapper is returned and every other wire receives a copy
        // through AddParameterCopy; the first wire is skipped by reference so it does not get the
        // rule twice.
        foreach (SchWireDataObject dataObject in DataObjects)
        {
            if (ReferenceEquals(mainWire, dataObject))
            {
                continue;
            }

            dataObject.AddParameterCopy(newWrapper);
        }
        return newWrapper;
    }

    /// <summary>
    /// The &amp;= operator does not short-circuit, so EditRule runs on every data object even after
    /// one returns false; with no data objects the result is true.
    /// </summary>
    public bool EditRule(SchParameterWrapper parameter)
    {
        bool wasEdited = true;
        foreach (SchWireDataObject dataObject in DataObjects)
        {
            wasEdited &= dataObject.EditRule(parameter);
        }
        if (!wasEdited)
        {
            return false;
        }
        // After a successful edit the power-net and high-speed values are announced again so views
        // re-read them.
        OnPropertyChanged(nameof(PowerNetValue));
        OnPropertyChanged(nameof(HighSpeedValue));
        return true;
    }

    /// <summary>
    /// Fixed tooltip text attached to every item that ReloadCommandsTypes builds.
    /// </summary>
    public string WireDisabledSettingText
    {
        get
        {
            return "To use this setting, attach a Parameter Set directly to the Wire";
        }
    }

    /// <summary>
    /// Passes the same wrapper instance to every data object for removal.
    /// </summary>
    public void RemoveWrapper(SchParameterWrapper wrapper)
    {
        foreach (SchWireDataObject dataObject in DataObjects)
        {
            dataObject.RemoveWrapper(wrapper);
        }
    }

    #region Nested ViewModels

    [HiddenWhenPlacing]
    public SchNetClassesCollectionViewModel NetClassesCollectionViewModel { get; }
    [HiddenWhenPlacing]
    public SchNetParametersCollectionViewModel NetParametersCollectionViewModel { get; }
    [HiddenWhenPlacing]
    public SchNetRulesCollectionViewModel NetRulesCollectionViewModel { get; }
    [HiddenWhenPlacing]
    public SchDirectiveConstraintManagerRulesCollectionViewModel ConstraintNetPropertiesCollectionViewModel { get; }

    /// <summary>
    /// Suspend and resume forward to all four nested collection view models after the base class,
    /// keeping their command state in step.
    /// </summary>
    public override void SuspendCommands()
    {
        base.SuspendCommands();
        NetClassesCollectionViewModel.SuspendCommands();
        NetParametersCollectionViewModel.SuspendCommands();
        NetRulesCollectionViewModel.SuspendCommands();
        ConstraintNetPropertiesCollectionViewModel.SuspendCommands();
    }

    public override void ResumeCommands()
    {
        base.ResumeCommands();
        NetClassesCollectionViewModel.ResumeCommands();
        NetParametersCollectionViewModel.ResumeCommands();
        NetRulesCollectionViewModel.ResumeCommands();
        ConstraintNetPropertiesCollectionViewModel.ResumeCommands();
    }

    protected override void OnReload()
    {
        // Each nested collection that holds items saves its selection before clearing, so the
        // selection can be restored after the base reload has run.
        if (NetClassesCollectionViewModel.IsItems)
        {
            NetClassesCollectionViewModel.SaveSelectedItems();
            NetClassesCollectionViewModel.ClearItems();
        }

        if (NetParametersCollectionViewModel.IsItems)
        {
            NetParametersCollectionViewModel.SaveSelectedItems();
            NetParametersCollectionViewModel.ClearItems();
        }

        if (NetRulesCollectionViewModel.IsItems)
        {
            NetRulesCollectionViewModel.SaveSelectedItems();
            NetRulesCollectionViewModel.ClearItems();
        }

        if (ConstraintNetPropertiesCollectionViewModel.IsItems)
        {
            ConstraintNetPropertiesCollectionViewModel.SaveSelectedItems();
            ConstraintNetPropertiesCollectionViewModel.ClearItems();
        }

        // The base reload must run between clearing and notifying; the lock flag is then announced
        // again because GetAddRuleCommand reads it when the menu is rebuilt below.
        base.OnReload();

        OnPropertyChanged(nameof(IsLocketByImportToConstraintManager));

        NetClassesCollectionViewModel.NotifyPropertiesChanged();
        NetParametersCollectionViewModel.NotifyPropertiesChanged();
        NetRulesCollectionViewModel.NotifyPropertiesChanged();
        ConstraintNetPropertiesCollectionViewModel.NotifyPropertiesChanged();

        // Selections are restored only after each collection has raised its change notifications.
        NetClassesCollectionViewModel.RestoreSelectedItems();
        NetParametersCollectionViewModel.RestoreSelectedItems();
        NetRulesCollectionViewModel.RestoreSelectedItems();
        ConstraintNetPropertiesCollectionViewModel.RestoreSelectedItems();
        // Rebuilds AddCommands so the Rule item picks the command that matches the current lock
        // state.
        ReloadCommandsTypes();
    }

    public override void ImmediateCleanupWrappers()
    {
        // Disposes the items of the net classes, parameters and rules collections before the base
        // cleanup runs.
        NetClassesCollectionViewModel.DisposeItems();
        NetParametersCollectionViewModel.DisposeItems();
        NetRulesCollectionViewModel.DisposeItems();
        base.ImmediateCleanupWrappers();
    }
    #endregion

    /// <summary>
    /// Created once in the constructor and then cleared and refilled in place, so bindings to this
    /// collection see changes rather than a new instance.
    /// </summary>
    public ObservableCollection<MenuItem> AddCommands { get; }

    private void ReloadCommandsTypes()
    {
        // Clears first so that repeated calls replace the three items instead of appending to
        // them.
        AddCommands.Clear();
        AddCommands.Add(new MenuItem
        {
            Header = NetClassText,
            Command = NetClassesCollectionViewModel.AddItemCommand,
            ToolTip = WireDisabledSettingText
        });
        AddCommands.Add(new MenuItem
        {
            Header = ParameterText,
            Command = NetParametersCollectionViewModel.AddItemCommand,
            ToolTip = WireDisabledSettingText
        });
        // The Rule item's command is chosen at this moment, so it changes only when this method
        // runs again.
        AddCommands.Add(new MenuItem
        {
            Header = RuleText,
            Command = GetAddRuleCommand(),
            ToolTip = WireDisabledSettingText
        });

        // Tooltips are enabled only while IsReadOnly is true, and ShowOnDisabled lets them appear
        // even when the item is disabled.
        foreach (var menuItem in AddCommands)
        {
            ToolTipService.SetShowOnDisabled(menuItem, true);
            ToolTipService.SetIsEnabled(menuItem, IsReadOnly);
        }
    }

    private ICommand GetAddRuleCommand()
    {
        // When any wire is locked by import, or DataObjects is null, rules are added through the
        // constraint-manager collection; otherwise they go through the net rules collection.
        return IsLocketByImportToConstraintManager ? ConstraintNetPropertiesCollectionViewModel.AddItemCommand : NetRulesCollectionViewModel.AddItemCommand;
    }

    public IEnumerable<Contract.INetParametersSource> GetNetParametersSources()
    {
        // Each SchWireDataObject is returned as a Contract.INetParametersSource through
        // IEnumerable covariance; the result is null when DataObjects is null.
        return DataObjects;
    }

    private bool GetIsReadOnly()
    {
        // Read-only if any wire is read-only, and also when DataObjects is null.
        return DataObjects?.Any(wireDataObject => wireDataObject.IsReadOnly) ?? true;
    }

    #region SchElementDataObject

    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SchWireDataObject);

    [ViewGeneratorIgnore]
    public new IEnumerable<SchWireDataObject> DataObjects
    {
        get => base.DataObjectsInternal?.Cast<SchWireDataObject>();
        set
        {
            // Assigning the sequence already held skips both the write and the change
            // notification.
            if (base.DataObjectsInternal == value)
            {
                return;
            }

            base.DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    #endregion

    #region DisplayName

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => "Wire";

    #endregion

    #region Public Wire Properties
    /// <summary>
    /// The setter is guarded by supressPhysicalColor: while SetPhysicalColor and its
    /// PropertyChanged run, any nested set of this property returns at once, and the finally clears
    /// the flag even if the write throws.
    /// </summary>
    [UseInViewUpdate]
    public uint PhysicalColor
    {
        get => GetPhysicalColor();
        set
        {
            if (supressPhysicalColor)
            {
                return;
            }
            try
            {
                supressPhysicalColor = true;
                SetPhysicalColor(value);
            }
            finally
            {
                supressPhysicalColor = false;
            }
        }
    }

    [UseInViewUpdate]
    public string PhysicalName => GetPhysicalName();

    [UseInViewUpdate]
    public string NetName => GetNetName();

    [UseInViewUpdate]
    public string DifferentialPair => GetDifferentialPair();

    /// <summary>
    /// Same re-entrancy guard as PhysicalColor, using supressHighSpeed.
    /// </summary>
    [UseInViewUpdate]
    public bool HighSpeed
    {
        get => GetHighSpeed();
        set
        {
            if (supressHighSpeed)
            {
                return;
            }
            try
            {
                supressHighSpeed = true;
                SetHighSpeed(value);
            }
            finally
            {
                supressHighSpeed = false;
            }
        }
    }

    /// <summary>
    /// Same guard pattern, using supressPowerNet.
    /// </summary>
    [UseInViewUpdate]
    public bool PowerNet
    {
        get => GetPowerNet();
        set
        {
            if (supressPowerNet)
            {
                return;
            }
            try
            {
                supressPowerNet = true;
                SetPowerNet(value);
            }
            finally
            {
                supressPowerNet = false;
            }
        }
    }

    /// <summary>
    /// Same guard pattern, using supressPowerNetValue.
    /// </summary>
    [ConverterType("ValueWithSIPrefixesConverter")]
    [HiddenWhenPlacing]
    [UseInViewUpdate]
    public SmartNumericValue<double> PowerNetValue
    {
        get => GetPowerNetValue();
        set
        {
            if (supressPowerNetValue)
            {
                return;
            }

            try
            {
                supressPowerNetValue = true;
                SetPowerNetValue(value);
            }
            finally
            {
                supressPowerNetValue = false;
            }
        }
    }

    /// <summary>
    /// Same guard pattern, using supressHighSpeedValue.
    /// </summary>
    [ConverterType("ValueWithSIPrefixesConverter")]
    [HiddenWhenPlacing]
    [UseInViewUpdate]
    public SmartNumericValue<double> HighSpeedValue
    {
        get => GetHighSpeedValue();
        set
        {
            if (supressHighSpeedValue)
            {
                return;
            }
            try
            {
                supressHighSpeedValue = true;
                SetHighSpeedValue(value);
            }
            finally
            {
                supressHighSpeedValue = false;
            }
        }
    }

    [UseInViewUpdate]
    public bool IsPhysicalColorReadOnly => GetIsPhysicalColorReadOnly();

    /// <summary>
    /// Returns 0 when no data objects are set; otherwise it unboxes the helper's value, which must
    /// be a boxed uint for the cast to succeed.
    /// </summary>
    private uint GetPhysicalColor()
    {
        if (DataObjectsInternal == null)
        {
            return 0U;
        }
        return (uint)GetDataObjectPropertyValue(nameof(SchWireDataObject.PhysicalColor));
    }

    /// <summary>
    /// Re-entrancy flag for the PhysicalColor setter; the same pattern repeats for the other
    /// settable properties below.
    /// </summary>
    private bool supressPhysicalColor = false;

    /// <summary>
    /// Writes through the base helper, then raises PropertyChanged while the caller's guard flag is
    /// still set.
    /// </summary>
    private void SetPhysicalColor(uint newValue)
    {
        SetDataObjectPropertyValue(nameof(SchWireDataObject.PhysicalColor), newValue);
        OnPropertyChanged(nameof(PhysicalColor));
    }

    /// <summary>
    /// The string getters return null instead of reading when no data objects are set.
    /// </summary>
    private string GetPhysicalName()
    {
        if (DataObjectsInternal == null)
        {
            return null;
        }
        return (string)GetDataObjectPropertyValue(nameof(SchWireDataObject.PhysicalName));
    }

    private string GetNetName()
    {
        if (DataObjectsInternal == null)
        {
            return null;
        }
        return (string)GetDataObjectPropertyValue(nameof(SchWireDataObject.NetName));
    }

    private string GetDifferentialPair()
    {
        if (DataObjectsInternal == null)
        {
            return null;
        }
        return (string)GetDataObjectPropertyValue(nameof(SchWireDataObject.DifferentialPair));
    }

    /// <summary>
    /// False when no data objects are set; otherwise the value must be a boxed bool.
    /// </summary>
    private bool GetHighSpeed()
    {
        if (DataObjectsInternal == null)
        {
            return false;
        }
        return (bool)GetDataObjectPropertyValue(nameof(SchWireDataObject.HighSpeed));
    }

    private bool supressHighSpeed = false;

    private void SetHighSpeed(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(SchWireDataObject.HighSpeed), newValue);
        OnPropertyChanged(nameof(HighSpeed));
    }

    private bool GetPowerNet()
    {
        if (DataObjectsInternal == null)
        {
            return false;
        }
        return (bool)GetDataObjectPropertyValue(nameof(SchWireDataObject.PowerNet));
    }

    private bool supressPowerNet;

    private void SetPowerNet(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(SchWireDataObject.PowerNet), newValue);
        OnPropertyChanged(nameof(PowerNet));
    }

    /// <summary>
    /// Null when no data objects are set; otherwise it unboxes to double and then converts through
    /// SmartNumericValue&lt;double&gt;'s conversion from double, so the stored value must be a
    /// boxed double.
    /// </summary>
    private SmartNumericValue<double> GetPowerNetValue()
    {
        if (DataObjectsInternal == null)
        {
            return null;
        }
        return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(SchWireDataObject.PowerNetValue));
    }

    private bool supressPowerNetValue;

    private void SetPowerNetValue(SmartNumericValue<double> newValue)
    {
        SetDataObjectPropertyValue(nameof(SchWireDataObject.PowerNetValue), newValue);
        OnPropertyChanged(nameof(PowerNetValue));
    }

    /// <summary>
    /// Takes the same unbox-and-convert path as GetPowerNetValue.
    /// </summary>
    private SmartNumericValue<double> GetHighSpeedValue()
    {
        if (DataObjectsInternal == null)
        {
            return null;
        }
        return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(SchWireDataObject.HighSpeedValue));
    }

    private bool supressHighSpeedValue;

    private void SetHighSpeedValue(SmartNumericValue<double> newValue)
    {
        SetDataObjectPropertyValue(nameof(SchWireDataObject.HighSpeedValue), newValue);
        OnPropertyChanged(nameof(HighSpeedValue));
    }

    /// <summary>
    /// Reports false, meaning editable, when no data objects are set.
    /// </summary>
    private bool GetIsPhysicalColorReadOnly()
    {
        if (DataObjectsInternal == null)
        {
            return false;
        }
        return (bool)GetDataObjectPropertyValue(nameof(SchWireDataObject.IsPhysicalColorReadOnly));
    }

    #endregion
}
