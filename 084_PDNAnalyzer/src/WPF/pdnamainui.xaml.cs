/*
 * Code-behind for the main analyzer view: it connects the view to MainViewModel, turns mouse
 * gestures on the workspace into simulator commands, and builds the workspace context menu each
 * time it opens. A double click is routed by the clicked element's view model type to an edit
 * method, and holding Ctrl turns a VRM double click into navigation to its network. The context
 * menu is cleared and refilled from the element under the pointer, and some entries appear only
 * when their command reports it can run. Several accessors walk the visual tree to reach named
 * parts inside the main content template, so they depend on that template being present in the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using PDNA.DataModel;
using PDNAnalyzer.WPF.ViewModel;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using UserControl = System.Windows.Controls.UserControl;

namespace PDNAnalyzer.WPF
{
    public partial class PdnaMainUI : UserControl
    {
        #region constructor

        public PdnaMainUI()
        {
            // SetDataContext runs after InitializeComponent, so a data context already assigned by
            // then is seen and given the view at once.
            InitializeComponent();
            SetDataContext();
        }
        #endregion

        #region DataContext definition. This part of code will be invoked for binding the data context for view, and view model, but now we connect view and viewmodel manuly.

        /// <summary>
        /// Covers both orders: a MainViewModel that is already in place gets the view immediately,
        /// and the handler catches any that arrives later.
        /// </summary>
        private void SetDataContext()
        {
            if (this.DataContext != null && this.DataContext is PDNAnalyzer.WPF.ViewModel.MainViewModel)
            {
                (this.DataContext as PDNAnalyzer.WPF.ViewModel.MainViewModel).SetView(this);
            }

            this.DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A context of another type, or null when the context is cleared, is ignored.
            PDNAnalyzer.WPF.ViewModel.MainViewModel viewModel = e.NewValue as PDNAnalyzer.WPF.ViewModel.MainViewModel;
            if (viewModel != null)
            {
                viewModel.SetView(this);
            }
        }
        #endregion

        #region Following methods are events response functions defined on View level, it should be invoked in ViewModel level.
        /// <summary>
        /// Dispatches on the concrete view model type, and the first matching check wins, so the
        /// order of the checks matters if one of these types derives from another. A network is not
        /// edited but becomes the selected node, and an unmatched type does nothing.
        /// SimulationLimitChanged is cleared first, so only a change made during this call can
        /// trigger ReanalyzeResult at the end.
        /// </summary>
        private void EditViewModel(object dataContext)
        {
            mainViewModel.CurrentSimulator.SimulationLimitChanged = false;

            if (dataContext is PDNAnalyzer.WPF.ViewModel.NetViewModel)
            {
                NetViewModel net = (PDNAnalyzer.WPF.ViewModel.NetViewModel)dataContext;
                // Nets go through EditNetCommand and are edited only if CanExecute accepts them;
                // the other types call the simulator's edit methods directly.
                if (mainViewModel.CurrentSimulator.EditNetCommand.CanExecute(net))
                    mainViewModel.CurrentSimulator.EditNetCommand.Execute(net);
            }
            else if (dataContext is PDNAnalyzer.WPF.ViewModel.BatteryViewModel)
                mainViewModel.CurrentSimulator.EditBattery((PDNAnalyzer.WPF.ViewModel.BatteryViewModel)dataContext);
            else if (dataContext is PDNAnalyzer.WPF.ViewModel.CurrentLoadViewModel)
                mainViewModel.CurrentSimulator.EditCurrentLoad((PDNAnalyzer.WPF.ViewModel.CurrentLoadViewModel)dataContext);
            else if (dataContext is PDNAnalyzer.WPF.ViewModel.ResistorViewModel)
                mainViewModel.CurrentSimulator.EditResistorLoad((PDNAnalyzer.WPF.ViewModel.ResistorViewModel)dataContext);
            else if (dataContext is PDNAnalyzer.WPF.ViewModel.SeriesElementViewModel)
                mainViewModel.CurrentSimulator.EditSeriesElement((PDNAnalyzer.WPF.ViewModel.SeriesElementViewModel)dataContext);
            else if (dataContext is PDNAnalyzer.WPF.ViewModel.PassivesViewModel)
                mainViewModel.CurrentSimulator.EditPassives((PDNAnalyzer.WPF.ViewModel.PassivesViewModel)dataContext);
            else if (dataContext is PDNAnalyzer.WPF.ViewModel.LinearVRMViewModel)
                mainViewModel.CurrentSimulator.EditLinearVRM((PDNAnalyzer.WPF.ViewModel.LinearVRMViewModel)dataContext);
            else if (dataContext is PDNAnalyzer.WPF.ViewModel.SwitchedModeVRMViewModel)
                mainViewModel.CurrentSimulator.EditSwitchedModeVRM((PDNAnalyzer.WPF.ViewModel.SwitchedModeVRMViewModel)dataContext);
            else if (dataContext is PDNAnalyzer.WPF.ViewModel.SwitchedModeSenseVRMViewModel)
                mainViewModel.CurrentSimulator.EditSwitchedModeSenseVRM((PDNAnalyzer.WPF.ViewModel.SwitchedModeSenseVRMViewModel)dataContext);
            else if(dataContext is PDNAnalyzer.WPF.ViewModel.NetworkViewModel)
                mainViewModel.SelectedNode = dataContext;

            // The flag was reset at the top, so re-analysis runs only when the edit above set it
            // again.
            if (mainViewModel.CurrentSimulator.SimulationLimitChanged)
                mainViewModel.CurrentSimulator.ReanalyzeResult(); 
        }

        private void ViewModelControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // sometimes data context can be null and that crashed melnotro so isolating it here
            if (element != null && element.DataContext != null)
            {
                // With either Ctrl key held, the double click navigates instead of editing. A
                // non-VRM context gives a null vrm here, and the command's CanExecute decides
                // whether anything happens.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    VRMViewModelBase vrm = element.DataContext as VRMViewModelBase;
                    if (mainViewModel.CurrentSimulator.GotoNetworkByVRMCommand.CanExecute(vrm))
                        mainViewModel.CurrentSimulator.GotoNetworkByVRMCommand.Execute(vrm);
                }
                else
                {
                    EditViewModel(element.DataContext);
                }
            }

            // The event is marked handled even when nothing was done, so the double click stops
            // here and does not bubble to parent controls.
            e.Handled = true;
        }

        /// <summary>
        /// A plain left click opens the button's own context menu as a drop-down below the button,
        /// enabling the menu first.
        /// </summary>
        private void SetupButton_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
            (sender as Button).ContextMenu.Placement = PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
        }
        private void Workspace_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        private void ViewModelControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        #region Context Menu

        /// <summary>
        /// Creates an item bound to the command and its parameter, so the item's enabled state
        /// follows the command's CanExecute for that parameter. The item goes under parentMenuItem
        /// when one is given, otherwise at the menu's top level; menu is used only in the second
        /// case.
        /// </summary>
        private MenuItem AddMenuItem(ContextMenu menu, string headerString, System.Windows.Input.ICommand command, MenuItem parentMenuItem = null, object commandParameter = null)
        {
            MenuItem m = new MenuItem();
            m.Header = headerString;
            m.CommandParameter = commandParameter;
            m.Command = command;
            if (parentMenuItem != null)
                parentMenuItem.Items.Add(m);
            else
                menu.Items.Add(m);
            return m;
        }

        /// <summary>
        /// The same menu object is reused on every opening, so it is cleared first. VRM items, the
        /// network submenu and the copy-load submenu appear only when their commands accept the
        /// clicked object. Edit Net, Extend Net, Add Source, Add Load, Delete and Settings are
        /// always added and rely on command state for whether they are enabled. Reset is shown only
        /// when the click did not land on a selectable element.
        /// </summary>
        private void BuildContextMenu(ContextMenu menu, object dataContext)
        {
            menu.Items.Clear();
            AddMenuItem(menu, "New Network", mainViewModel.CurrentSimulator.NewNetworkCommand);

            // Null when the click was not on a VRM; the CanExecute checks below decide what a null
            // VRM allows.
            var vrmViewModel = dataContext as VRMViewModelBase;

            if (mainViewModel.CurrentSimulator.GotoNetworkByVRMCommand.CanExecute(vrmViewModel))
            {
                AddMenuItem(menu, mainViewModel.CurrentSimulator.GotoNetworkByVRMCommandName, mainViewModel.CurrentSimulator.GotoNetworkByVRMCommand, commandParameter: vrmViewModel);
            }

            if (mainViewModel.CurrentSimulator.AddVRMToNewNetworkCommand.CanExecute(vrmViewModel))
                AddMenuItem(menu, "Add VRM To New Network", mainViewModel.CurrentSimulator.AddVRMToNewNetworkCommand, commandParameter: vrmViewModel);
            // Each network is tested by pairing it with the clicked VRM, the same tuple the
            // command receives when the submenu item is chosen. The query is lazy, so CanExecute
            // runs again for Count and again in the loop.
            var nets = mainViewModel.CurrentSimulator.Networks.Where(x => mainViewModel.CurrentSimulator.AddVRMToExistingNetworkCommand.CanExecute(new Tuple<VRMViewModelBase, NetworkViewModel>(vrmViewModel, x)));
            if (nets != null && nets.Count() > 0)
            {
                MenuItem existingNetwork = new MenuItem();
                existingNetwork.Header = "Add VRM To Existing Network";
                menu.Items.Add(existingNetwork);
                foreach (var n in nets)
                {
                    // The network's name is the header, and the same (VRM, network) tuple is the
                    // parameter, under the existingNetwork submenu.
                    AddMenuItem(menu, n.Name, mainViewModel.CurrentSimulator.AddVRMToExistingNetworkCommand, existingNetwork, new Tuple<VRMViewModelBase, NetworkViewModel>(vrmViewModel, n));
                }
            }

            menu.Items.Add(new Separator());
            // dataContext as NetViewModel is null when the click was not on a net, and the
            // command's CanExecute then governs the item.
            AddMenuItem(menu, "Edit Net", mainViewModel.CurrentSimulator.EditNetCommand, commandParameter: dataContext as NetViewModel);
            AddMenuItem(menu, "Extend Net", mainViewModel.CurrentSimulator.ExtendNetCommand, commandParameter: dataContext as NetViewModel);
            AddMenuItem(menu, "Add Source", mainViewModel.CurrentSimulator.AddDeviceCommand, commandParameter: "Source");
            AddMenuItem(menu, "Add Load", mainViewModel.CurrentSimulator.AddDeviceCommand, commandParameter: "Load");

            var elementViewModel = dataContext as ElementViewModel;

            // Components that CopyLoadCommand accepts as a target for the clicked element, as an
            // (element, component) tuple, sorted with DesignatorComparer. Like the network list,
            // this is evaluated again for Count and for the loop.
            var components = mainViewModel.CurrentSimulator.Model.Components.Where(
                x =>
                    mainViewModel.CurrentSimulator.CopyLoadCommand.CanExecute(new Tuple<ElementViewModel, ComponentObject>(elementViewModel, x)))
                .OrderBy(x => x.Designator, new DesignatorComparer());

            if (components != null && components.Count() > 0)
            {
                MenuItem copyLoadSubMenu = new MenuItem();
                copyLoadSubMenu.Header = "Copy Load To...";
                menu.Items.Add(copyLoadSubMenu);
                foreach (var component in components)
                {
                    AddMenuItem(menu, component.Designator, mainViewModel.CurrentSimulator.CopyLoadCommand, copyLoadSubMenu, new Tuple<ElementViewModel, ComponentObject>(elementViewModel, component));
                }
            }

            menu.Items.Add(new Separator());
            AddMenuItem(menu, "Delete", mainViewModel.CurrentSimulator.DeleteSelectedElementCommand);
            AddMenuItem(menu, "Settings", mainViewModel.CurrentSimulator.ShowSettingsWindowCmd);
            // Reset appears for clicks on empty space or on items that are not ISelectable.
            if (dataContext == null || !(dataContext is ISelectable))
                AddMenuItem(menu, "Reset", mainViewModel.CurrentSimulator.ResetCurrentNetworkCommand);
        }

        #endregion

        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Only menus owned by a ScrollViewer are rebuilt. e.OriginalSource is the innermost
            // element under the pointer, so its DataContext identifies what was right-clicked.
            // When the source is not a FrameworkElement, the menu keeps its previous items.
            if (sender is ScrollViewer)
            {
                var menu = (sender as ScrollViewer).ContextMenu;
                var source = e.OriginalSource as FrameworkElement;

                if (menu != null && source != null)
                {
                    BuildContextMenu(menu, source.DataContext);
                }
            }
        }

        private void NetControl_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Read-only access to this view's mainViewModel for callers outside the class.
        /// </summary>
        public ViewModel.MainViewModel PdnaMainViewModel
        {
            get { return this.mainViewModel; }
        }

        // returns all the controls that are inside the parent.  
        private List<FrameworkElement> AllChildren(DependencyObject parent)
        {
            // Depth-first and pre-order: each child is added before its own descendants, so the
            // list follows visual-tree order. Nodes that are not FrameworkElements are left out,
            // but their children are still searched.
            var _List = new List<FrameworkElement>();
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(parent) - 1; i++)
            {
                var _Child = VisualTreeHelper.GetChild(parent, i);
                if (_Child is FrameworkElement)
                    _List.Add(_Child as FrameworkElement);
                _List.AddRange(AllChildren(_Child));
            }
            return _List;
        }

        // returns the canvas control that the vrm, layers, vias are drawn on
        public Canvas GetCanvas()
        {
            // Returns the first PdnaCanvas below the main content, or null when there is no main
            // content or no canvas. It walks the whole subtree on every call.
            var mainContent = GetMainContent();
            if (mainContent == null)
                return null;
            return AllChildren(mainContent).FirstOrDefault(x => x is PdnaCanvas) as Canvas;
        }

        // returns the main content control of the template
        public ContentControl GetMainContent()
        {
            // The first ContentPresenter found in mainUI hosts the template. Named parts of a
            // template belong to that template's name scope, so they are found through
            // ContentTemplate.FindName with the presenter, not through this control. Returns null
            // when there is no presenter or template, or when the found element is not a
            // ContentControl.
            var absolutelayoutPresenter = FindVisualChild<ContentPresenter>(this.mainUI);
            if (absolutelayoutPresenter != null)
            {
                if (absolutelayoutPresenter.ContentTemplate != null)
                {
                    return absolutelayoutPresenter.ContentTemplate.FindName("mainContent", absolutelayoutPresenter) as ContentControl;

                }
            }

            return null;
        }

        public TabControl ResultTabs
        {
            get
            {
                // Same lookup as GetMainContent, for the template element named ResultTabs, but
                // without its null checks.
                var absolutelayoutPresenter = FindVisualChild<ContentPresenter>(this.mainUI);
                return absolutelayoutPresenter.ContentTemplate.FindName("ResultTabs", absolutelayoutPresenter) as TabControl;
            }
        }

        public RowDefinition GetVisualRow
        {
            get
            {
                // Template row named VisualRow, found the same way as ResultTabs.
                var absolutelayoutPresenter = FindVisualChild<ContentPresenter>(this.mainUI);
                return absolutelayoutPresenter.ContentTemplate.FindName("VisualRow", absolutelayoutPresenter) as RowDefinition;
            }
        }

        public RowDefinition GetCanvasRow
        {
            get
            {
                // Template row named CanvasRow, found the same way.
                var absolutelayoutPresenter = FindVisualChild<ContentPresenter>(this.mainUI);
                return absolutelayoutPresenter.ContentTemplate.FindName("CanvasRow", absolutelayoutPresenter) as RowDefinition;
            }
        }

        public Grid GetMainGrid
        {
            get
            {
                // Template grid named TemplateGrid, found the same way.
                var absolutelayoutPresenter = FindVisualChild<ContentPresenter>(this.mainUI);
                return absolutelayoutPresenter.ContentTemplate.FindName("TemplateGrid", absolutelayoutPresenter) as Grid;
            }
        }

        // helper function that finds the first visual child of the given type
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            // Depth-first search that returns the first match: a non-matching child's whole
            // subtree is searched before its next sibling is checked. Returns null when nothing in
            // the subtree is of type childItem.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Preview events run on the way down, before child controls handle the press, so every
        /// press in the main content first calls ClearSelections. A press on a ViewModelBase
        /// element makes it the current network's CurrentElement and toggles its Selected flag if
        /// it is ISelectable. A press anywhere else sets CurrentElement to null.
        /// </summary>
        private void MainContent_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var source = e.OriginalSource as FrameworkElement;
            mainViewModel.CurrentSimulator.ClearSelections();
            // raising the view model about mouse down in vrm selecting it.
            if (source != null && source.DataContext != null && source.DataContext is ViewModelBase)
            {
                mainViewModel.CurrentSimulator.CurrentNetworkViewModel.CurrentElement = (ViewModelBase)source.DataContext;
                if (source != null && source.DataContext != null && source.DataContext is ISelectable)
                {
                    ((ISelectable)source.DataContext).Selected = !((ISelectable)source.DataContext).Selected;
                }
            }
            else
            {
                mainViewModel.CurrentSimulator.CurrentNetworkViewModel.CurrentElement = null;
            }
        }

        /// <summary>
        /// Rows are bound to key/value pairs; a double click acts only when the selected pair's
        /// value is a ViolationTooltipItem, which then zooms to its violation.
        /// </summary>
        private void DataGridRow_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                var obj = dataGrid.SelectedItem;
                if (obj != null && obj is KeyValuePair<string, object>)
                {
                    KeyValuePair<string, object> item = (KeyValuePair<string, object>)obj;
                    if (item.Value is ViolationTooltipItem)
                        ((ViolationTooltipItem)item.Value).ZoomToViolation();
                }
            }
        }

        /// <summary>
        /// Only the base handling runs, so key presses behave as in UserControl.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);


        }
    }
}
