/*
 * Holds the paste-layer mask settings of one pad layer for the property grid: an enable flag, a
 * fill-hole flag, and a mask expansion that is either an absolute value or a percent. The
 * constructor and UpdateState copy values from a PasteWrapperState read off the data object, after
 * the base and expansion parts are applied. The setters keep the mode flag and the matching field
 * in step and raise change notices for both the combined and the single views. SetDefinedValue
 * runs over a multi-selection and writes the defined flags to every paste wrapper in it, and
 * IsDefinedValue then folds those flags into one answer.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

using Basic;

/// <summary>
///     PCB Paste layer for mask settings
/// </summary>
public class PcbPasteLayerSizeAndShapeWrapper : PcbExpansionLayerSizeAndShapeWrapper
{
    /// <summary>
    /// Local copies of the paste settings loaded from a PasteWrapperState; fillHole is not part of
    /// that state, so it starts false and changes only through FillHole.
    /// </summary>
    private bool enable;
    private double maskExpansionPercent;
    private SmartNumericValue<int> maskExpansionValue;
    /// <summary>
    /// Both defined flags start true, so a wrapper reports defined values until SetDefinedValue
    /// writes them.
    /// </summary>
    private bool isDefinedEnable = true;
    private bool usePercentPasteMaskExpansion;
    private bool fillHole;
    private bool isDefinedValueMaskExpansionCombined = true;

    internal PcbPasteLayerSizeAndShapeWrapper(TV7_Layer wrappedLayer, IMeasurementSystemProvider pcbDataObject, PasteWrapperState state, IOutlineVerticesUpdateService outlineVerticesUpdateService, ISettingsService settingsService, TV7_Layer changeDataLayer)
        : base(wrappedLayer, pcbDataObject, state, outlineVerticesUpdateService, settingsService, changeDataLayer) =>
        this.ApplyStatePaste(state);

    /// <summary>
    /// Copies only the paste fields; the base and expansion fields are applied by their own Apply
    /// methods, as UpdateState shows.
    /// </summary>
    private void ApplyStatePaste(PasteWrapperState state) {
        this.enable = state.Enable;
        this.maskExpansionPercent = state.MaskExpansionPercent;
        this.usePercentPasteMaskExpansion = state.UsePercentPasteMaskExpansion;
        this.maskExpansionValue = state.MaskExpansionValue;
    }

    /// <summary>
    ///     Gets the type of the layer.
    /// </summary>
    /// <value>
    ///     The type of the layer.
    /// </value>
    public override LayerKind LayerKind => LayerKind.Paste;

    /// <summary>
    ///     Gets or sets a value indicating whether [enable].
    /// </summary>
    /// <value>
    ///     <c>true</c> if [enable]; otherwise, <c>false</c>.
    /// </value>
    public bool Enable {
        get => this.enable;

        set {
            this.enable = value;
            // Also raises a notice for CanEditCustomMask, so bound views re-read it whenever the
            // enable flag changes.
            this.NotifyPropertyChanged(nameof(this.Enable), true);
            this.NotifyPropertyChanged(nameof(this.CanEditCustomMask));
        }
    }

    public bool IsDefinedEnable {
        get => this.isDefinedEnable;
        set {
            this.isDefinedEnable = value;
            this.NotifyPropertyChanged(nameof(this.IsDefinedEnable));
        }
    }

    /// <summary>
    ///     Gets or sets the mask expansion percent.
    /// </summary>
    /// <value>
    ///     The mask expansion percent.
    /// </value>
    public double MaskExpansionPercent {
        get => this.maskExpansionPercent;

        set {
            this.maskExpansionPercent = value;
            // Writing a percent always switches the mode to percent, which changes what
            // PasteMaskComplexValue returns, so that property is notified as well.
            this.usePercentPasteMaskExpansion = true;
            this.NotifyPropertyChanged(nameof(this.PasteMaskComplexValue), true);
            this.NotifyPropertyChanged(nameof(this.MaskExpansionPercent), true);
        }
    }

    /// <summary>
    ///     Gets or sets the mask expansion value.
    /// </summary>
    /// <value>
    ///     The mask expansion value.
    /// </value>
    public SmartNumericValue<int> MaskExpansionValue {
        get => this.maskExpansionValue;

        set {
            // Unlike the percent and PasteMaskExpansion setters, this one leaves the mode flag as
            // it is and notifies only itself; in percent mode the new value is stored while the
            // combined value keeps showing the percent.
            this.maskExpansionValue = value;
            this.NotifyPropertyChanged(nameof(this.MaskExpansionValue), true);
        }
    }

    public bool UsePercentPasteMaskExpansion => this.usePercentPasteMaskExpansion;

    public bool FillHole {
        get => this.fillHole;

        set {
            this.fillHole = value;
            this.NotifyPropertyChanged(nameof(this.FillHole), true);
        }
    }

    /// <summary>
    ///     Gets or sets the combined paste mask expansion value (absolute or percent).
    /// </summary>
    /// <value>
    ///     The combined paste mask expansion value.
    /// </value>
    public CornerRadiusValue PasteMaskComplexValue {
        // Builds a new CornerRadiusValue on each read; it carries both the absolute value and the
        // percent, and the flag says which one is active.
        get => new CornerRadiusValue(this.maskExpansionValue, this.usePercentPasteMaskExpansion, this.maskExpansionPercent);

        set {
            // The early return needs both an equal value and a defined state; when the selection
            // is undefined, an equal value still goes through, so writing it sets the mode and
            // raises the notices. Example: current mode percent at 10, incoming percent 10,
            // defined flag true, so nothing happens.
            if (this.SameValue(value) && this.IsDefinedValueMaskExpansionCombined) {
                return;
            }

            this.usePercentPasteMaskExpansion = value.UsePercent;

            // Only the field for the chosen mode is written, and the other keeps its old content,
            // so switching back to that mode shows the earlier value.
            if (value.UsePercent) {
                this.maskExpansionPercent = value.Percent;
            } else {
                this.maskExpansionValue = value.Value;
            }

            this.NotifyPropertyChanged(nameof(this.PasteMaskComplexValue), true);
            this.NotifyPropertyChanged(nameof(this.PasteMaskExpansion), true);
        }
    }

    /// <summary>
    /// The mode is compared first, so a change of mode always counts as a difference; after that,
    /// only the active field is compared. Example: both absolute with equal values gives true even
    /// when their percents differ.
    /// </summary>
    private bool SameValue(CornerRadiusValue newValue) {
        if (newValue.UsePercent != this.usePercentPasteMaskExpansion) {
            return false;
        }

        if (!this.usePercentPasteMaskExpansion) {
            return newValue.Value == this.maskExpansionValue;
        }

        return newValue.Percent == this.maskExpansionPercent;
    }

    /// <summary>
    ///     Gets Paste Mask Expansion for this layer rule.
    /// </summary>
    /// <value>
    ///     The paste mask value.
    /// </value>
    public SmartNumericValue<int> PasteMaskExpansion {
        get => this.maskExpansionValue;

        set {
            // The incoming value is reduced with Compute and cast to int before it is stored, and
            // the mode is forced to absolute, so setting this turns percent mode off.
            this.maskExpansionValue = (int)value.Compute();
            this.usePercentPasteMaskExpansion = false;
            this.NotifyPropertyChanged(nameof(this.PasteMaskComplexValue), true);
            this.NotifyPropertyChanged(nameof(this.PasteMaskExpansion), true);
        }
    }

    protected override void UpdateState() {
        // Re-reads the layer through a new state with no layer name, then applies the base,
        // expansion and paste parts in that order.
        var stateNew = new PasteWrapperState(null, this.WrappedLayer, this.DataObject);

        this.ApplyStateBase(stateNew);
        this.ApplyStateExpansion(stateNew);
        this.ApplyStatePaste(stateNew);
    }

    protected override void NotifyAllPropertiesChanged() {
        // The base notices go first, then those for the paste properties.
        base.NotifyAllPropertiesChanged();

        this.NotifyPropertyChanged(nameof(this.Enable));
        this.NotifyPropertyChanged(nameof(this.MaskExpansionPercent));
        this.NotifyPropertyChanged(nameof(this.PasteMaskComplexValue));
        this.NotifyPropertyChanged(nameof(this.PasteMaskExpansion));
        this.NotifyPropertyChanged(nameof(this.UsePercentPasteMaskExpansion));
        this.NotifyPropertyChanged(nameof(this.FillHole));
    }

    /// <inheritdoc />
    public override bool IsDefinedValue => base.IsDefinedValue && this.isDefinedValueMaskExpansionCombined && this.isDefinedEnable;

    /// <summary>
    /// Written by SetDefinedValue; false makes IsDefinedValue false and lets the
    /// PasteMaskComplexValue setter skip its early return.
    /// </summary>
    public bool IsDefinedValueMaskExpansionCombined {
        get => this.isDefinedValueMaskExpansionCombined;
        set {
            this.isDefinedValueMaskExpansionCombined = value;
            this.NotifyPropertyChanged(nameof(this.IsDefinedValueMaskExpansionCombined));
        }
    }

    public override bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers) {
        // Only paste wrappers in the selection are handled; the base call sets its own flags on
        // the same list before the paste flags are worked out.
        var paste = wrappers.OfType<PcbPasteLayerSizeAndShapeWrapper>().ToList();
        base.SetDefinedValue(definedValue, paste);

        // ?? binds looser than &&, so a non-null definedValue replaces the whole expression;
        // otherwise the flag is the GetDefinedValue result for the mode flag, and it also needs
        // IsDefinedValueMaskExpansion from the base. Example: definedValue false gives false for
        // both flags on every paste wrapper.
        bool usePercentPasteMask = definedValue ?? this.GetDefinedValue(paste, p => p.UsePercentPasteMaskExpansion) && this.IsDefinedValueMaskExpansion;
        _ = definedValue ?? this.GetDefinedValue(paste, p => p.FillHole);
        bool enable = definedValue ?? this.GetDefinedValue(paste, p => p.Enable);

        // The flags are computed once and written to every wrapper in the list, this one included
        // only if it is in the list.
        foreach (PcbPasteLayerSizeAndShapeWrapper item in paste) {
            item.IsDefinedValueMaskExpansionCombined = usePercentPasteMask;
            item.IsDefinedEnable = enable;
        }

        // Returns this wrapper's own combined flag, read after the loop may have changed it.
        return this.IsDefinedValue;
    }

    /// <summary>
    ///     Structure that contains PCB paste wrapper state.
    /// </summary>
    public class PasteWrapperState : ExpansionWrapperState
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PasteWrapperState" /> class.
        /// </summary>
        /// <param name="layerName">Name of the layer.</param>
        /// <param name="layer">The layer.</param>
        /// <param name="pcbDataObject">The PCB data object.</param>
        public PasteWrapperState(string layerName, TV7_Layer layer, IPcbLayerSizeAndShapeDataObject pcbDataObject)
            : base(layerName, layer, pcbDataObject) {
            // Each setting is read from the data object for the given layer; the layer name goes
            // only to the base state.
            this.Enable = pcbDataObject.GetEnablePasteLayer(layer);
            this.MaskExpansionPercent = pcbDataObject.GetPasteMaskExpansionPercent(layer);
            this.UsePercentPasteMaskExpansion = pcbDataObject.GetUsePercentPasteMaskExpansion(layer);
            this.MaskExpansionValue = pcbDataObject.GetMaskExpansion(layer);
        }

        public bool Enable { get; set; }

        public double MaskExpansionPercent { get; set; }

        public bool UsePercentPasteMaskExpansion { get; set; }

        public SmartNumericValue<int> MaskExpansionValue { get; set; }
    }
}
