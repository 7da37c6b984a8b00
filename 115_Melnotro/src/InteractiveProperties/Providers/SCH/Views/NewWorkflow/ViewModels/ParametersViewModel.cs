/*
 * A view model that lists the parameters of the checked data objects and lets the user add,
 * delete, rename and navigate to them. Add and delete apply the same change to every object in
 * DataObjectsChecked. Each of them brackets its loop with BeginGroupUpdate and EndGroupUpdate on
 * DataObject. ValidateName runs a fixed chain of checks on an edited name and stops at the first
 * that fails. The shared panel data decides whether navigation is allowed and whether the lock
 * state is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.Interfaces;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.SCH.Views.Properties;


namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

internal class ParametersViewModel : SchPropertyViewModelBase<IParametersDataObject>
{
    /// <summary>
    /// Read on every access of CanNavigateToObject and IsLockPrimitive, so those reflect the
    /// current shared state rather than a copy taken in the constructor.
    /// </summary>
    private readonly SchPropertiesSharedData propertiesSharedData;
    private readonly INavigationSchService navigationSchService;

    public ParametersViewModel(IReadOnlyList<IParametersDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData, INavigationSchService navigationSchService)
        : base(dataObjects)
    {
        this.navigationSchService = navigationSchService;
        this.propertiesSharedData = propertiesSharedData;
    }

    public override void Update()
    {
        // By the INotifyPropertyChanged convention, an empty property name tells bindings that
        // every property may have changed.
        OnPropertyChanged(string.Empty);
    }

    public override string Name => "Parameters";


    public SchParameterWrapperCollection? Parameters => DataObject?.Parameters;

    private ISchParameter? selectedParameter;
    public ISchParameter? SelectedParameter
    {
        get => selectedParameter;
        set => SetValue(_ => selectedParameter = value);
    }

    /// <summary>
    /// Navigation is offered only in the Normal display mode.
    /// </summary>
    public bool CanNavigateToObject => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Normal;
    
    private ICommand? navigateToParameterCommand;
    /// <summary>
    /// Created on first access and then reused.
    /// </summary>
    public ICommand NavigateToParameterCommand => navigateToParameterCommand ??= new RelayCommand<ISchParameter>(NavigateToParameter);

    private void NavigateToParameter(ISchParameter parameter)
    {
       // Cast requires every checked object to implement INavigableToParameterDataObject; any
       // object that does not makes Cast throw InvalidCastException during enumeration.
       navigationSchService.NavigateToObjectsWithParameter(DataObjectsChecked.Cast<INavigableToParameterDataObject>(), parameter.Name);
    }

    private ICommand? addItemCommand;

    public ICommand AddItemCommand => addItemCommand ??= new SimpleCommand(AddItem, CanAddItem);

    /// <summary>
    /// Always enabled; AddItem does its own guarding.
    /// </summary>
    private bool CanAddItem()
    {
        return true;
    }

    private void AddItem()
    {
        // There is nothing to add to when there is no DataObject or no checked objects.
        if (DataObject is null || !DataObjectsChecked.Any())
            return;

        // The name is generated once, so every checked object receives the same name with an empty
        // value.
        var parameterName = GenerateNewParameterName();

        DataObject.BeginGroupUpdate();
        try
        {
            foreach (var parametersDataObject in DataObjectsChecked)
            {
                parametersDataObject.AddParameter(parameterName, String.Empty);
            }
        }
        finally
        {
            // In finally, so the group update is closed even if AddParameter throws partway
            // through the objects.
            DataObject.EndGroupUpdate();
        }
    }

    private string GenerateNewParameterName()
    {
        var number = 1;
        while (true)
        {
            // Tries numbers upward from 1; for example, if the names with numbers 1 and 2 exist on
            // any checked object, the name with 3 is returned.
            var name = $"{Resources.ParameterText} {number}";

            if (DataObjectsChecked?.Any(parametersDataObject => parametersDataObject.ExistsParameterName(name)) == false)
            {
                return name;
            }

            number++;
        }
    }

    private ICommand? deleteItemCommand;

    public ICommand DeleteItemCommand => deleteItemCommand ??= new RelayCommand<object>(DeleteItem, CanDeleteItem);


    private void DeleteItem(object param)
    {
        // Any other kind of parameter is ignored.
        if (param is List<SelectedGridItem> selectedSegments)
        {
            DataObject.BeginGroupUpdate();
            try
            {    
                // OfType skips selected grid items that are not SchParameterWrapper, and each
                // remaining wrapper is removed from every checked object.
                foreach (var schParameterWrapper in selectedSegments.Select(segment => segment.Item).OfType<SchParameterWrapper>())
                {
                    foreach (var parametersDataObject in DataObjectsChecked.Cast<IWrapperGroupEditDataObject<SchParameterWrapper>>())
                    {
                        parametersDataObject.RemoveWrapper(schParameterWrapper);
                    }
                }
            }
            finally
            {
                DataObject.EndGroupUpdate();
            }
        }
    }

    private bool CanDeleteItem(object param)
    {
        if (param is not List<SelectedGridItem> selectedSegments)
            return false;

        // On an empty selection list All returns true.
        return selectedSegments.ConvertAll(p => p.Item as ISchParameter).All(p => p.CanBeDeleted);
    }

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override string PropAutomationId => "Parameters";
    public bool ShowPanelDetails => true;
    public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

    private ICommand? validateNameCommand;
    public ICommand ValidateNameCommand => validateNameCommand ??= new RelayCommand<GridCellValidationParameters>(ValidateName);

    private void ValidateName(GridCellValidationParameters validationParameter)
    {
        // With no parameters, no validation result is written.
        if (Parameters is null || !Parameters.Any())
        {
            return;
        } 
        
        // A value that is not a string becomes null and is reported as a missing name.
        var parameterName = validationParameter.Value as string;

        if (string.IsNullOrEmpty(parameterName))
        {
            validationParameter.IsValid = false;
            validationParameter.ErrorContent = Resources.ParameterNameRequiredText;
            return;
        }

        //validate based on selected objects duplication
        if (HasParameterBySelectedObjects(parameterName, Parameters))
        {
            // The check looks at the grid's own Parameters. Names of the currently selected grid
            // items are excluded so that the row being edited does not clash with itself.
            validationParameter.IsValid = false;
            validationParameter.ErrorContent = Resources.ParameterNameMustBeUniqueText;
            return;
        }

        //validate based on other objects duplication
        if (HasParameterBySelectedObjects(parameterName, DataObjectsChecked?.Where(d => d.Parameters != null).SelectMany(d => d.Parameters)))
        {
            // This applies the same exclusion, but to the parameters pooled from all checked
            // objects.
            validationParameter.IsValid = false;
            validationParameter.ErrorContent = Resources.ParameterNameMustBeUniqueWithinSelectedObjectsText;
            return;
        }

        //validate based on system parameters
        if (IsSystemParameter(parameterName, out var outParameterName))
        {
            validationParameter.IsValid = false;
            // The matched name is shown in its canonical form, so typing "comment" reports
            // [Comment].
            validationParameter.ErrorContent = $"{Resources.CantAddSystemParameterText} [{outParameterName}]";
            return;
        }

        //when there is automatic cross referencing, we can't name parameter CrossRef (specific only for sch)
        if (string.Equals(parameterName, "CrossRef", StringComparison.OrdinalIgnoreCase) && SchFeaturesHelper.IsAutomaticCrossReferencesEnabled())
        {
            // CrossRef is reserved only while automatic cross references are enabled, and it is
            // matched ignoring case.
            validationParameter.IsValid = false;
            validationParameter.ErrorContent = Resources.ParameterNameAlreadyUsedByCrossRefText;
            return;
        }

        //Validate for recursive parameters: a parameter value refers to this parameter name
        var recursiveParameter = DataObjectsChecked?.Where(d => d.Parameters != null).SelectMany(d => d.Parameters).FirstOrDefault(p => "=" + parameterName == p.Value);
        // A match needs a value of exactly "=" followed by the name, compared case-sensitively.
        // For name Voltage, "=Voltage" is rejected, but "=voltage" and "= Voltage" are not.
        if (recursiveParameter != null)
        {
            validationParameter.IsValid = false;
            validationParameter.ErrorContent = Resources.ParameterNameHasRecursiveReferenceText;
            return;
        }

        // Reached only when every earlier check passed, since each failure returns at once with
        // its own message.
        validationParameter.IsValid = true;
    }

    private bool HasParameterBySelectedObjects(string parameterName, IEnumerable<ISchParameter>? parameters)
    {
        // If either collection is null, the duplicate check is skipped.
        if (parameters == null || Parameters?.SelectedItems == null)
        {
            return false;
        }

        var parametersNames = parameters.Select(it => it.Name);
        var selectedNames = Parameters.SelectedItems.Select(it => it.Name);
        // Except removes selected names by exact, case-sensitive equality before the
        // case-insensitive comparison. With selected {Gain} and pool {Gain, Offset}, typing
        // "offset" is a duplicate but "gain" is not.
        return parametersNames.Except(selectedNames).Any(p => string.Equals(p, parameterName, StringComparison.OrdinalIgnoreCase));
        
    }

    private static bool IsSystemParameter(string parameterName, out string outParameterName)
    {
        // Meaningful only when the method returns true.
        outParameterName = null!;

        if (string.Equals("Comment", parameterName, StringComparison.OrdinalIgnoreCase))
        {
            outParameterName = "Comment";
            return true;
        }

        // Walks every member of TSystemParameterKind and compares the text from its DisplayValue()
        // with the name, ignoring case.
        foreach (RT_Workspace.TSystemParameterKind kind in Enum.GetValues(typeof(RT_Workspace.TSystemParameterKind)))
        {
            if (string.Equals(kind.DisplayValue(), parameterName, 
                              StringComparison.OrdinalIgnoreCase))
            {
                outParameterName = kind.DisplayValue();
                return true;
            }
        }

        return false;
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        if (Parameters is null)
            return Enumerable.Empty<string>();

        // Lists all names first, then all values.
        return Parameters.Select(param => param.Name)
                         .Concat(Parameters.Select(param => param.Value));
    }
}
