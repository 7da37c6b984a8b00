/*
 * Groups layer tree items under one name and turns their individual selections into counts and
 * flags for a parent node. The constructor copies the layers and subscribes to each layer's
 * SelectionChanged. On any layer change, property-changed is raised for all four derived values,
 * and the adapter raises its own SelectionChanged so that a parent can react in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    public class LayerCollectionTreeAdapter
        : NotifyPropertyChangedBase
        , ILayerCollectionTreeItem
    {
        public LayerCollectionTreeAdapter(String name, IEnumerable<ILayerTreeItem> layers)
        {
            this.Name   = name;
            // ToList takes a snapshot, so the source is enumerated once here and the counts below
            // always work on this fixed set; items added to the source later are neither counted
            // nor subscribed.
            this.Layers = layers.ToList();

            foreach (ILayerTreeItem layer in this.Layers)
            {
                layer.SelectionChanged += this.OnLayerSelectionChanged;
            }
        }
        public String                           Name           { get; }
        public IEnumerable<ILayerTreeItem>      Layers         { get; }
        public virtual  Int32                   AllLayersCount => this.Layers.Count();
        public          Int32                   SelectedLayersCount { get { return this.Layers.Count(x => x.IsSelected); } }
        /// <summary>
        /// Reading is true if at least one layer is selected. Writing assigns every layer, and each
        /// layer that raises SelectionChanged on assignment calls back into
        /// OnLayerSelectionChanged. Setting three layers therefore sends the notifications three
        /// times.
        /// </summary>
        public virtual  Boolean                 AreAnyLayersVisible { get { return this.Layers.Any(x => x.IsSelected); } set { foreach (ILayerTreeItem layer in this.Layers) { layer.IsSelected = value; } } }
        /// <summary>
        /// For an empty Layers list this is true, because All holds vacuously, while
        /// AreAnyLayersVisible is false.
        /// </summary>
        public          Boolean                 AreAllLayersVisibleDefined => this.Layers.All(layer => layer.IsSelected);

        public event EventHandler SelectionChanged;

        protected virtual void OnLayerSelectionChanged(Object sender, EventArgs e)
        {
            this.OnPropertyChanged(nameof(this.AllLayersCount));
            this.OnPropertyChanged(nameof(this.SelectedLayersCount));
            this.OnPropertyChanged(nameof(this.AreAnyLayersVisible));
            this.OnPropertyChanged(nameof(this.AreAllLayersVisibleDefined));

            this.OnSelectionChanged();
        }

        protected virtual void OnSelectionChanged()
        => SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
}
