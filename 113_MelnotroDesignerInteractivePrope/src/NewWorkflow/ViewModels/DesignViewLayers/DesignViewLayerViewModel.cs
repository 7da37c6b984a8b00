/*
 * Wraps one layer of the design view as a row with a name, visibility, display color and a
 * category for grouping. The constructor fixes the category by testing the layer kind in a set
 * order, and the first match wins. Visibility has two paths. The IsVisible setter notifies and
 * raises VisibilityChangedByUi, while SetVisibleInUi only updates and notifies.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.Classes;
using Basic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DesignViewLayers;

internal class DesignViewLayerViewModel : NotifyPropertyChangedBase
{
    private bool isVisible;

    public DesignViewLayerViewModel((TV7_Layer, string, bool) data)
    {
        this.Layer = data.Item1;
        this.Name = data.Item2;
        // Going through the setter also tries to raise VisibilityChangedByUi, but no handler can
        // be attached during construction, so only the notification happens.
        this.IsVisible = data.Item3;
        this.Color = (uint)Extensions.LayerColor(data.Item1);
        var layer = new global::PCB.V7_Layer(this.Layer);
        // The tests run in this order, so a layer that passes more than one check takes the first
        // category. Paste mask and solder mask both map to Mask.
        if (layer.IsSignalLayer())
        {
            this.Category = LayerCategory.Signal;
            this.CategoryDescription = nameof(LayerCategory.Signal);
        }
        else if (layer.IsInternalPlaneLayer())
        {
            this.Category = LayerCategory.InternalPlanes;
            // This is the only description that differs from its enum name, and it is spelled with
            // a space.
            this.CategoryDescription = "Internal Planes";
        }
        else if (layer.IsOverlayLayer())
        {
            this.Category = LayerCategory.Silkscreen;
            this.CategoryDescription = nameof(LayerCategory.Silkscreen);
        }
        else if (layer.IsPasteMaskLayer() || layer.IsSolderMaskLayer())
        {
            this.Category = LayerCategory.Mask;
            this.CategoryDescription = nameof(LayerCategory.Mask);
        }
        else if (layer.IsMechanicalLayer())
        {
            this.Category = LayerCategory.Mechanical;
            this.CategoryDescription = nameof(LayerCategory.Mechanical);
        }
        else
        {
            this.Category = LayerCategory.Other;
            this.CategoryDescription = nameof(LayerCategory.Other);
        }
    }

    public event EventHandler VisibilityChangedByUi;

    public TV7_Layer Layer { get; }

    public string Name { get; }

    public bool IsVisible
    {
        get => this.isVisible;
        set
        {
            this.SetVisibleInUi(value);
            // Raised on each set, even when the value is unchanged.
            this.VisibilityChangedByUi?.Invoke(this, EventArgs.Empty);
        }
    }

    public void SetVisibleInUi(bool value)
    {
        // Lets outside code sync the shown visibility without raising VisibilityChangedByUi.
        this.Set(ref this.isVisible, value, nameof(this.IsVisible));
    }

    public uint Color { get; }

    public LayerCategory Category { get; }
    public string CategoryDescription { get; }
}
