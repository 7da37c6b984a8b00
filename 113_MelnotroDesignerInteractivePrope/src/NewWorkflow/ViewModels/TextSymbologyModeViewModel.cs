/*
 * Presents the barcode symbology of the selected text objects as a choice between two items,
 * Code39 and Code128, built once in the constructor. The SelectedMode getter matches an item
 * against the barcode kind read from the objects. The setter writes the chosen kind to the objects
 * through the shared update strategy, then raises change notices for itself and for dependent
 * properties. The property is visible only when every object is a barcode text using one of these
 * two kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TextSymbologyModeViewModel : PropertyViewModelBase<PcbTextDataObject>
{
    /// <summary>
    /// Taken from the shared data passed to the constructor; every write in SelectedMode goes
    /// through it.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    public ObservableCollectionEx<TextSymbologyModeItemViewModel> Modes { get; } = new ObservableCollectionEx<TextSymbologyModeItemViewModel>();

    public TextSymbologyModeViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        :base(dataObjects)
    {
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
        Modes.Add(new TextSymbologyModeItemViewModel(RT_PCB.TBarcodeKind.eBarCodeKind_Code39, Resources.Text_Code39, this));
        Modes.Add(new TextSymbologyModeItemViewModel(RT_PCB.TBarcodeKind.eBarCodeKind_Code128, Resources.Text_Code128, this));
    }

    public bool ModeIsDefined => GetIsPropertyValueDefined(text => text.BarCodeKind);

    public TextSymbologyModeItemViewModel SelectedMode
    {
        get
        {
            // Returns null when the kind read from the objects is neither Code39 nor Code128,
            // since Modes holds only those two items.
            return Modes.FirstOrDefault(mode => mode.BarCodeKind == GetFromFirstObjectChecked(f => f.BarCodeKind));
        }
        set
        {
            // The lambda is applied across DataObjectsUnchecked, so the chosen kind goes to every
            // object, not only the first.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeKind = value.BarCodeKind, PropertyId, nameof(PcbTextDataObject.BarCodeKind), true);

            RaisePropertyChanged(nameof(SelectedMode));
            InvokeNotifyDependentProperties();
        }
    }

    protected override bool IsVisibleOverride()
    {
        // A mixed selection, for example one barcode and one plain text, hides the property,
        // because All needs every object to match.
        return DataObjectsChecked.All(text => text.TextKind == RT_PCB.TTextKind.eTextKind_BarCode &&
               (text.BarCodeKind == RT_PCB.TBarcodeKind.eBarCodeKind_Code39 || text.BarCodeKind == RT_PCB.TBarcodeKind.eBarCodeKind_Code128));
    }

    public override string PropAutomationId => "TextSymbology";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public override void Update()
    {
        // An empty property name tells WPF bindings that every property of this view model may
        // have changed.
        RaisePropertyChanged(string.Empty);
    }
    /// <summary>
    /// The searchable terms are the caption and both option names, matching the two items built in
    /// the constructor.
    /// </summary>
    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Text_Symbology;
        yield return Resources.Text_Code128;
        yield return Resources.Text_Code39;
    }
}
