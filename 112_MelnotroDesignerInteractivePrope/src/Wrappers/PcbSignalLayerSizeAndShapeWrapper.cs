/*
 * Holds the signal-layer settings of one pad layer for the property grid: thermal relief, the
 * custom relief commands, and the X and Y pad offsets for all layers. The thermal relief data sits
 * in a PcbThermalReliefWrapper that is created on first use and refreshed first in UpdateState;
 * the offsets and the show-offset flag come from a SignalWrapperState. Across a multi-selection,
 * SetDefinedValue writes the defined flags to every signal wrapper. Those flags switch the
 * description to a placeholder, block thermal-relief editing and can hide the offsets.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

using Basic;

using RT_PCB;

/// <summary>
///     PCB wrapper over signal layer size and shape settings.
/// </summary>
public class PcbSignalLayerSizeAndShapeWrapper : PcbLayerSizeAndShapeWrapperBase
{
    /// <summary>
    /// Shown in place of the real description while IsDefinedValueThermalReliefDescription is
    /// false.
    /// </summary>
    private const string UndefinedValueThermalReliefDescription = "...";

    /// <summary>
    /// Created on first read by PcbThermalRelief from ActualLayer; the two commands below are
    /// created on first read in the same way and then cached.
    /// </summary>
    private PcbThermalReliefWrapper pcbThermalRelief;
    private ICommand editThremalReliefCommand;
    private ICommand editCustomReliefCommand;
    /// <summary>
    /// The defined flags start true, so a wrapper reports real values until SetDefinedValue writes
    /// them.
    /// </summary>
    private bool isDefinedValueCustomThermalRelief = true;
    private bool isDefinedValueThermalReliefDescription = true;
    private int padOffsetAllLayersX;
    private bool isDefinedXPadOffsetAllLayers = true;
    private int padOffsetAllLayersY;
    private bool isDefinedYPadOffsetAllLayers = true;
    private bool showOffset;

    /// <summary>
    ///     Initializes a new instance of the <see cref="PcbSignalLayerSizeAndShapeWrapper" /> class.
    /// </summary>
    /// <param name="wrappedLayer">The wrapped layer.</param>
    /// <param name="pcbDataObject">The PCB data object.</param>
    internal PcbSignalLayerSizeAndShapeWrapper(TV7_Layer wrappedLayer, IMeasurementSystemProvider pcbDataObject, SignalWrapperState state, IOutlineVerticesUpdateService outlineVerticesUpdateService, ISettingsService settingsService, TV7_Layer changeDataLayer)
        : base(wrappedLayer, pcbDataObject, state, outlineVerticesUpdateService, settingsService, changeDataLayer) =>
        this.ApplyStateSolder(state);

    private void ApplyStateSolder(SignalWrapperState state) {
        this.padOffsetAllLayersX = state.XPadOffsetAllLayers;
        this.padOffsetAllLayersY = state.YPadOffsetAllLayers;
        this.IsShowOffset = state.IsShowOffset;
    }

    public override LayerKind LayerKind => LayerKind.Signal;

    /// <summary>
    /// Creates the thermal relief wrapper on first read and keeps it; every thermal property below
    /// goes through this getter.
    /// </summary>
    public PcbThermalReliefWrapper PcbThermalRelief => this.pcbThermalRelief ?? (this.pcbThermalRelief = new PcbThermalReliefWrapper(this.ActualLayer, this.DataObject));

    public TPadViaThermalReliefData ThermalReliefData => this.PcbThermalRelief.ThermalReliefData;

    /// <summary>
    ///     Gets the edit thremal relief command.
    /// </summary>
    /// <value>
    ///     The edit thremal relief command.
    /// </value>
    public ICommand EditThremalReliefCommand => this.editThremalReliefCommand ?? (this.editThremalReliefCommand = new RelayCommand<object>(this.EditThremalRelief));

    /// <summary>
    /// The command calls EditCustomRelief, which does nothing unless the data object implements
    /// IPcbCustomReliefDataObject.
    /// </summary>
    public ICommand EditCustomReliefCommand => this.editCustomReliefCommand ?? (this.editCustomReliefCommand = new RelayCommand<object>(this.EditCustomRelief));

    /// <summary>
    ///     Gets a value indicating whether this instance can edit thermal relief.
    /// </summary>
    /// <value>
    ///     <c>true</c> if this instance can edit thermal relief; otherwise, <c>false</c>.
    /// </value>
    public bool CanEditThermalRelief => this.PcbThermalRelief.CanEditThermalRelief && this.isDefinedValueCustomThermalRelief;

    /// <summary>
    ///     Gets the thermal relief description.
    /// </summary>
    /// <value>
    ///     The thermal relief description.
    /// </value>
    public string ThermalReliefDescription => this.IsDefinedValueThermalReliefDescription ? this.PcbThermalRelief.ThermalReliefDescription : UndefinedValueThermalReliefDescription;

    /// <summary>
    ///     Gets or sets a value indicating whether this is custom thermal relief.
    /// </summary>
    /// <value>
    ///     <c>True</c> if this is custom thermal relief; otherwise, <c>false</c>.
    /// </value>
    public bool IsCustomThermalRelief {
        get => this.PcbThermalRelief.IsCustomThermalRelief;

        set {
            // Writes through to the thermal relief wrapper and also notifies ThermalReliefData, so
            // views re-read the relief data along with the flag.
            this.PcbThermalRelief.IsCustomThermalRelief = value;
            this.NotifyPropertyChanged(nameof(this.ThermalReliefData), true);
            this.NotifyPropertyChanged(nameof(this.IsCustomThermalRelief));
        }
    }

    /// <summary>
    /// Both custom-relief flags are false when the data object does not implement
    /// IPcbCustomReliefDataObject.
    /// </summary>
    public bool ShowEditCustomRelief => (this.DataObject as IPcbCustomReliefDataObject)?.ShowEditCustomReliefInfo(this.ActualLayer) ?? false;

    public bool CanEditCustomRelief => (this.DataObject as IPcbCustomReliefDataObject)?.CanEditCustomReliefInfo(this.ActualLayer) ?? false;

    public bool IsDefinedValueCustomThermalRelief {
        get => this.isDefinedValueCustomThermalRelief;

        set {
            // Returns early when unchanged, so no notices fire; a real change also re-notifies
            // CanEditThermalRelief, which reads this flag.
            if (value == this.isDefinedValueCustomThermalRelief) {
                return;
            }

            this.isDefinedValueCustomThermalRelief = value;
            this.NotifyPropertyChanged(nameof(this.IsDefinedValueCustomThermalRelief));
            this.NotifyPropertyChanged(nameof(this.CanEditThermalRelief));
        }
    }

    public bool IsDefinedValueThermalReliefDescription {
        get => this.isDefinedValueThermalReliefDescription;

        set {
            // Returns early when unchanged; a real change also re-notifies
            // ThermalReliefDescription, which switches between the real text and the placeholder.
            if (value == this.isDefinedValueThermalReliefDescription) {
                return;
            }

            this.isDefinedValueThermalReliefDescription = value;
            this.NotifyPropertyChanged(nameof(this.IsDefinedValueThermalReliefDescription));
            this.NotifyPropertyChanged(nameof(this.ThermalReliefDescription));
        }
    }

    public bool IsShowOffset {
        get => this.showOffset;

        // The setter is private: the value comes from state or is cleared by SetDefinedValue, and
        // no notice fires when it is unchanged.
        private set {
            if (value == this.showOffset) {
                return;
            }

            this.showOffset = value;
            this.NotifyPropertyChanged(nameof(this.IsShowOffset));
        }
    }

    /// <summary>
    /// Gets or sets the x pad offset all layers.
    /// </summary>
    /// <value>
    /// The x pad offset all layers.
    /// </value>
    public SmartNumericValue<int> XPadOffsetAllLayers {
        // The stored int is returned through conversion to SmartNumericValue<int>; the setter
        // casts the value back to int before storing it.
        get => this.padOffsetAllLayersX;

        set {
            this.padOffsetAllLayersX = (int)value;
            this.NotifyPropertyChanged(nameof(this.XPadOffsetAllLayers), true);
        }
    }

    public bool IsDefinedXPadOffsetAllLayers {
        get => this.isDefinedXPadOffsetAllLayers;
        set {
            this.isDefinedXPadOffsetAllLayers = value;
            this.NotifyPropertyChanged(nameof(this.IsDefinedXPadOffsetAllLayers));
        }
    }

    /// <summary>
    /// Gets or sets the y pad offset all layers.
    /// </summary>
    /// <value>
    /// The y pad offset all layers.
    /// </value>
    public SmartNumericValue<int> YPadOffsetAllLayers {
        get => this.padOffsetAllLayersY;

        set {
            this.padOffsetAllLayersY = (int)value;
            this.NotifyPropertyChanged(nameof(this.YPadOffsetAllLayers), true);
        }
    }

    public bool IsDefinedYPadOffsetAllLayers {
        get => this.isDefinedYPadOffsetAllLayers;
        set {
            this.isDefinedYPadOffsetAllLayers = value;
            this.NotifyPropertyChanged(nameof(this.IsDefinedYPadOffsetAllLayers));
        }
    }

    /// <summary>
    /// True only when the base flag and all four signal flags are true.
    /// </summary>
    public override bool IsDefinedValue => base.IsDefinedValue && this.isDefinedValueCustomThermalRelief && this.isDefinedValueThermalReliefDescription && this.IsDefinedXPadOffsetAllLayers && this.IsDefinedYPadOffsetAllLayers;

    public override bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers) {
        // Only signal wrappers in the selection are handled; the base call sets its own flags on
        // the same list first.
        var signal = wrappers.OfType<PcbSignalLayerSizeAndShapeWrapper>().ToList();
        base.SetDefinedValue(definedValue, signal);

        // A non-null definedValue forces every flag to that value; otherwise each flag is the
        // GetDefinedValue result for its selector over the signal wrappers.
        bool isCustomThermalRelief = definedValue ?? this.GetDefinedValue(signal, p => p.PcbThermalRelief?.IsCustomThermalRelief ?? false);
        bool thermalReliefDescription = definedValue ?? this.GetDefinedValue(signal, p => p.PcbThermalRelief?.ThermalReliefDescription ?? string.Empty);
        bool xPadOffsetAllLayers = definedValue ?? this.GetDefinedValue(signal, p => p.XPadOffsetAllLayers);
        bool yPadOffsetAllLayers = definedValue ?? this.GetDefinedValue(signal, p => p.YPadOffsetAllLayers);
        bool isShowOffset = definedValue ?? this.GetDefinedValue(signal, p => p.IsShowOffset);

        foreach (PcbSignalLayerSizeAndShapeWrapper item in signal) {
            item.IsDefinedValueCustomThermalRelief = isCustomThermalRelief;
            item.IsDefinedValueThermalReliefDescription = thermalReliefDescription;
            item.IsDefinedXPadOffsetAllLayers = xPadOffsetAllLayers;
            item.IsDefinedYPadOffsetAllLayers = yPadOffsetAllLayers;
            // The show-offset flag is only ever cleared here and never set; it comes back only
            // through construction or UpdateState. Example: definedValue false hides the offsets
            // on every wrapper.
            if (!isShowOffset) {
                item.IsShowOffset = false;
            }
        }

        // Returns false when the offsets were hidden, even if every defined flag is true.
        return this.IsDefinedValue && isShowOffset;
    }

    protected override void UpdateState() {
        // The thermal relief is refreshed first; then a new state is read with the stored layer
        // name and applied to the base fields and this class's own fields.
        this.PcbThermalRelief.UpdateState();

        var signalState = new SignalWrapperState(this.LayerNameProtected, this.WrappedLayer, this.DataObject);
        this.ApplyStateBase(signalState);
        this.ApplyStateSolder(signalState);
    }

    protected override void NotifyAllPropertiesChanged() {
        // The base notices go first, then those for the thermal, custom relief and offset
        // properties.
        base.NotifyAllPropertiesChanged();

        this.NotifyPropertyChanged(nameof(this.CanEditThermalRelief));
        this.NotifyPropertyChanged(nameof(this.ThermalReliefDescription));
        this.NotifyPropertyChanged(nameof(this.IsCustomThermalRelief));
        this.NotifyPropertyChanged(nameof(this.ShowEditCustomRelief));
        this.NotifyPropertyChanged(nameof(this.CanEditCustomRelief));
        this.NotifyPropertyChanged(nameof(this.XPadOffsetAllLayers));
        this.NotifyPropertyChanged(nameof(this.YPadOffsetAllLayers));
    }

    private void EditThremalRelief(object arg) {
        // Notices fire only when the edit returns true; a false result leaves bound views
        // unchanged.
        if (this.PcbThermalRelief.EditThremalRelief()) {
            this.NotifyPropertyChanged(nameof(this.ThermalReliefData), true);
            this.NotifyPropertyChanged(nameof(this.ThermalReliefDescription));
        }
    }

    /// <summary>
    /// Does nothing when the data object does not implement IPcbCustomReliefDataObject.
    /// </summary>
    private void EditCustomRelief(object param) => (this.DataObject as IPcbCustomReliefDataObject)?.EditCustomRelief(this.ActualLayer);

    public class SignalWrapperState : WrapperState
    {
        public SignalWrapperState(string layerName, TV7_Layer layer, IPcbLayerSizeAndShapeDataObject pcbDataObject)
            : base(layerName, layer, pcbDataObject) {
            // The offsets are read from data-object properties that take no layer, so every
            // layer's state gets the same pair.
            this.XPadOffsetAllLayers = pcbDataObject.XPadOffsetAllLayers;
            this.YPadOffsetAllLayers = pcbDataObject.YPadOffsetAllLayers;
            // Offsets are shown only in simple pad mode when the simple pad type includes the
            // SmdPad flag; any other mode hides them.
            this.IsShowOffset = pcbDataObject.GetMode() == TPadMode.ePadMode_Simple && pcbDataObject.GetSimpleModePadType().HasFlag(SimpleModePadType.SmdPad);
        }

        public bool IsShowOffset { get; set; }

        public int XPadOffsetAllLayers { get; set; }

        public int YPadOffsetAllLayers { get; set; }
    }
}
