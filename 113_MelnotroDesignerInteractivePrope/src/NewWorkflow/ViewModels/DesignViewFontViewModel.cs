/*
 * Edits the font name and title font colour of the selected design views. FontName converts the
 * stored font name string to and from a WPF FontFamily, while FontColor exposes the stored
 * unsigned value as is. Each setter applies one value to every object through the shared update
 * strategy. It then raises the property, its IsDefined flag and the dependent properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class DesignViewFontViewModel : PropertyViewModelBase<PcbDesignViewDataObject>
{
    private readonly IUpdateStrategy updateStrategy;

    public DesignViewFontViewModel(IReadOnlyList<PcbDesignViewDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Font;
        // The current font family is turned into text so a search can match the selected font name
        // as well as the caption.
        yield return FontName.ToString();
    }

    public override string PropAutomationId => "DesignViewFont";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public FontFamily FontName
    {
        // A new FontFamily is built from the first object's stored name on each read.
        get => GetFromFirstObjectChecked(designView => new FontFamily(designView.FontNameStr));
        set
        {
            // Every object receives the same string, produced by FontFamily.ToString, which the
            // getter turns back into a FontFamily. No member name is passed here, unlike in the
            // area setters.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => designView.FontNameStr = value.ToString(), PropertyId);
            OnPropertyChanged(nameof(FontName));
            OnPropertyChanged(nameof(FontNameIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Compares the raw stored name strings, not FontFamily instances.
    /// </summary>
    public bool FontNameIsDefined => GetIsPropertyValueDefined<string>(designView => designView.FontNameStr);

    public uint FontColor
    {
        // The colour is passed through without conversion; its format is whatever the data object
        // stores.
        get => GetFromFirstObjectChecked(designView => designView.TitleFontColor);
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => designView.TitleFontColor = value, PropertyId);
            OnPropertyChanged(nameof(FontColor));
            OnPropertyChanged(nameof(FontColorIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool FontColorIsDefined => GetIsPropertyValueDefined<uint>(designView => designView.TitleFontColor);
}
