/*
 * Keeps all of LayerEditor's row expansion and only moves the default style key, so pad layers get
 * their own theme template, which still needs PART_PresenterLayers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;

[TemplatePart(Name = PartPresenterLayersName, Type = typeof(DataGrid))]
public class PadLayerEditor : LayerEditor
{
    static PadLayerEditor()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PadLayerEditor),
            new FrameworkPropertyMetadata(typeof(PadLayerEditor)));
    }
}
