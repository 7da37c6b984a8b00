/*
 * Builds the parameter table for the selected PCB components, keeping only parameters that every
 * component has. Rows are keyed by name plus a source label: user-level parameters are labelled
 * Component or User by their IsImported attribute, and footprint parameters are labelled
 * Footprint. The first component defines the candidate rows and their order. Each later component
 * adds its values to matching rows and removes rows it lacks, and the surviving rows replace the
 * contents of Parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.PropertyDefinition.Markers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[PropertyId("33fc7cce-598b-40dc-8ac7-c631eeff973d", "ComponentParameters")]
internal class ComponentParametersViewModel : PropertyViewModelBase<PcbComponentDataObject>
{
    public ObservableCollectionEx<ComponentParameterViewModel> Parameters { get; } = new();

    public ComponentParametersViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects) :
        base(dataObjects)
    {
        SetupParameters();
    }

    public override void Update()
    {
        SetupParameters();
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // The strings are all names, then all values, then all sources, read from Parameters when
        // the sequence is enumerated.
        return Parameters.Select(param => param.Name)
            .Concat(Parameters.Select(param => param.Value))
            .Concat(Parameters.Select(param => param.Source));
    }

    public override string PropAutomationId => "ComponentParameters";

    public override void ReleaseDataObjects()
    {
        this.ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public override bool IsInstantUiLoading => true;
    
    private static string GetUserParameterSource(IPCB_Parameter parameter)
    {
        // Missing attributes give null, which fails the comparison, and the match is
        // case-sensitive, so only the exact text True marks a parameter as imported.
        bool isImportedFromComponent = parameter.GetAttributes()?.GetAttribute("IsImported") == "True";
        return isImportedFromComponent ? Resources.Component : Resources.User;
    }

    private void SetupParameters()
    {
        // The index records first-object order, since the final list is sorted by it rather than
        // relying on the dictionary's enumeration order after removals.
        var viewModels = new Dictionary<ParamId, (ComponentParameterViewModel viewModel, int index)>();
        int index = 0;
        foreach (var parameter in FirstObjectUnchecked.EnumerateParameters())
        {
            var paramId = new ParamId(parameter.GetName(), GetUserParameterSource(parameter));
            // Add throws if the first component yields two parameters with the same name and
            // source.
            viewModels.Add(paramId, (new ComponentParameterViewModel(paramId, parameter.GetValue()), index++));
        }

        foreach (var parameter in FirstObjectUnchecked.EnumerateParameters(TParameterAppurtenance.eParameterAppurtenance_Footprint))
        {
            var paramId = new ParamId(parameter.GetName(), Resources.Footprint);
            viewModels.Add(paramId, (new ComponentParameterViewModel(paramId, parameter.GetValue()), index++));
        }
        
        foreach (var dataObject in DataObjectsUnchecked.Skip(1))
        {
            var currentParamSet = new HashSet<ParamId>();
            foreach (var parameter in dataObject.EnumerateParameters())
            {
                var paramId = new ParamId(parameter.GetName(), GetUserParameterSource(parameter));
                // Parameters not already present are skipped, so a row dropped by an earlier
                // component never comes back.
                if (viewModels.TryGetValue(paramId, out var viewModelWithIndex))
                {
                    viewModelWithIndex.viewModel.AddValue(parameter.GetValue());
                    currentParamSet.Add(paramId);
                }
            }

            foreach (var parameter in dataObject.EnumerateParameters(TParameterAppurtenance.eParameterAppurtenance_Footprint))
            {
                var paramId = new ParamId(parameter.GetName(), Resources.Footprint);
                if (viewModels.TryGetValue(paramId, out var viewModelWithIndex))
                {
                    viewModelWithIndex.viewModel.AddValue(parameter.GetValue());
                    currentParamSet.Add(paramId);
                }
            }

            // Keys are copied with ToList so entries can be removed while iterating. Example: the
            // first component has A and B, and the second has A and C; only A survives, holding
            // both values.
            foreach (var key in viewModels.Keys.ToList())
            {
                if (!currentParamSet.Contains(key))
                {
                    viewModels.Remove(key);
                }
            }
        }
        Parameters.ReplaceAllSuppressChangeEvents(viewModels.Values.OrderBy(p => p.index).Select(p => p.viewModel));
    }
}
