/*
 * Backs one page of the print preview: the page's display settings, its ordered list of printed
 * layers, and a tree of the board's available layers. Each display-setting setter updates the
 * field and the Page model, writes the value to the repository by page index, and sends a
 * preview-invalidation message. SelectedLayers holds one view model per entry of Model.Layers, in
 * the same order. Removal and reordering rely on the two lists sharing indexes with the
 * repository's page layers. LayerCollections is built on first read; its selection events refresh
 * the visibility flags and the layer count text. The commands are created on first use and toggle
 * editing, search, layer details, layer activation and layer order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Validation;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Helpers;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;
using Melnotro.PCB.Dialogs.Properties;
using System.Collections;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    public class PageViewModel : ValidationViewModelBase, ILayerManager
    {
        #region Private fields
        
        /// <summary>
        /// Injected collaborators: the factory supplies the messenger for preview invalidation,
        /// pageIndexInfo maps this view model to its page index, and the repository receives every
        /// change made to the page.
        /// </summary>
        private readonly IPrintPreviewViewModelFactory factory;
        private readonly IPageIndexInfo pageIndexInfo;
        private readonly IPCBPrintPreviewRepository pcbRepository;

        private ICommand startEditingNameCommand;
        private ICommand endEditingNameCommand;
        private ICommand showSearchCommand;
        private ICommand hideSearchCommand;
        private ICommand showLayerParametersCommand;
        private ICommand hideLayerParametersCommand;
        private ICommand activateLayerCommand;
        private ICommand moveLayerUpCommand;
        private ICommand moveLayerDownCommand;

        private string name;
        private bool showSurfaceMount;
        private bool showThroughHole;
        private bool showHoles;
        private bool showDesignViews;
        private bool mirrorLayers;
        private bool showPadNumbers;
        private bool showPadNets;
        private string padFontSize;
        private bool isEditMode;
        private string searchLayerText;
        private bool isSearchActive;
        /// <summary>
        /// Set once in Initialize to the number of board layers plus the number of board classes;
        /// it is the denominator shown in SelectedLayersState.
        /// </summary>
        private int allLayersCount;

        private object selectedItem;
        private bool isDisplaySettingsShown;
        private bool isLayerSettingsShown;

        /// <summary>
        /// Null until LayerCollections is first read; UpdateSameModels checks it so it does not
        /// touch tree adapters that were never built.
        /// </summary>
        private List<ILayerCollectionTreeItem> layerCollections;

        private PageLayerViewModel selectedLayer;
        /// <summary>
        /// Starts true. Changing it through the property closes any open layer details.
        /// </summary>
        private bool isSelectionMode = true;
        
        #endregion

        #region Various properties

        public PageViewModel(Page page, IPageIndexInfo pageIndexInfo, IPCBPrintPreviewRepository repository,
            IPrintPreviewViewModelFactory factory)
        {
            this.pageIndexInfo = pageIndexInfo;
            this.factory = factory;
            pcbRepository = repository;

            Model = page;
            Initialize();
        }

        public Page Model { get; set; }

        public ObservableCollectionEx<PageLayerViewModel> SelectedLayers { get; private set; }

        /// <summary>
        /// True when the page has no layer list or every entry is a plain Layer or a LayerSet. A
        /// single IteratedLayer, or any other layer type, makes the list fixed.
        /// </summary>
        public bool CanUserChangeLayersList
        {
            get
            {
                var layers = Model.Layers;
                if (layers == null)
                    return true;

                return !layers.Any(layer => layer.LayerType != PageLayerType.Layer &&
                                            layer.LayerType != PageLayerType.LayerSet);
            }
        }

        /// <summary>
        /// A page counts as an all-layers page as soon as any entry is an IteratedLayer; a null
        /// layer list yields false.
        /// </summary>
        public bool IsAllLayersPage
        {
            get
            {
                var layers = Model.Layers;
                if (layers == null)
                    return false;

                return layers.Any(layer => layer.LayerType == PageLayerType.IteratedLayer);
            }
        }

        /// <summary>
        /// Any LayerSet entry marks the page as a drill-layers page; a null layer list yields
        /// false.
        /// </summary>
        public bool IsDrillLayersPage
        {
            get
            {
                var layers = Model.Layers;
                if (layers == null)
                    return false;

                return layers.Any(layer => layer.LayerType == PageLayerType.LayerSet);
            }
        }

        /// <summary>
        /// The repository is asked on every read. The display-setting setters raise PropertyChanged
        /// for this name so the text follows each edit.
        /// </summary>
        public string DisplaySettingsState
        {
            get
            {
                return pcbRepository.IsDefaultPageSettings(Model)
                    ? Resource.PrintPreviewDialog_Pages_DefaultSettings
                    : Resource.PrintPreviewDialog_Pages_CustomSettings;
            }
        }

        /// <summary>
        /// The first number is the count of Model.Layers entries on the page, not the count of
        /// checked tree items. The second is the fixed board total from Initialize.
        /// </summary>
        public string SelectedLayersState
        {
            get { return string.Format(Resource.PrintPreviewDialog_LayersTotal_Pattern, SelectedLayersCount, AllLayersCount); }
        }

        /// <summary>
        /// The index is looked up on each read, so it follows pages that are moved or removed. The
        /// setters treat -1 as "page not found".
        /// </summary>
        public int PageIndex
        {
            get { return pageIndexInfo.GetIndex(this); }
        }

        public int AllLayersCount
        {
            get { return allLayersCount; }
            set { this.Set(ref allLayersCount, value, "AllLayersCount"); }
        }

        /// <summary>
        /// Setting this to true clears IsLayerSettingsShown, so at most one settings panel is open.
        /// The nested setter gets false and so does not call back.
        /// </summary>
        public bool IsDisplaySettingsShown
        {
            get { return isDisplaySettingsShown; }
            set
            {
                this.Set(ref isDisplaySettingsShown, value, "IsDisplaySettingsShown");
                if (value)
                    IsLayerSettingsShown = false;
            }
        }

        /// <summary>
        /// Mirror of IsDisplaySettingsShown: setting this to true hides the display-settings panel,
        /// and setting false leaves the other flag as it is.
        /// </summary>
        public bool IsLayerSettingsShown
        {
            get { return isLayerSettingsShown; }
            set
            {
                this.Set(ref isLayerSettingsShown, value, "IsLayerSettingsShown");
                if (value)
                    IsDisplaySettingsShown = false;
            }
        }

        public int SelectedLayersCount
        {
            get { return Model.Layers.Count; }
        }

        /// <summary>
        /// One-based form of the page index. Index 0 shows as page 1, and an index of -1 would show
        /// as 0.
        /// </summary>
        public int PageNumber
        {
            get { return pageIndexInfo.GetIndex(this) + 1; }
        }

        /// <summary>
        /// Before the new item is stored, the details panel of the outgoing item is closed, whether
        /// it is a single layer or a group. This runs even when the same item is assigned again.
        /// </summary>
        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                var layer = selectedItem as PageLayerViewModel;
                if (layer != null)
                    layer.IsLayerDetailsOpen = false;

                var groupLayer = selectedItem as GroupPageLayerViewModel;
                if (groupLayer != null)
                    groupLayer.IsLayerDetailsOpen = false;

                this.Set(ref selectedItem, value, "SelectedItem");
            }
        }

        /// <summary>
        /// Forwarding to SelectedItem makes the reorder and detail logic see the same item, and
        /// closes the details of whatever was selected before.
        /// </summary>
        public PageLayerViewModel SelectedLayer
        {
            get { return selectedLayer; }
            set
            {
                this.Set(ref selectedLayer, value, "SelectedLayer");
                SelectedItem = value;
            }
        }

        public bool IsEditMode
        {
            get { return isEditMode; }
            set { this.Set(ref isEditMode, value, "IsEditMode"); }
        }

        public bool IsSearchActive
        {
            get { return isSearchActive; }
            set { this.Set(ref isSearchActive, value, "IsSearchActive"); }
        }

        public string SearchLayerText
        {
            get { return searchLayerText; }
            set { this.Set(ref searchLayerText, value, "SearchLayerText"); }
        }

        /// <summary>
        /// Switching mode in either direction closes the details of both the selected layer and the
        /// selected tree item, so no panel stays open across the mode change.
        /// </summary>
        public bool IsSelectionMode
        {
            get { return isSelectionMode; }
            set
            {
                this.Set(ref isSelectionMode, value, "IsSelectionMode");

                if (selectedLayer != null)
                    selectedLayer.IsLayerDetailsOpen = false;

                var layer = selectedItem as PageLayerViewModel;
                if (layer != null)
                    layer.IsLayerDetailsOpen = false;

                var groupLayer = selectedItem as GroupPageLayerViewModel;
                if (groupLayer != null)
                    groupLayer.IsLayerDetailsOpen = false;
            }
        }

        #endregion

        #region Page settings

        /// <summary>
        /// Set returns false when the value is unchanged, so nothing is written. A renamed page is
        /// stored in the model and, if the page index is known, in the repository. Unlike the
        /// display settings, a rename sends no preview invalidation.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (!this.Set(ref name, value, "Name"))
                    return;

                Model.Name = name;
                var index = pageIndexInfo.GetIndex(this);
                if (index != -1)
                    pcbRepository.RenamePage(index, name);
            }
        }

        /// <summary>
        /// Pattern shared by the display flags below: skip if unchanged, copy to Model, write to
        /// the repository only when the page index is found (not -1), then invalidate the preview
        /// and refresh DisplaySettingsState. The order matters: the preview is asked to redraw only
        /// after the model holds the new value.
        /// </summary>
        public bool ShowSurfaceMount
        {
            get { return showSurfaceMount; }
            set
            {
                if (!this.Set(ref showSurfaceMount, value, "ShowSurfaceMount"))
                    return;

                Model.ShowSurfaceMount = showSurfaceMount;
                var index = pageIndexInfo.GetIndex(this);
                if (index != -1)
                    pcbRepository.SetShowSurfaceMount(index, showSurfaceMount);

                SendPreviewInvalidateMessage();
                OnPropertyChanged("DisplaySettingsState");
            }
        }

        public bool ShowThroughHole
        {
            get { return showThroughHole; }
            set
            {
                if (!this.Set(ref showThroughHole, value, "ShowThroughHole"))
                    return;

                Model.ShowThroughHole = showThroughHole;
                var index = pageIndexInfo.GetIndex(this);
                if (index != -1)
                    pcbRepository.SetShowThroughHole(index, showThroughHole);

                SendPreviewInvalidateMessage();
                OnPropertyChanged("DisplaySettingsState");
            }
        }

        public bool ShowHoles
        {
            get { return showHoles; }
            set
            {
                if (!this.Set(ref showHoles, value, "ShowHoles"))
                    return;

                Model.ShowHoles = showHoles;
                var index = pageIndexInfo.GetIndex(this);
                if (index != -1)
                    pcbRepository.SetShowHoles(index, showHoles);

                SendPreviewInvalidateMessage();
                OnPropertyChanged("DisplaySettingsState");
            }
        }

        public bool ShowDesignViews
        {
            get { return showDesignViews; }
            set
            {
                if (!this.Set(ref showDesignViews, value, "ShowDesignViews"))
                    return;

                Model.ShowDesignViews = showDesignViews;
                var index = pageIndexInfo.GetIndex(this);
                if (index != -1)
                    pcbRepository.SetShowDesignViews(index, showDesignViews);

                SendPreviewInvalidateMessage();
                OnPropertyChanged("DisplaySettingsState");
            }
        }

        public bool MirrorLayers
        {
            get { return mirrorLayers; }
            set
            {
                if (!this.Set(ref mirrorLayers, value, "MirrorLayers"))
                    return;

                Model.MirrorLayers = mirrorLayers;
                var index = pageIndexInfo.GetIndex(this);
                if (index != -1)
                    pcbRepository.SetMirrorLayers(index, mirrorLayers);

                SendPreviewInvalidateMessage();
                OnPropertyChanged("DisplaySettingsState");
            }
        }

        public bool ShowPadNumbers
        {
            get { return showPadNumbers; }
            set
            {
                if (!this.Set(ref showPadNumbers, value, "ShowPadNumbers"))
                    return;

                Model.ShowPadNumbers = showPadNumbers;
                var index = pageIndexInfo.GetIndex(this);
                if (index != -1)
                    pcbRepository.SetShowPadNumbers(index, showPadNumbers);

                SendPreviewInvalidateMessage();
                OnPropertyChanged("DisplaySettingsState");
            }
        }

        public bool ShowPadNets
        {
            get { return showPadNets; }
            set
            {
                if (!this.Set(ref showPadNets, value, "ShowPadNets"))
                    return;

                Model.ShowPadNets = showPadNets;
                var index = pageIndexInfo.GetIndex(this);
                if (index != -1)
                    pcbRepository.SetShowPadNets(index, showPadNets);

                SendPreviewInvalidateMessage();
                OnPropertyChanged("DisplaySettingsState");
            }
        }

        /// <summary>
        /// Kept as a string so invalid text can be typed and validated; the attribute's error is
        /// read back through the indexer below.
        /// </summary>
        [ShouldBePositiveInteger]
        public string PadFontSize
        {
            get { return padFontSize; }
            set
            {
                if (!this.Set(ref padFontSize, value, "PadFontSize"))
                    return;

                // A non-empty error string means the text failed validation. The text stays in the
                // field for the view, but Model and the repository keep the last valid size. For
                // example "abc" stops here, while "12" goes on and is parsed to 12.
                if (!string.IsNullOrEmpty(this["PadFontSize"]))
                    return;

                var index = pageIndexInfo.GetIndex(this);
                // int.Parse is reached only after validation has reported no error for the current
                // text.
                Model.PadFontSize = int.Parse(PadFontSize);
                pcbRepository.SetPadNumberFontSize(index, Model.PadFontSize);

                SendPreviewInvalidateMessage();
                OnPropertyChanged("DisplaySettingsState");
            }
        }

        #endregion

        #region Layer collections

        /// <summary>
        /// Built once, on first read. Repeat reads return the same list, so the SelectionChanged
        /// handlers are attached only once per collection.
        /// </summary>
        public List<ILayerCollectionTreeItem> LayerCollections
        {
            get
            {
                if (layerCollections == null)
                {
                    layerCollections = new List<ILayerCollectionTreeItem>();

                    // Copied to a List because RemoveMechLayerIfInPair removes items from it. This
                    // leaves mechanical layers that belong to a component pair only under the
                    // pairs group.
                    var mechanicalLayers = pcbRepository.GetMechanicalLayers(Model).ToList();
                    var layerPairs = pcbRepository.GetLayerPairs(Model);
                    RemoveMechLayerIfInPair(layerPairs, mechanicalLayers);

                    SignalLayers = new LayerCollectionTreeAdapter(Resource.PrintPreviewDialog_Layers_SignalAndPlaneLayers,
                        pcbRepository.GetSignalAndPlaneLayers(Model).Select(x => new PageLayerViewModel(this, x, pcbRepository)));

                    // The third argument is the repository's ShowSeparateLayerGroups setting,
                    // passed through to the group adapter.
                    ComponentLayerPairs = new GroupLayerCollectionTreeAdapter(Resource.PrintPreviewDialog_Layers_ComponentLayerPairs,
                        layerPairs.Select(x => new GroupPageLayerViewModel(this, x, pcbRepository)),
                        pcbRepository.ShowSeparateLayerGroups());

                    MechanicalLayers = new LayerCollectionTreeAdapter(Resource.PrintPreviewDialog_Layers_MechanicalLayers,
                        mechanicalLayers.Select(x => new PageLayerViewModel(this, x, pcbRepository)));

                    LayerClasses = new LayerCollectionTreeAdapter(Resource.PrintPreviewDialog_Layers_Classes,
                        pcbRepository.GetLayerClasses(Model).Select(x => new PageLayerViewModel(this, x, pcbRepository)));

                    OtherLayers = new LayerCollectionTreeAdapter(Resource.PrintPreviewDialog_Layers_OtherLayers,
                        pcbRepository.GetOtherLayers(Model).Select(x => new PageLayerViewModel(this, x, pcbRepository)));

                    // The order of this array is the order of the categories in the tree.
                    layerCollections.AddRange(new ILayerCollectionTreeItem[]
                    {
                        SignalLayers, ComponentLayerPairs, MechanicalLayers, LayerClasses, OtherLayers
                    });

                    foreach (var collection in layerCollections)
                        collection.SelectionChanged += OnSelectionChanged;
                }

                return layerCollections;
            }
        }

        /// <summary>
        /// True only if all five collections report true. Before LayerCollections has been read the
        /// collections are null, so this yields false.
        /// </summary>
        public bool AreAllLayersVisibleDefined
        {
            get
            {
                return (SignalLayers?.AreAllLayersVisibleDefined ?? false) &&
                       (ComponentLayerPairs?.AreAllLayersVisibleDefined ?? false) &&
                       (MechanicalLayers?.AreAllLayersVisibleDefined ?? false) &&
                       (OtherLayers?.AreAllLayersVisibleDefined ?? false) &&
                       (LayerClasses?.AreAllLayersVisibleDefined ?? false);
            }
        }

        /// <summary>
        /// The getter needs every collection to have at least one visible layer. The setter pushes
        /// the same value into each collection that exists and skips the ones not yet built.
        /// </summary>
        public bool AreAnyLayersVisible
        {
            get
            {
                return (SignalLayers?.AreAnyLayersVisible ?? false) &&
                       (ComponentLayerPairs?.AreAnyLayersVisible ?? false) &&
                       (MechanicalLayers?.AreAnyLayersVisible ?? false) &&
                       (OtherLayers?.AreAnyLayersVisible ?? false) &&
                       (LayerClasses?.AreAnyLayersVisible ?? false);
            }
            set
            {
                if (SignalLayers != null)
                    SignalLayers.AreAnyLayersVisible = value;
                if (ComponentLayerPairs != null)
                    ComponentLayerPairs.AreAnyLayersVisible = value;
                if (MechanicalLayers != null)
                    MechanicalLayers.AreAnyLayersVisible = value;
                if (OtherLayers != null)
                    OtherLayers.AreAnyLayersVisible = value;
                if (LayerClasses != null)
                    LayerClasses.AreAnyLayersVisible = value;
            }
        }

        /// <summary>
        /// This property and the four category properties that follow are assigned only inside the
        /// LayerCollections getter and stay null until it runs.
        /// </summary>
        public ILayerCollectionTreeItem SignalLayers { get; private set; }

        public IGroupLayerSourceCollection ComponentLayerPairs { get; private set; }

        public ILayerCollectionTreeItem MechanicalLayers { get; private set; }

        public ILayerCollectionTreeItem OtherLayers { get; private set; }

        public ILayerCollectionTreeItem LayerClasses { get; private set; }

        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached in its field, so bindings always get
        /// the same instance.
        /// </summary>
        public ICommand StartEditingNameCommand
        {
            get { return startEditingNameCommand ?? (startEditingNameCommand = new SimpleCommand(OnStartEditingNameCommand)); }
        }

        public ICommand EndEditingNameCommand
        {
            get { return endEditingNameCommand ?? (endEditingNameCommand = new SimpleCommand(OnEndEditingNameCommand)); }
        }

        public ICommand ShowSearchCommand
        {
            get { return showSearchCommand ?? (showSearchCommand = new SimpleCommand(OnShowSearchCommand)); }
        }

        public ICommand HideSearchCommand
        {
            get { return hideSearchCommand ?? (hideSearchCommand = new SimpleCommand(OnHideSearchCommand)); }
        }

        public ICommand ShowLayerParametersCommand
        {
            get { return showLayerParametersCommand ?? (showLayerParametersCommand = new SimpleCommand(ShowLayerParameters)); }
        }

        public ICommand HideLayerParametersCommand
        {
            get { return hideLayerParametersCommand ?? (hideLayerParametersCommand = new SimpleCommand(HideLayerParameters)); }
        }

        public ICommand ActivateLayerCommand
        {
            get { return activateLayerCommand ?? (activateLayerCommand = new SimpleCommand(ActivateLayer)); }
        }

        public ICommand MoveLayerUpCommand
        {
            // The move commands have can-execute predicates, so the view can disable them at the
            // ends of the list.
            get { return moveLayerUpCommand ?? (moveLayerUpCommand = new SimpleCommand(MoveLayerUp, CanMoveLayerUp)); }
        }

        public ICommand MoveLayerDownCommand
        {
            get { return moveLayerDownCommand ?? (moveLayerDownCommand = new SimpleCommand(MoveLayerDown, CanMoveLayerDown)); }
        }

        #endregion

        #region ILayerManager

        /// <summary>
        /// Projects each match to its index plus one, so FirstOrDefault returns 0 when nothing
        /// matches. Subtracting one then gives -1 for "not found" and the real index otherwise: a
        /// match at position 0 gives 1 - 1 = 0. Models are compared with ==, and the first match
        /// wins.
        /// </summary>
        public int GetLayerIndex(PageLayer model)
        {
            return SelectedLayers
                .Select((value, index) => new { value, index })
                .Where(pair => pair.value.Model == model)
                .Select(pair => pair.index + 1)
                .FirstOrDefault() - 1;
        }

        /// <summary>
        /// The message carries this page view model, so receivers can tell which page's preview
        /// must be redrawn.
        /// </summary>
        public void SendPreviewInvalidateMessage()
        {
            factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
        }

        /// <summary>
        /// The same PageLayer model can be shown by several view models: in SelectedLayers and in
        /// the tree categories or pair groups. Each of them raises a Color change so every copy
        /// repaints. The tree part runs only if the tree has been built.
        /// </summary>
        public void UpdateSameModels(PageLayer model)
        {
            if (layerCollections != null)
            {
                RaiseColorChangedForModel(SignalLayers.Layers.OfType<PageLayerViewModel>(), model);
                RaiseColorChangedForModel(MechanicalLayers.Layers.OfType<PageLayerViewModel>(), model);
                RaiseColorChangedForModel(OtherLayers.Layers.OfType<PageLayerViewModel>(), model);
                RaiseColorChangedForModel(ComponentLayerPairs.AllLayers.OfType<PageLayerViewModel>(), model);
            }

            RaiseColorChangedForModel(SelectedLayers, model);
        }

        public void AddLayerToPage(PageLayerViewModel viewModel)
        {
            // The last argument tells the repository whether the added view model comes from the
            // layer-classes category.
            pcbRepository.AddPageLayer(Model, PageIndex, viewModel.Model,
                LayerClasses.Layers.Contains((ILayerTreeItem)viewModel));

            // SelectedLayers is rebuilt from Model.Layers after the repository call, so it follows
            // whatever AddPageLayer left in the model. Change events are suppressed while the list
            // is cleared and refilled. New view models are created, so the earlier SelectedLayer
            // instance is no longer in the list.
            using (SelectedLayers.DeclareSuppressChangeEventsBlock())
            {
                SelectedLayers.Clear();
                foreach (var layer in Model.Layers)
                    SelectedLayers.Add(new PageLayerViewModel(this, layer, pcbRepository));
            }

            SendPreviewInvalidateMessage();
        }

        public void RemoveLayerFromPage(PageLayerViewModel viewModel)
        {
            // Nothing is removed unless at least one layer in SelectedLayers is marked selected.
            if (!SelectedLayers.Any(p => p.IsSelected))
                return;

            // Collects every position whose model equals the given one and sorts them in
            // descending order. Removing from the back keeps the lower indexes valid. With matches
            // at 1 and 4, removing 4 first leaves 1 in place, while removing 1 first would shift
            // the entry at 4 down to 3.
            var indexes = SelectedLayers
                .Select((vm, idx) => new { index = idx, viewModel = vm })
                .Where(obj => obj.viewModel.Model == viewModel.Model)
                .Select(obj => obj.index)
                .OrderByDescending(idx => idx)
                .ToArray();

            var removed = new List<PageLayerViewModel>();
            foreach (var index in indexes)
            {
                // SelectedLayers is not changed inside the loop, so its indexes stay aligned with
                // Model.Layers and with the repository while each entry is deleted. The collected
                // instances are removed afterward.
                removed.Add(SelectedLayers[index]);
                Model.Layers.RemoveAt(index);
                pcbRepository.DeletePageLayer(PageIndex, index);
            }

            foreach (var layer in removed)
                SelectedLayers.Remove(layer);

            SendPreviewInvalidateMessage();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Handler for SelectionChanged on every tree collection; it refreshes the aggregate
        /// properties that depend on what is checked in the tree.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("AreAllLayersVisibleDefined");
            OnPropertyChanged("AreAnyLayersVisible");
            OnPropertyChanged("SelectedLayersState");
        }

        private void RaiseColorChangedForModel(IEnumerable<PageLayerViewModel> layers, PageLayer model)
        {
            foreach (var layer in layers)
            {
                if (layer.Model == model)
                    layer.RaisePropertyChanged("Color");
            }
        }

        /// <summary>
        /// Moving up is disabled when there is no list or no selected layer, or when the selected
        /// layer is already first.
        /// </summary>
        private bool CanMoveLayerUp()
        {
            return SelectedLayers != null && SelectedLayer != null && SelectedLayer != SelectedLayers.FirstOrDefault();
        }

        private void MoveLayerUp()
        {
            // IndexOf returns -1 when SelectedLayer is not in the list, for example after a
            // rebuild by AddLayerToPage. Both -1 and 0 fail the check and return.
            var index = SelectedLayers.IndexOf(SelectedLayer);
            if (index < 1)
                return;

            SwapElements(index, index - 1);
            SendPreviewInvalidateMessage();
        }

        /// <summary>
        /// Rejects any index outside the list. It then swaps the same two positions in the view
        /// list, the model list and the repository to keep all three aligned. Finally it reselects
        /// the moved layer: after swapping 2 and 1, the layer that was at 2 is at 1.
        /// </summary>
        private void SwapElements(int firstIndex, int secondIndex)
        {
            if (secondIndex < 0 || secondIndex > SelectedLayers.Count - 1 ||
                firstIndex < 0 || firstIndex > SelectedLayers.Count - 1)
                return;

            CollectionSwapHelper.Swap(SelectedLayers, firstIndex, secondIndex);
            CollectionSwapHelper.Swap(Model.Layers, firstIndex, secondIndex);
            pcbRepository.ChangePageLayerPosition(PageIndex, firstIndex, secondIndex);
            // Assigning SelectedLayer also goes through SelectedItem, which closes the moved
            // layer's details panel.
            SelectedLayer = SelectedLayers[secondIndex];
        }

        private bool CanMoveLayerDown()
        {
            return SelectedLayers != null && SelectedLayer != null && SelectedLayer != SelectedLayers.LastOrDefault();
        }

        /// <summary>
        /// Returns early for the last element: with 5 layers, index 4 is greater than 3. An index
        /// of -1 passes this check, but SwapElements rejects it because its first index is
        /// negative.
        /// </summary>
        private void MoveLayerDown()
        {
            var index = SelectedLayers.IndexOf(SelectedLayer);
            if (index > SelectedLayers.Count - 2)
                return;

            SwapElements(index, index + 1);
            SendPreviewInvalidateMessage();
        }

        /// <summary>
        /// Toggles whichever kind of item is selected. A layer or group that becomes unselected
        /// also has its details closed. A category node flips the visibility of all its layers
        /// instead.
        /// </summary>
        private void ActivateLayer()
        {
            var layer = selectedItem as PageLayerViewModel;
            if (layer != null)
            {
                layer.IsSelected = !layer.IsSelected;
                if (!layer.IsSelected)
                    layer.IsLayerDetailsOpen = false;
                return;
            }

            var groupLayer = selectedItem as GroupPageLayerViewModel;
            if (groupLayer != null)
            {
                groupLayer.IsSelected = !groupLayer.IsSelected;
                if (!groupLayer.IsSelected)
                    groupLayer.IsLayerDetailsOpen = false;
                return;
            }

            var collection = selectedItem as LayerCollectionTreeAdapter;
            if (collection != null)
                collection.AreAnyLayersVisible = !collection.AreAnyLayersVisible;
        }

        /// <summary>
        /// Details open only for an item that is currently selected on the page; an unselected
        /// layer is left unchanged.
        /// </summary>
        private void ShowLayerParameters()
        {
            var layer = selectedItem as PageLayerViewModel;
            if (layer != null && layer.IsSelected)
                layer.IsLayerDetailsOpen = true;

            var groupLayer = selectedItem as GroupPageLayerViewModel;
            if (groupLayer != null && groupLayer.IsSelected)
                groupLayer.IsLayerDetailsOpen = true;
        }

        private void HideLayerParameters()
        {
            var layer = selectedItem as PageLayerViewModel;
            if (layer != null && layer.IsSelected)
                layer.IsLayerDetailsOpen = false;

            var groupLayer = selectedItem as GroupPageLayerViewModel;
            if (groupLayer != null && groupLayer.IsSelected)
                groupLayer.IsLayerDetailsOpen = false;
        }

        private void OnStartEditingNameCommand()
        {
            IsEditMode = true;
        }

        private void OnEndEditingNameCommand()
        {
            IsEditMode = false;
        }

        private void OnShowSearchCommand()
        {
            IsSearchActive = true;
        }

        /// <summary>
        /// The search text is cleared before search is hidden, so reopening search starts empty.
        /// </summary>
        private void OnHideSearchCommand()
        {
            SearchLayerText = string.Empty;
            IsSearchActive = false;
        }

        /// <summary>
        /// Fills the backing fields directly rather than through the setters. The setters would
        /// write every value back to the repository and send preview invalidations during
        /// construction. AllLayersCount goes through its property, which only raises a change
        /// notification.
        /// </summary>
        private void Initialize()
        {
            name = Model.Name;
            showSurfaceMount = Model.ShowSurfaceMount;
            showThroughHole = Model.ShowThroughHole;
            showHoles = Model.ShowHoles;
            showDesignViews = Model.ShowDesignViews;
            mirrorLayers = Model.MirrorLayers;
            showPadNumbers = Model.ShowPadNumbers;
            showPadNets = Model.ShowPadNets;
            AllLayersCount = pcbRepository.GetBoardLayers().Length + pcbRepository.GetBoardClasses().Length;
            // Stored as text because the editable PadFontSize property is a validated string.
            padFontSize = Model.PadFontSize.ToString();

            // One view model per Model.Layers entry, in the same order. GetLayerIndex,
            // RemoveLayerFromPage and SwapElements depend on this index alignment.
            SelectedLayers = new ObservableCollectionEx<PageLayerViewModel>();
            foreach (var layer in Model.Layers)
                SelectedLayers.Add(new PageLayerViewModel(this, layer, pcbRepository));
        }

        /// <summary>
        /// For each pair, removes the first mechanical layer whose ID equals the pair's top ID,
        /// then the first one matching the bottom ID. For example, a pair with layer IDs 5 and 6
        /// against a mechanical list of 5, 6 and 7 leaves only 7. A duplicate ID in the list would
        /// lose only one entry per pair side.
        /// </summary>
        private void RemoveMechLayerIfInPair(IList<PageLayerGroup> pairLayers, List<PageLayer> mechLayers)
        {
            foreach (var layer in pairLayers)
            {
                var mechLayer = mechLayers.FirstOrDefault(x => x.LayerId.ID == layer.Top.LayerId.ID);
                if (mechLayer != null)
                    mechLayers.Remove(mechLayer);

                mechLayer = mechLayers.FirstOrDefault(x => x.LayerId.ID == layer.Bottom.LayerId.ID);
                if (mechLayer != null)
                    mechLayers.Remove(mechLayer);
            }
        }

        #endregion
    }
}
