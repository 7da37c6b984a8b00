/*
 * Code-behind for the WPF rules-and-violations panel, driven by its view model: the view model
 * becomes the DataContext and visibility handler, handles the Loaded event, and its property
 * changes decide whether the waived-violations grid row and its splitter are shown. When that grid
 * is hidden, its last nonzero height is saved in visibleWaivedViolationsGridHeight and put back
 * when waived violations reappear. Key releases in each of the four grids tell the view model
 * which grid's selection may have changed. Clicking a context-menu item only records the command
 * held in its Tag, and the command runs once the menu has closed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.Dxp.Classes.Wpf;
using Melnotro.PCB.DocumentViews.Models;
using Melnotro.PCB.DocumentViews.ViewModels;

namespace Melnotro.PCB.DocumentViews.Views
{
    /// <summary>
    /// PCB Rules and Violations panel.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class PCBRulesAndViolationsPanel : PcbPanelBase, IVisibilityDependentPanel
    {
        /// <summary>
        /// Height of the splitter row while waived violations are shown; the hidden state uses zero
        /// instead.
        /// </summary>
        public static readonly GridLength SplitterRowHeight = new GridLength(8);
        public static readonly double GridMinHeight = 75.0;
        
        public IVisibilityHandler VisibilityHandler { get; private set; }
        
        private readonly PCBRulesAndViolationsPanelViewModel viewModel;
        /// <summary>
        /// Its default GridLength is Auto, which SetWaivedViolationsVisibility reads as "no height
        /// saved yet".
        /// </summary>
        private GridLength visibleWaivedViolationsGridHeight;

        /// <summary>
        /// Recorded by MenuItemsClick and run by ExecuteContextMenuCommand after the context menu
        /// closes.
        /// </summary>
        private ICommand launchCommand;
        private object launchCommandParameter;

        public PCBRulesAndViolationsPanel(PCBRulesAndViolationsPanelViewModel viewModel)
        {
            DataContext = viewModel;
            VisibilityHandler = viewModel;
            this.viewModel = viewModel;

            Loaded += viewModel.OnViewLoaded;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;

            InitializeComponent();
            // Must follow InitializeComponent, because the named grid rows exist only after it;
            // this applies the starting state.
            SetWaivedViolationsVisibility();
        }

        private void SetWaivedViolationsVisibility()
        {
            if (viewModel.HasWaivedViolations)
            {
                WaivedViolationsSplitterRow.Height = SplitterRowHeight;

                // An Auto value means nothing was saved, so the row keeps the height and minimum
                // height it already has.
                if (!visibleWaivedViolationsGridHeight.IsAuto)
                {
                    WaivedViolationsDataGridRow.Height = visibleWaivedViolationsGridHeight;
                    WaivedViolationsDataGridRow.MinHeight = GridMinHeight;
                }
            }
            else
            {
                // A second hide would read 0 here, so skipping zero keeps the saved height, e.g.
                // 200 is saved, the row goes to 0, and a later hide still leaves 200.
                if (WaivedViolationsDataGridRow.Height.Value != 0)
                {
                    visibleWaivedViolationsGridHeight = WaivedViolationsDataGridRow.Height;
                }
                WaivedViolationsSplitterRow.Height = new GridLength(0);
                WaivedViolationsDataGridRow.Height = new GridLength(0);
                // MinHeight must drop as well, or the 75-pixel minimum would keep the collapsed
                // row visible.
                WaivedViolationsDataGridRow.MinHeight = 0;
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only this property changes the layout; other property names are ignored.
                case "HasWaivedViolations":
                    SetWaivedViolationsVisibility();
                    break;
            }
        }

        private void ViolationsDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on key release, so keyboard moves through the grid report a selection change
            // just as clicks do.
            viewModel.SelectionChangedCommand.Execute(GridTypes.Violations);
        }

        private void WaivedViolationsDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            viewModel.SelectionChangedCommand.Execute(GridTypes.WaivedViolations);
        }

        private void RulesGrid_KeyUp(object sender, KeyEventArgs e)
        {
            viewModel.SelectionChangedCommand.Execute(GridTypes.Rules);
        }

        private void RuleClassesDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            viewModel.SelectionChangedCommand.Execute(GridTypes.RuleClasses);
        }

        private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // If a splitter drag happens while the grid is hidden and the saved height is
            // star-sized, a fixed 75-pixel height is saved instead, and the next show restores
            // that.
            if (visibleWaivedViolationsGridHeight.IsStar && !viewModel.HasWaivedViolations)
            {
                visibleWaivedViolationsGridHeight = new GridLength(GridMinHeight);
            }
        }

        private void ExecuteContextMenuCommand(object sender, RoutedEventArgs routedEventArgs)
        {
            if (sender is ContextMenu contextMenu)
            {
                // Unsubscribing first makes one click run the command once, not again on every
                // later close of the same menu.
                contextMenu.Closed -= ExecuteContextMenuCommand;
                // CanExecute is checked at close time, using the parameter stored at click time.
                if (launchCommand != null && launchCommand.CanExecute(launchCommandParameter))
                {
                    launchCommand.Execute(launchCommandParameter);
                }
            }
        }

        private void MenuItemsClick(object sender, RoutedEventArgs e)
        {
            // Only menu items whose Tag holds an ICommand are handled.
            if (!(sender is MenuItem menuItem) || !(menuItem.Tag is ICommand command))
            {
                return;
            }

            launchCommand = command;
            launchCommandParameter = menuItem.CommandParameter;

            // A command is run only for items placed directly in a ContextMenu; otherwise it is
            // stored but not run by this handler.
            if (menuItem.Parent is ContextMenu contextMenu)
            {
                contextMenu.Closed += ExecuteContextMenuCommand;
            }
        }

        /// <summary>
        /// Keep the popup open while the mouse is over the magnify button
        /// </summary>
        private void OnMagnifyMouseEnter(object sender, MouseEventArgs e)
        {
            MagnifyPopup.StaysOpen = true;
        }

        /// <summary>
        /// Return StaysOpen to false - do not prevent closing by click beyond popup
        /// </summary>
        private void OnMagnifyMouseLeave(object sender, MouseEventArgs e)
        {
            MagnifyPopup.StaysOpen = false;
        }

        /// <summary>
        /// Enable changing the Slider value by the mouse wheel
        /// </summary>
        private void OnZoomMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta steps up by 1 and any other delta steps down by 1; a step
            // past the slider's range is dropped, e.g. at Maximum 10 a further upward turn does
            // nothing.
            if(sender is Slider slider)
            {
                // up
                double newValue = e.Delta > 0 ? slider.Value + 1 : slider.Value - 1;

                if(newValue >= slider.Minimum && newValue <= slider.Maximum)
                    slider.Value = newValue;
            }
        }
    }
}
