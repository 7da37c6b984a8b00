/*
 * Shows a top/bottom pair of page layers as one tree item by wrapping each half in its own
 * PageLayerViewModel. Selection flows both ways. Setting IsSelected pushes the value down to both
 * halves. When either half raises SelectionChanged, the group re-raises it, recomputes
 * SelectedIndex, closes the layer details and reports IsSelected as changed. The identity and
 * names shown come from the PageLayerGroup's stack and pair kind, not from either layer.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    /// <summary>
    /// The view model for a pair of page layers shown as one tree item.
    /// </summary>
    public class GroupPageLayerViewModel : NotifyPropertyChangedBase, IGroupLayerTreeItem, ILayerTreeItem
    {
        /// <summary>
        /// The two halves are created in the constructor and never replaced, so Top and Bottom
        /// always return the same objects.
        /// </summary>
        private readonly PageLayerViewModel topLayer;
        private readonly PageLayerViewModel bottomLayer;
        private ICommand closeLayerDetailsCommand;
        private bool isLayerDetailsOpen;
        private int selectedIndex;

        /// <summary>
        /// Create a new instance of this <see cref="GroupPageLayerViewModel"/>
        /// </summary>
        public GroupPageLayerViewModel(PageViewModel sourcePage, PageLayerGroup pageLayerGroup, IPCBPrintPreviewRepository repository)
        {
            topLayer = new PageLayerViewModel(sourcePage, pageLayerGroup.Top, repository);
            bottomLayer = new PageLayerViewModel(sourcePage, pageLayerGroup.Bottom, repository);
            SourceIdentity = pageLayerGroup.StackId;
            SourceName = pageLayerGroup.StackName;
            ViewName = pageLayerGroup.PairKindName;
            // Index 0 means top and 1 means bottom. Bottom is chosen whenever the top is not
            // selected, including when neither half is selected.
            SelectedIndex = topLayer.IsSelected ? 0 : 1;
            // A selection change in either half is routed through OnInternalSelectionChanged,
            // which keeps the group's derived state in step.
            topLayer.SelectionChanged += OnInternalSelectionChanged;
            bottomLayer.SelectionChanged += OnInternalSelectionChanged;
        }

        public event EventHandler SelectionChanged;

        public ICommand CloseLayerDetailsCommand => closeLayerDetailsCommand ?? (closeLayerDetailsCommand = new SimpleCommand(CloseLayerDetails));

        public ILayerTreeItem Top => topLayer;

        public ILayerTreeItem Bottom => bottomLayer;

        /// <summary>
        /// The pair counts as custom if either half is custom.
        /// </summary>
        public bool IsCustomLayerPair => topLayer.IsCustomLayerPair || bottomLayer.IsCustomLayerPair;

        public string SourceIdentity { get; }

        public string SourceName { get; }

        public string ViewName { get; }

        public bool IsSelected
        {
            // The group reads as selected when at least one half is, for example when only the
            // bottom layer is selected.
            get => topLayer.IsSelected || bottomLayer.IsSelected;
            set
            {
                // Both halves receive the same value. Any SelectionChanged they raise runs
                // OnInternalSelectionChanged before the explicit notification below.
                topLayer.IsSelected = value;
                bottomLayer.IsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set => this.Set(ref selectedIndex, value, nameof(SelectedIndex));
        }

        public bool IsLayerDetailsOpen
        {
            get => isLayerDetailsOpen;
            set => this.Set(ref isLayerDetailsOpen, value, nameof(IsLayerDetailsOpen));
        }

        /// <summary>
        /// A group is always built with two layers, so it never reports itself empty.
        /// </summary>
        public bool IsEmpty => false;

        protected virtual void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnInternalSelectionChanged(object sender, EventArgs e)
        {
            // Listeners of the group hear of the change first. Then SelectedIndex is re-synced (0
            // if top is selected, otherwise 1), the details are closed and IsSelected is
            // re-announced, because its value is computed from the halves.
            OnSelectionChanged();
            SelectedIndex = topLayer.IsSelected ? 0 : 1;
            CloseLayerDetails();
            OnPropertyChanged(nameof(IsSelected));
        }

        private void CloseLayerDetails()
        {
            IsLayerDetailsOpen = false;
        }
    }
}
