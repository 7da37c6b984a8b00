/*
 * Shows layers in a templated DataGrid in which a toggle button in each row's first column expands
 * that row, keeping one expanded row at a time and mirroring its layer id in ExpandedLayerId.
 * OnApplyTemplate finds the grid and hooks LoadingRow. Each row then registers its button in a
 * dictionary when it loads and removes it when it unloads. Checking a button collapses the other
 * rows and sets ExpandedLayerId, and unchecking clears it. Setting ExpandedLayerId from outside
 * flows back through its callback, which checks or unchecks the matching loaded button, and rows
 * that load later catch up with the current id in RowOnLoaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;

[TemplatePart(Name = PartPresenterLayersName, Type = typeof(DataGrid))]
public class LayerEditor : UserControl
{
    /// <summary>
    /// Name looked up inside each row's first-column cell content; rows whose cell has no
    /// ToggleButton with this name get no expand handling at all.
    /// </summary>
    public const string ExpandToggleButtonName = "ExpandToggleButton";
    /// <summary>
    /// If the template has no child of this name, or it isn't a DataGrid, OnApplyTemplate stops
    /// early and no row is ever wired.
    /// </summary>
    public const string PartPresenterLayersName = "PART_PresenterLayers";

    public static readonly DependencyProperty IsSimpleModeProperty =
        DependencyProperty.Register(nameof(IsSimpleMode), typeof(bool), typeof(LayerEditor), new PropertyMetadata(true));

    public static readonly DependencyProperty ActiveLayerProperty =
        DependencyProperty.Register(nameof(ActiveLayer), typeof(BaseWrapper), typeof(LayerEditor),
            new PropertyMetadata(null));

    public static readonly DependencyProperty LayersProperty =
        DependencyProperty.Register(nameof(Layers), typeof(IEnumerable<IBaseWrapper>), typeof(LayerEditor));

    public static readonly DependencyProperty ExpandedLayerIdProperty =
        DependencyProperty.Register(nameof(ExpandedLayerId), typeof(uint?), typeof(LayerEditor),
            new PropertyMetadata(null, ExpandedLayerChangedCallback));

    public static readonly DependencyProperty SelectedLayerProperty =
        DependencyProperty.Register(nameof(SelectedLayer), typeof(PcbLayerWrapper), typeof(PadLayerEditor), new PropertyMetadata(null));

    /// <summary>
    /// Holds only rows that are currently loaded, keyed by their expand button, so SetExpandedLayer
    /// can find a button by layer id and RowOnUnloaded can undo the wiring.
    /// </summary>
    private readonly Dictionary<ToggleButton, DataGridRow> rowToggleButtonDictionary =
        new Dictionary<ToggleButton, DataGridRow>();

    private DataGrid dataGrid;

    /// <summary>
    /// Null when the grid's first column isn't a DataGridTemplateColumnEx; RowOnLoaded then finds
    /// no cell content and no row can be expanded.
    /// </summary>
    private DataGridTemplateColumnEx firstColumn;

    static LayerEditor()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LayerEditor),
            new FrameworkPropertyMetadata(typeof(LayerEditor)));
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        dataGrid = GetTemplateChild(PartPresenterLayersName) as DataGrid;
        if (dataGrid == null)
        {
            return;
        }

        firstColumn = dataGrid.Columns.FirstOrDefault() as DataGridTemplateColumnEx;
        dataGrid.LoadingRow += DataGridOnLoadingRow;
    }

    public PcbLayerWrapper SelectedLayer
    {
        get { return (PcbLayerWrapper)GetValue(SelectedLayerProperty); }
        set { SetValue(SelectedLayerProperty, value); }
    }

    public BaseWrapper ActiveLayer
    {
        get { return (BaseWrapper)GetValue(ActiveLayerProperty); }
        set { SetValue(ActiveLayerProperty, value); }
    }

    public bool IsSimpleMode
    {
        get { return (bool)GetValue(IsSimpleModeProperty); }
        set { SetValue(IsSimpleModeProperty, value); }
    }

    public IEnumerable<IBaseWrapper> Layers
    {
        get { return (IEnumerable<IBaseWrapper>)GetValue(LayersProperty); }
        set { SetValue(LayersProperty, value); }
    }

    public uint? ExpandedLayerId
    {
        get { return (uint?)GetValue(ExpandedLayerIdProperty); }
        set { SetValue(ExpandedLayerIdProperty, value); }
    }

    /// <summary>
    /// Hands over both the old and new ids, because clearing the id needs the old one to find the
    /// button to uncheck.
    /// </summary>
    private static void ExpandedLayerChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var layerEditor = (LayerEditor)d;
        var expanded = (uint?)e.NewValue;
        layerEditor.SetExpandedLayer((uint?)e.OldValue, expanded);
    }

    /// <summary>
    /// Works only on buttons of loaded rows. A new id checks its button, and ToggleButtonOnChecked
    /// then unchecks the rest; a null id unchecks the previous id's button. Example: 3 to 5 checks
    /// the row of layer 5, and 5 to null unchecks layer 5. If the target row isn't loaded, nothing
    /// happens here and RowOnLoaded applies the id when the row loads.
    /// </summary>
    private void SetExpandedLayer(uint? previousExpandedLayerId, uint? expandedLayerId)
    {
        if (expandedLayerId != null)
        {
            if (previousExpandedLayerId != expandedLayerId)
            {
                var expandedButton = rowToggleButtonDictionary.Keys.FirstOrDefault(btn =>
                    btn.DataContext is IPcbLayerWrapper layer && layer.LayerId == expandedLayerId.Value);

                if(expandedButton != null)
                    expandedButton.IsChecked = true;
            }
        }
        else
        {
            if (previousExpandedLayerId != null)
            {
                var expandedButton = rowToggleButtonDictionary.Keys.FirstOrDefault(btn =>
                    btn.DataContext is IPcbLayerWrapper layer && layer.LayerId == previousExpandedLayerId.Value);

                if (expandedButton != null)
                    expandedButton.IsChecked = false;
            }
        }
    }

    private void DataGridOnLoadingRow(object sender, DataGridRowEventArgs e)
    {
        e.Row.Loaded += RowOnLoaded;
        e.Row.Unloaded += RowOnUnloaded;
    }

    /// <summary>
    /// Wires a row only after its first column has produced content holding the named toggle
    /// button; otherwise the row is left alone and never enters the dictionary.
    /// </summary>
    private void RowOnLoaded(object sender, RoutedEventArgs e)
    {
        if (sender is not DataGridRow row) return;
        var cellContent = firstColumn?.GetCellContent(row);
        if (cellContent == null) return;

        var toggleButton = cellContent.FindChildByName<ToggleButton>(ExpandToggleButtonName);
        if (toggleButton == null) return;

        row.PreviewMouseLeftButtonDown += Row_PreviewMouseLeftButtonDown;
        toggleButton.Checked += ToggleButtonOnChecked;
        toggleButton.Unchecked += ToggleButtonOnUnchecked;
        rowToggleButtonDictionary.Add(toggleButton, row);

        // Restores expansion for a row that loads after ExpandedLayerId was set, but only when its
        // layer is enabled; a disabled layer's row stays collapsed while the id stays set.
        if (ExpandedLayerId != null)
            if (toggleButton.DataContext is IPcbLayerWrapper layerWrapper)
                if (ExpandedLayerId.Value == layerWrapper.LayerId && layerWrapper.IsEnabled)
                {
                    // Deferred at Background priority so the check runs after pending
                    // higher-priority work; setting IsChecked then goes through
                    // ToggleButtonOnChecked exactly like a click.
                    Dispatcher.InvokeAsync(() => toggleButton.IsChecked = true, System.Windows.Threading.DispatcherPriority.Background);
                }
    }

    private void RowOnUnloaded(object sender, RoutedEventArgs e)
    {
        var row = sender as DataGridRow;
        if (row == null) return;

        // The dictionary is keyed by button, so the row is found by scanning the values; with no
        // match the default pair's Key is null and nothing is unhooked.
        var button = rowToggleButtonDictionary.FirstOrDefault(keyValuePair => row.Equals(keyValuePair.Value)).Key;
        if (button == null) return;

        row.PreviewMouseLeftButtonDown -= Row_PreviewMouseLeftButtonDown;
        button.Checked -= ToggleButtonOnChecked;
        button.Unchecked -= ToggleButtonOnUnchecked;
        rowToggleButtonDictionary.Remove(button);
    }

    /// <summary>
    /// A click in the details area of an unselected row selects that row, moves the current cell to
    /// the first column and starts editing; clicks on selected rows or outside the details pass
    /// through untouched.
    /// </summary>
    private void Row_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is DataGridRow row && e.Source is DataGridDetailsPresenter && !row.IsSelected)
        {
            dataGrid.SelectedItem = row.Item;
            dataGrid.CurrentCell = new DataGridCellInfo(row.Item, dataGrid.Columns[0]);
            dataGrid.BeginEdit();
        }
    }

    /// <summary>
    /// Unchecks every other registered button, which collapses their details through
    /// ToggleButtonOnUnchecked, then shows this row's details and sets ExpandedLayerId to its layer
    /// id, or to null if the DataContext isn't a layer wrapper. Example: with layer 3 expanded,
    /// checking layer 5 first clears the id to null as 3 unchecks, then sets it to 5.
    /// </summary>
    private void ToggleButtonOnChecked(object sender, RoutedEventArgs e)
    {
        if (sender is not ToggleButton toggleButton) return;

        var others = rowToggleButtonDictionary.Keys.Except(new[] { toggleButton });
        UncheckToggleButtons(others);
        if (rowToggleButtonDictionary.TryGetValue(toggleButton, out var row))
        {
            row.DetailsVisibility = Visibility.Visible;
        }
        ExpandedLayerId = (toggleButton.DataContext as IPcbLayerWrapper)?.LayerId;
    }

    /// <summary>
    /// Clears ExpandedLayerId only when this button's layer is the expanded one. When the change
    /// starts from ExpandedLayerId itself, the value is already the new id while the old button
    /// unchecks, and this check keeps the new id.
    /// </summary>
    private void ToggleButtonOnUnchecked(object sender, RoutedEventArgs e)
    {
        if (sender is not ToggleButton toggleButton) return;

        if (rowToggleButtonDictionary.TryGetValue(toggleButton, out var row))
        {
            row.DetailsVisibility = Visibility.Collapsed;
        }

        if (ExpandedLayerId != null)
        {
            if((toggleButton.DataContext as IPcbLayerWrapper)?.LayerId == ExpandedLayerId)
                ExpandedLayerId = null;
        }
    }

    private void UncheckToggleButtons(IEnumerable<ToggleButton> toggleButtons)
    {
        foreach (var toggleButton in toggleButtons)
        {
            toggleButton.IsChecked = false;
        }
    }
}
