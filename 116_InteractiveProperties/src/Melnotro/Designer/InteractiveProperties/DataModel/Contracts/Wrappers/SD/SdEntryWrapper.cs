using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;
using System;
using System.Linq;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;

/// <inheritdoc />
/// <summary>
/// An entry-wrapper that provides basic functionality for objects that are entries.
/// </summary>
public class SdEntryWrapper : BaseExtrernalInterfaceWrapper, ISdEntry
{
    /// <summary>
    /// This is panel-side state only; choosing a part does not change the wrapped entry.
    /// </summary>
    private ISdMatedParts? selectedPart;

    /// <inheritdoc />
    public SdEntryWrapper(object containedObject) : base(containedObject)
    {
    }

    public SdEntryWrapper(string emptyValue) : base(emptyValue)
    {
    }

    protected IDrawingObjectEntry? ParentObject => WrappedObject as IDrawingObjectEntry;

    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(this.Designator));
    }

    /// <summary>
    /// The designator of the harness connector.
    /// </summary>
    public string? Designator
    {
        get => this.ParentObject?.GetDesignator();
        set
        {
            this.ParentObject?.SetDesignator(value);
            NotifyPropertyChanged(nameof(this.Designator));
        }
    }

    /// <summary>
    /// The type of the harness connector as male, otherwise female.
    /// </summary>
    public bool IsMailEntryType
    {
        // With no entry behind the wrapper, this reads false, the same as Female.
        get => ParentObject?.GetEntryType() == EntryType.Male;
        // True sets Male and false sets Female; no change notification is raised.
        set => this.ParentObject?.SetEntryType(value ? EntryType.Male : EntryType.Female);
    }

    /// <summary>
    /// The familiar IsVisible, uses GetDesignatorVisible and SetDesignatorVisible
    /// </summary>
    public bool IsVisible
    {
        // This is the visibility of the designator, not of the entry itself.
        get => this.ParentObject?.GetDesignatorVisible() ?? false;
        set
        {
            this.ParentObject?.SetDesignatorVisible(value);
            NotifyPropertyChanged(nameof(this.IsVisible));
        }
    }

    /// <summary>
    /// The Connector Part component to use.
    /// </summary>
    public string? Part => this.ParentObject?.GetPart();

    /// <summary>
    /// Gets or sets the designator and pin signal of the mated connector element.
    /// </summary>
    public KeyValuePair? Mated
    {
        get => (KeyValuePair?)this.ParentObject?.GetMated();
        set
        {
            this.ParentObject?.SetMated(value);
            this.NotifyPropertyChanged(nameof(this.Mated));
        }
    }

    /// <summary>
    /// The collection of free mated entries or pins.
    /// </summary>
    public KeyValuePair[] AvailableMatedEntries => this.ParentObject?.GetAvailableMatedEntries() ?? Array.Empty<KeyValuePair>();

    /// <summary>
    /// Whether current entry has subparts.
    /// </summary>
    public bool IsComplex => ParentObject?.IsComplex() ?? false;

    /// <summary>
    /// Gets the collection of parts for mating.
    /// </summary>
    public ISdMatedParts[] PartsCollection => (this.ParentObject?.GetPartsMap() ?? Array.Empty<IDrawingObjectMatedPartMap>()).Select(partsMap => new SdMatedPartsWrapper(partsMap)).Cast<ISdMatedParts>().ToArray();

    /// <summary>
    /// Sets the selected part of mating.
    /// </summary>
    public ISdMatedParts? SelectedPart 
    {
        get => this.selectedPart;
        set
        {
            // The notification is raised only when a different reference is assigned; SelectedPart
            // is not cleared when PartsCollection is rebuilt.
            if (this.selectedPart != value)
            {
                this.selectedPart = value;
                this.NotifyPropertyChanged(nameof(this.SelectedPart));
            }
        }
    }
}
