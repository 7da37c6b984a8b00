namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;

/// <summary>
/// Wraps one layer stack for the property panel. When built from an empty-value string there is no
/// stack, so every getter falls back to a default.
/// </summary>
public class PcbLayerStackWrapper : BaseExtrernalInterfaceWrapper, INotifyObject
{
    private readonly IPCB_LayerStack layerStack;

    /// <summary>
    /// If the object is not an IPCB_LayerStack, the cast yields null and the wrapper behaves like
    /// an empty placeholder.
    /// </summary>
    public PcbLayerStackWrapper(object wrappedObject)
        : base(wrappedObject) => this.layerStack = wrappedObject as IPCB_LayerStack;

    public PcbLayerStackWrapper(string emptyValue)
        : base(emptyValue) {
    }

    /// <summary>
    ///     Gets the identifier.
    /// </summary>
    public string Identity => this.layerStack?.Id() ?? null;

    /// <summary>
    ///     Gets the name.
    /// </summary>
    public string Name => this.layerStack?.GetState_Name() ?? "N/A";

    /// <summary>
    ///     Gets a value indicating whether this layer stack is composed from flex layers.
    /// </summary>
    public bool IsFlex => this.layerStack?.GetState_IsFlex() ?? false;

    /// <summary>
    ///     Gets or sets the layer stack color.
    /// </summary>
    /// <value>
    ///     The color.
    /// </value>
    public uint Color {
        get => this.layerStack?.GetState_Color() ?? 0;

        set {
            this.layerStack?.SetState_Color(value);
            this.NotifyPropertyChanged(nameof(this.Color));
        }
    }

    /// <summary>
    /// Multi-selection groups entries by this key. Wrappers without a stack all share key 0.
    /// </summary>
    public override int SelectionKey => this.Identity?.GetHashCode() ?? 0;

    /// <summary>
    /// IsFlex is not raised here, so bindings to it keep their first value.
    /// </summary>
    public void NotifyPropertiesChanged() {
        this.NotifyPropertyChanged(nameof(this.Identity));
        this.NotifyPropertyChanged(nameof(this.Name));
        this.NotifyPropertyChanged(nameof(this.Color));
    }

    /// <summary>
    ///     Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    ///     A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString() => this.Name;
}
