/*
 * Shows the differential pair and its classes for the selected net objects and offers navigation
 * to them. UpdateState must run before the names are meaningful: it computes the primitive classes
 * and checks whether all objects share one diff pair, then raises a change notification for all
 * properties. Until the classes are computed, the class name reads "N/A" and the class list is
 * empty. Navigation is enabled only in the MultiNet and NetAndSignal display modes.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;

internal class DiffPairInfoViewModel : ViewModelBase<INetInformationDataObject>
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private bool isClassesComputed;
    private bool allDataObjectsHaveSameDiffPair;
    private string searchText;

    public DiffPairInfoViewModel(IReadOnlyList<INetInformationDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        // Runs before the commands are created, so the first binding already sees the computed
        // state.
        this.UpdateState();

        this.NavigateToDiffPairCommand = new SimpleCommand(this.NavigateToDiffPair, this.GetCanNavigate);
        this.NavigateToDiffPairClassCommand = new RelayCommand<string>(this.NavigateToDiffPairClass, _ => this.GetCanNavigate());
    }

    public ICommand NavigateToDiffPairCommand { get; }

    public ICommand NavigateToDiffPairClassCommand { get; }

    /// <summary>
    /// Compares by reference against the literal, which matches the fallback string returned by
    /// DiffPairName when the objects differ.
    /// </summary>
    public bool IsDiffPairDefined => !ReferenceEquals(DiffPairName, "N/A");

    public string DiffPairName => this.allDataObjectsHaveSameDiffPair ? base.GetFromFirstObjectChecked(f => f.DiffPairName) : "N/A";

    public bool IsMultipleDiffPairClasses => DiffPairClasses.Count() > 1;

    public string DiffPairClassName
    {
        get
        {
            if (!this.isClassesComputed || !GetIsPropertyValueDefined(primitive => primitive.DiffPairClassName))
            {
                return "N/A";
            }

            return base.GetFromFirstObjectChecked(f => f.DiffPairClassName);
        }
    }

    public IEnumerable<string> DiffPairClasses
    {
        get
        {
            if (!this.isClassesComputed)
            {
                return Enumerable.Empty<string>();
            }

            // Objects with no class list are skipped and duplicates are merged. For example, {A,
            // B}, {B} and null give A and B, which makes IsMultipleDiffPairClasses true.
            return DataObjectsChecked.Where(o => o.DiffPairClasses != null).SelectMany(o => o.DiffPairClasses).Distinct();
        }
    }

    /// <summary>
    /// Yields nothing when no common diff pair exists. Otherwise it yields the label, the pair name
    /// and each class.
    /// </summary>
    public IEnumerable<string> GetSearchableStrings()
    {
        if (IsDiffPairDefined)
        {
            yield return Resources.NetInfoEditor_DiffPair;
            yield return DiffPairName;
            foreach (var diffPairClass in DiffPairClasses)
            {
                yield return diffPairClass;
            }
        }
    }

    public string SearchText
    {
        get => searchText;
        set => Set(ref searchText, value);
    }

    public void UpdateState()
    {
        // A PcbHelper result decides whether the class getters return real values. Only objects of
        // type PcbPrimitiveDataObject are passed to it.
        this.isClassesComputed = PcbHelper.ComputePrimitiveClasses(DataObjectsUnchecked.OfType<PcbPrimitiveDataObject>());

        this.allDataObjectsHaveSameDiffPair = GetIsPropertyValueDefined(n => n.DiffPairName);
        // An empty property name tells bindings that every property may have changed.
        this.OnPropertyChanged(string.Empty);
    }

    public bool GetCanNavigate() => this.propertiesSharedData.DisplayMode is PropertiesPanelDisplayMode.MultiNet or PropertiesPanelDisplayMode.NetAndSignal;

    private void NavigateToDiffPair()
    {
        // Passes "N/A" as the class argument alongside the shared pair name.
        PcbHelper.NavigateToDiffPair(this.FirstObjectUnchecked.CurrentBoard, "N/A", DiffPairName, false);
    }

    private void NavigateToDiffPairClass(string className)
    {
        // A null or empty argument falls back to DiffPairClassName, which may itself be "N/A".
        if (string.IsNullOrEmpty(className))
        {
            className = DiffPairClassName;
        }

        PcbHelper.NavigateToDiffPairClass(this.FirstObjectUnchecked.CurrentBoard, className);
    }
}
