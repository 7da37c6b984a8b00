/*
 * Draws a board branch as a row of layer stack columns beside an info column, and lets the user
 * select sections, substacks or runs of layers, copy and paste them through the clipboard, and
 * drag a selection sideways to insert it before, after or into another section. Three bindable
 * view model properties drive it: replacing BoardSection rebuilds every render, while
 * BranchSection and StackSection move the selection overlay, and mouse clicks write back to those
 * same properties. The isStackSelecting and isSectionSelecting flags stop the nested
 * property-change callbacks from overwriting each other's selection. A drag is prepared on mouse
 * down by PrepareForDrag, becomes active in mouse move after a horizontal threshold, and ends on
 * mouse up or Escape, where FinishDragMode undoes every temporary shift. Inserts, pastes and
 * removals are handed to the bound ICommand properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Helpers;
using Melnotro.LayerStackManager.Services;
using Melnotro.LayerStackManager.UI.ViewModels.Board.Models;
using Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels;
using Melnotro.LayerStackManager.UI.ViewModels.Stackup.Models;
using DevExpress.Xpf.Core;
using Melnotro.LayerStackManager.UI.Common;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.LayerStackManager.UI.Properties;
using Grid = System.Windows.Controls.Grid;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// A Grid of stacked canvases; all drawing happens by adding render elements to these canvases
    /// at absolute positions, not through Grid rows or columns.
    /// </summary>
    public class BoardBranchSectionRender : Grid
    {
        #region Dependency properties

        /// <summary>
        /// Replacing the board view model detaches the old one, attaches the new one and rebuilds
        /// all renders; see OnBoardSectionChanged.
        /// </summary>
        public static readonly DependencyProperty BoardSectionProperty =
            DependencyProperty.Register(nameof(BoardSection), typeof(BoardBranchViewModel), typeof(BoardBranchSectionRender),
            new PropertyMetadata(null, OnBoardSectionChanged));

        /// <summary>
        /// Selected substack; its change callback draws that substack's overlay and refills
        /// selectedLayerRenders, and clicks on layers also write to it.
        /// </summary>
        public static readonly DependencyProperty StackSectionProperty =
        DependencyProperty.Register(nameof(StackSection), typeof(BranchSectionStackViewModel), typeof(BoardBranchSectionRender),
        new PropertyMetadata(null, OnStackSelectionChanged));

        /// <summary>
        /// Selected branch section; its change callback draws the section outline unless a stack
        /// selection is in progress.
        /// </summary>
        public static readonly DependencyProperty BranchSectionProperty =
        DependencyProperty.Register(nameof(BranchSection), typeof(BranchSectionViewModel), typeof(BoardBranchSectionRender),
        new PropertyMetadata(null, OnSectionChanged));

        /// <summary>
        /// The default is one empty ToolTip style shared by every instance; it is read when each
        /// validation tooltip is created, so a later change only affects overlays built afterwards.
        /// </summary>
        public static readonly DependencyProperty ValidationTooltipStyleProperty =
            DependencyProperty.Register(nameof(ValidationTooltipStyle), typeof(Style), typeof(BoardBranchSectionRender), new PropertyMetadata(new Style(typeof(ToolTip))));

        /// <summary>
        /// Raised on a double click over a layer or stack; Direct routing means only handlers
        /// attached to this control receive it.
        /// </summary>
        public static readonly RoutedEvent NavigateToSelectedItemEvent =
         EventManager.RegisterRoutedEvent("NavigateToSelectedItem",
        RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(BoardBranchSectionRender));

        #endregion

        #region Private properties

        /// <summary>
        /// Layer after a Shift-click has built a layer run, Stack otherwise; a Shift-click made
        /// while in Stack mode discards the current selection before starting a new run.
        /// </summary>
        private enum SelectionMode
        {
            Layer,
            Stack
        }

        /// <summary>
        /// Holds the info cells and stack renders; emptied and refilled by each InitializeRenders.
        /// </summary>
        private readonly Canvas mainArea;
        /// <summary>
        /// Error and material mismatch overlays; hidden while a drag is active.
        /// </summary>
        private readonly Canvas validationOverlayArea;
        /// <summary>
        /// Selection outlines; the overlay of the dragged selection is also shifted along with its
        /// stack during a drop preview through selectedStackToOverlayMap.
        /// </summary>
        private readonly Canvas selectionOverlayArea;
        /// <summary>
        /// Icon parts of material mismatch overlays, drawn above the selection layer and hidden
        /// during a drag like the validation layer.
        /// </summary>
        private readonly Canvas iconsOverlayArea;

        //Overlays to be used for drag operations
        private readonly Canvas dragCanvas;
        /// <summary>
        /// Shows the dashed drop rectangle at the chosen insertion column; its Tag holds the
        /// InsertStackSettings that mouse up executes, or null when no drop target applies.
        /// </summary>
        private readonly Canvas placementCanvas;

        /// <summary>
        /// The three insert groups get their submenus rebuilt, one entry per enabled stack, on
        /// every selection change.
        /// </summary>
        private MenuItem insertBeforeMenuItem;
        private MenuItem insertAfterMenuItem;
        private MenuItem insertIntoMenuItem;
        private MenuItem copySelectionMenuItem;
        private MenuItem pasteSelectionMenuItem;

        /// <summary>
        /// Set only when the logical parent is this scroll viewer type; its size changes cancel an
        /// ongoing interaction.
        /// </summary>
        private Melnotro.Controls.Wpf.ScrollViewer parentScrollViewer;

        private bool isDragMode; //Defines if current operatation is drag operation
        /// <summary>
        /// Set by Escape, a parent resize, a context menu opening or SuppressDragEvents, and
        /// cleared only on the next left button press, so moves and the drop do nothing until then.
        /// </summary>
        private bool isCancellationRequested; //Defines if interaction is requested and other actions are suppressed
        /// <summary>
        /// X of the last left button press; a drag begins only once the pointer is more than
        /// DragDelta away from it horizontally.
        /// </summary>
        private double startDragPositionX;
        private SelectionMode selectionMode = SelectionMode.Stack; //Shows what entity to select on a stack render
        /// <summary>
        /// Top of the selection overlay recorded in PrepareForDrag; used as the top margin of both
        /// the drag and placement canvases so they stay level with the selection.
        /// </summary>
        private double topDragOffset;

        /// <summary>
        /// Width of the info cells; stacks start at StackInfoColumnWidthWithMargin, and a pointer
        /// left of that X hides the drag preview.
        /// </summary>
        private const double StackInfoColumnWidth = 180;
        private const double StackInfoColumnWidthWithMargin = 188;
        /// <summary>
        /// Minimum horizontal travel, in device-independent units, before a press turns into a
        /// drag.
        /// </summary>
        private const double DragDelta = 30.0d;
        /// <summary>
        /// Prefix marking clipboard text written by CopySelection; CanPasteSelection only accepts
        /// text containing it.
        /// </summary>
        private const string StackBufferKey = "STACKINFO:";

        /// <summary>
        /// Set for the duration of a stack or section selection so the nested property-change
        /// callbacks it triggers skip their own selection work.
        /// </summary>
        private bool isStackSelecting;
        private bool isSectionSelecting;

        /// <summary>
        /// Kept in creation order; AddBoardInformation stacks the cells vertically in this order to
        /// compute the control height.
        /// </summary>
        private readonly List<InfoCellRender> infoColumnRenders = new List<InfoCellRender>();
        private readonly List<LayerStackRender> layerStackRenders = new List<LayerStackRender>();
        /// <summary>
        /// Layers making up the current selection, in the order they were added; the first is the
        /// reference layer for inserts and copies.
        /// </summary>
        private readonly List<LayerRender> selectedLayerRenders = new List<LayerRender>();
        /// <summary>
        /// Maps the stack a selection came from to its overlay, so the overlay moves with that
        /// stack when a drop preview shifts columns; PrepareForDrag leaves at most one entry.
        /// </summary>
        private readonly Dictionary<LayerStackRender, SelectionOverlayRender> selectedStackToOverlayMap =
        new Dictionary<LayerStackRender, SelectionOverlayRender>();
        /// <summary>
        /// Bounds of each stack relative to this control, captured once when a drag starts, so hit
        /// tests during the drag use positions from before any preview shift.
        /// </summary>
        private readonly Dictionary<LayerStackRender, Rect> layerRenderToBounds =
        new Dictionary<LayerStackRender, Rect>();
        /// <summary>
        /// Horizontal shift currently applied to each stack by the drop preview, either 0 or
        /// ColumnWidth; ClearDragNDropOffsets subtracts it to restore positions.
        /// </summary>
        private readonly Dictionary<LayerStackRender, double> stackRendererToOffset = new Dictionary<LayerStackRender, double>();
        /// <summary>
        /// Runs only between drag start and FinishDragMode, checking Keyboard.IsKeyDown for Escape
        /// on each tick.
        /// </summary>
        private readonly DispatcherTimer keyDownHandlerTimer = new DispatcherTimer();

        /// <summary>
        /// Raised after the insert submenus have been rebuilt.
        /// </summary>
        public event EventHandler ContextMenuChanged;

        public BoardBranchSectionRender()
        {
            // Builds four stretched, clipped canvases and two hidden drag canvases, orders them
            // with explicit z-indexes and wires mouse, context menu and load events.
            this.Background = ResourceHelper.GetSolidBrushByKey("PanelBackgroundBrush");
            this.VerticalAlignment = VerticalAlignment.Stretch;
            this.HorizontalAlignment = HorizontalAlignment.Stretch;
            this.Focusable = false;
            mainArea = ConstructArea();
            selectionOverlayArea = ConstructArea();
            validationOverlayArea = ConstructArea();
            iconsOverlayArea = ConstructArea();
            
            // Semi-transparent copy of the selected layers that follows the pointer during a drag;
            // PrepareForDrag fills it.
            dragCanvas = new Canvas
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Opacity = 0.7,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Left,
                Visibility = Visibility.Hidden
            };

            // Drop marker one stack column wide; PrepareForDrag adds a rectangle sized like the
            // drag canvas.
            placementCanvas = new Canvas
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Opacity = 0.5,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Left,
                Width = LayerStackRender.ColumnWidth,
                Visibility = Visibility.Hidden
            };

            this.Children.Add(mainArea);
            this.Children.Add(validationOverlayArea);
            this.Children.Add(selectionOverlayArea);
            this.Children.Add(iconsOverlayArea);
            this.Children.Add(dragCanvas);
            this.Children.Add(placementCanvas);

            // Z order from bottom to top: main area, validation overlays, selection overlays,
            // icons, placement marker, dragged copy; a stack with an intrusion also gets
            // int.MaxValue, but inside mainArea, so it stays below every overlay canvas.
            Panel.SetZIndex(validationOverlayArea, 2147483627);
            Panel.SetZIndex(selectionOverlayArea, 2147483637);
            Panel.SetZIndex(iconsOverlayArea, 2147483642);
            Panel.SetZIndex(dragCanvas, int.MaxValue);
            Panel.SetZIndex(placementCanvas, 2147483646);
            // The timer is started only in OnPreviewMouseMove when a drag begins.
            keyDownHandlerTimer.Tick += OnKeyDownTimerTick;
            keyDownHandlerTimer.Interval = TimeSpan.FromMilliseconds(100);
            this.ContextMenu = ConstructContextMenu();
            // Preview (tunneling) events let this control see presses and moves before child
            // elements handle them.
            this.PreviewMouseLeftButtonDown += OnPreviewMouseDown;
            this.PreviewMouseLeftButtonUp += OnPreviewMouseUp;
            this.PreviewMouseMove += OnPreviewMouseMove;
            this.ContextMenuOpening += OnContextMenuOpening;

            // Loaded and Unloaded attach and detach the parent scroll viewer's SizeChanged
            // handler.
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        /// <summary>
        /// The old model is detached first so its BranchSectionChanged no longer rebuilds this
        /// control; a null new model leaves the previous renders in place because InitializeRenders
        /// returns early.
        /// </summary>
        private static void OnBoardSectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BoardBranchSectionRender render)
            {
                var newValue = e.NewValue as BoardBranchViewModel;
                render.UnsubscribeEvents(e.OldValue as BoardBranchViewModel);
                render.SubscribeEvents(newValue);
                render.InitializeRenders(newValue);
            }
        }

        private static void OnSectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BoardBranchSectionRender render)
            {
                // Marks a section selection in progress so TrySelectStack returns early until the
                // finally block clears the flag; the insert menus are rebuilt for the new section,
                // including when it is null.
                render.BeginSectionSelecting();
                try
                {
                    var selectedBranchSection = e.NewValue as BranchSectionViewModel;
                    render.TrySelectSection(selectedBranchSection);
                    render.UpdateContextMenuItemsStates(selectedBranchSection);
                }
                finally
                {
                    render.EndSectionSelecting();
                }
            }
        }

        private static void OnStackSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BoardBranchSectionRender render)
            {
                // TrySelectStack may set BranchSection; the stack guard makes that nested section
                // callback skip drawing an outline next to the substack overlay drawn here. The
                // menus are rebuilt for the substack's parent section, or for null when the
                // selection is cleared.
                render.BeginStackSelecting();
                try
                {
                    var selectedStack = e.NewValue as BranchSectionStackViewModel;
                    render.TrySelectStack(selectedStack);
                    render.UpdateContextMenuItemsStates(selectedStack?.ParentSection);
                }
                finally
                {
                    render.EndStackSelecting();
                }
            }
        }
        /// <summary>
        /// Only a direct logical parent of the Melnotro scroll viewer type is tracked; with any
        /// other parent, resizes never cancel a drag.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (LogicalTreeHelper.GetParent(this) is Melnotro.Controls.Wpf.ScrollViewer scrollViewer)
            {
                parentScrollViewer = scrollViewer;
                parentScrollViewer.SizeChanged += OnSizeChanged;
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (parentScrollViewer != null)
            {
                parentScrollViewer.SizeChanged -= OnSizeChanged;
            }
        }

        /// <summary>
        /// Begin and End are always paired in try/finally so the flags clear even if selection
        /// throws; they are plain booleans, not counters, so a nested pair clears the flag while
        /// the outer caller is still inside its own pair.
        /// </summary>
        private void BeginStackSelecting()
        {
            this.isStackSelecting = true;
        }

        private void EndStackSelecting()
        {
            this.isStackSelecting = false;
        }

        private void BeginSectionSelecting()
        {
            this.isSectionSelecting = true;
        }

        private void EndSectionSelecting()
        {
            this.isSectionSelecting = false;
        }

        #endregion


        #region Public properties & commands

        public ICommand InsertStackCommand
        {
            get => (ICommand)GetValue(InsertStackCommandProperty);
            set => SetValue(InsertStackCommandProperty, value);
        }

        public ICommand DeleteStackCommand
        {
            get => (ICommand)GetValue(DeleteStackCommandProperty);
            set => SetValue(DeleteStackCommandProperty, value);
        }

        public Style ValidationTooltipStyle
        {
            get { return (Style)GetValue(ValidationTooltipStyleProperty); }
            set { SetValue(ValidationTooltipStyleProperty, value); }
        }

        /// <summary>
        /// Receives an InsertStackRowData built by PasteSelection from clipboard text.
        /// </summary>
        public static readonly DependencyProperty InsertRawStackCommandProperty =
                    DependencyProperty.Register("InsertRawStackCommand", typeof(ICommand), typeof(BoardBranchSectionRender), new PropertyMetadata(default(ICommand)));

        /// <summary>
        /// Receives InsertStackSettings from the insert submenus and from a drop; its CanExecute
        /// decides which submenu entries and drop zones are offered.
        /// </summary>
        public static readonly DependencyProperty InsertStackCommandProperty =
                    DependencyProperty.Register("InsertStackCommand", typeof(ICommand), typeof(BoardBranchSectionRender), new PropertyMetadata(default(ICommand)));

        /// <summary>
        /// Executed with a null parameter by the remove menu item, so the bound command decides
        /// what to delete.
        /// </summary>
        public static readonly DependencyProperty DeleteStackCommandProperty =
                    DependencyProperty.Register("DeleteStackCommand", typeof(ICommand), typeof(BoardBranchSectionRender), new PropertyMetadata(default(ICommand)));

        public ICommand InsertRawStackCommand
        {
            get => (ICommand)GetValue(InsertRawStackCommandProperty);
            set => SetValue(InsertRawStackCommandProperty, value);
        }

        public BoardBranchViewModel BoardSection
        {
            get => (BoardBranchViewModel)GetValue(BoardSectionProperty);
            set => SetValue(BoardSectionProperty, value);
        }

        public BranchSectionViewModel BranchSection
        {
            get => (BranchSectionViewModel)GetValue(BranchSectionProperty);
            set => SetValue(BranchSectionProperty, value);
        }

        public BranchSectionStackViewModel StackSection
        {
            get => (BranchSectionStackViewModel)GetValue(StackSectionProperty);
            set => SetValue(StackSectionProperty, value);
        }
        #endregion


        #region Public events

        public event RoutedEventHandler NavigateToSelectedItem
        {
            add => this.AddHandler(NavigateToSelectedItemEvent, value);
            remove => this.RemoveHandler(NavigateToSelectedItemEvent, value);
        }

        #endregion

        #region Context menu items settings

        /// <summary>
        /// Gets settings to insert the selected layers as a substack
        /// </summary>
        private InsertStackSettings GetInsertStackSettings(LayerStackInsertDirection direction, BranchSectionViewModel section)
        {
            // Disabled layer renders are skipped. Example: a selection [L1 disabled, L2, L3] gives
            // RefLayer L2 and LayersCount 2; with no enabled layer the result is null, which is
            // still passed on to the command's CanExecute.
            var currentSelectedValues = selectedLayerRenders.Where(x => x.IsEnabled).ToList();
            if (currentSelectedValues.Count > 0)
            {
                return new InsertStackSettings
                {
                    RefLayer = currentSelectedValues[0].Model,
                    LayersCount = currentSelectedValues.Count,
                    Direction = direction,
                    RefSection = section
                };
            }
            return null;
        }
        /// <summary>
        /// Constructss context menu items: insert substacks menu items
        /// </summary>
        private Melnotro.Controls.Wpf.ContextMenu ConstructContextMenu()
        {
            // The three insert groups carry their direction in Tag and get their submenus later
            // from UpdateContextMenuItemsStates; copy, paste and remove take their enabled state
            // from the can-execute callbacks given to SimpleCommand.
            Melnotro.Controls.Wpf.ContextMenu menu = new Melnotro.Controls.Wpf.ContextMenu();
            insertBeforeMenuItem = new MenuItem
            {
                Header = Properties.Resources.UIBoardRender_InsertBeforeCommand,
                Tag = LayerStackInsertDirection.Before
            };
            menu.Items.Add(insertBeforeMenuItem);

            insertAfterMenuItem = new MenuItem
            {
                Header = Properties.Resources.UIBoardRender_InsertAfterCommand,
                Tag = LayerStackInsertDirection.After
            };
            menu.Items.Add(insertAfterMenuItem);

            insertIntoMenuItem = new MenuItem
            {
                Header = Properties.Resources.UIBoardRender_InsertIntoCommand,
                Tag = LayerStackInsertDirection.Into
            };
            menu.Items.Add(insertIntoMenuItem);

            menu.Items.Add(new Separator());

            copySelectionMenuItem = new MenuItem
            {
                Header = Properties.Resources.UIAction_Copy,
                Command = new SimpleCommand(CopySelection, CanCopySelection)
            };
            menu.Items.Add(copySelectionMenuItem);

            pasteSelectionMenuItem = new MenuItem
            {
                Header = Properties.Resources.UIAction_Paste,
                Command = new SimpleCommand(PasteSelection, CanPasteSelection)
            };
            menu.Items.Add(pasteSelectionMenuItem);

            menu.Items.Add(new Separator());

            menu.Items.Add(new MenuItem
            {
                Header = Properties.Resources.UIAction_RemoveBoardSubstack,
                Command = new SimpleCommand(RemoveSelection, CanRemoveSelection)
            });

            return menu;
        }

        /// <summary>
        /// Updates context menu items state
        /// </summary>
        private void UpdateContextMenuItemsStates(IBranchSectionData section)
        {
            // Each call rebuilds the submenus from scratch, so their CommandParameter reflects the
            // selection at this moment and goes stale until the next call.
            this.insertAfterMenuItem.Items.Clear();
            this.insertBeforeMenuItem.Items.Clear();
            this.insertIntoMenuItem.Items.Clear();

            // This enabled state is provisional: FillMenuGroupState below sets each group's
            // IsEnabled again from its submenu entries.
            if (!this.selectedLayerRenders.Any(x => x.IsEnabled))
            {
                this.insertAfterMenuItem.IsEnabled = false;
                this.insertBeforeMenuItem.IsEnabled = false;
                this.insertIntoMenuItem.IsEnabled = false;
            }
            else
            {
                this.insertAfterMenuItem.IsEnabled = true;
                this.insertBeforeMenuItem.IsEnabled = true;
                this.insertIntoMenuItem.IsEnabled = true;
            }

            List<MenuItem> beforeItems = new List<MenuItem>();
            List<MenuItem> afterItems = new List<MenuItem>();
            List<MenuItem> intoItems = new List<MenuItem>();

            // One entry per enabled stack render with a model; Into leaves out the given section,
            // compared by Id, and a null section excludes nothing.
            foreach (var s in this.layerStackRenders.Where(x => x.IsEnabled))
            {
                if (s.Model != null)
                {
                    beforeItems.Add(this.ConstructSubMenuItem(LayerStackInsertDirection.Before, s.Model));
                    afterItems.Add(this.ConstructSubMenuItem(LayerStackInsertDirection.After, s.Model));
                    if (s.Model.Id != section?.Id)
                    {
                        intoItems.Add(this.ConstructSubMenuItem(LayerStackInsertDirection.Into, s.Model));
                    }
                }
            }
            this.FillMenuGroupState(insertAfterMenuItem, afterItems);
            this.FillMenuGroupState(this.insertBeforeMenuItem, beforeItems);
            this.FillMenuGroupState(this.insertIntoMenuItem, intoItems);
            this.OnContextMenuChanged();
        }

        /// <summary>
        /// Adds only the entries whose command can execute with their parameter, and enables the
        /// group when at least one was added; an empty list leaves the group disabled.
        /// </summary>
        private void FillMenuGroupState(MenuItem group, List<MenuItem> itemsBefore)
        {
            bool areItemsAvailable = false;
            foreach (var i in itemsBefore)
            {
                bool isEnabled = i.Command?.CanExecute(i.CommandParameter) == true;
                if (isEnabled)
                {
                    areItemsAvailable = true;
                }
                if (isEnabled)
                {
                    group.Items.Add(i);
                }
            }
            group.IsEnabled = areItemsAvailable;
        }

        private MenuItem ConstructSubMenuItem(LayerStackInsertDirection direction, BranchSectionViewModel section)
        {
            // A null StackNames gives an empty header; the parameter is computed now from the
            // current selection, and CanInsertStack delegates to InsertStackCommand.
            return new MenuItem
            {
                Header = section.StackNames ?? "",
                Command = new RelayCommand<InsertStackSettings>(InsertStack, CanInsertStack),
                CommandParameter = GetInsertStackSettings(direction, section)
            };
        }

        #endregion

        #region clipboard

        /// <summary>
        /// Checks if the clipboard holds stack data to paste
        /// </summary>
        private bool CanPasteSelection()
        {
            // Without a paste command there is nothing to execute; clipboard access can throw
            // while another process holds the clipboard, and any exception counts as nothing to
            // paste.
            if (InsertRawStackCommand == null)
            {
                return false;
            }
            try
            {
                var clipboardValue = Clipboard.GetText();
                return !string.IsNullOrEmpty(clipboardValue) &&
                clipboardValue.Contains(StackBufferKey);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Implements paste operation from clipboard
        /// </summary>
        private void PasteSelection()
        {
            try
            {
                // Expected text is StackBufferKey followed by
                // LayerId=<guid>|StackId=<guid>|Count=<n>; after the prefix is removed and the
                // text is split on '|', parts beyond the first three are ignored.
                var clipboardValue = Clipboard.GetText();
                var items = clipboardValue
                .Replace(StackBufferKey, string.Empty)
                .Split('|');
                if (items.Length < 3)
                {
                    return;
                }

                // Each part splits on '=' into a name and a value; for example "Count=3" gives
                // count[1] = "3".
                var layerId = items[0].Split('=');
                var stackId = items[1].Split('=');
                var count = items[2].Split('=');

                // Any part without '=' ends the paste without doing anything.
                if (count.Length < 2 || layerId.Length < 2 || stackId.Length < 2)
                {
                    return;
                }

                // A Guid.Parse or int.Parse failure throws and is swallowed by the catch, so
                // malformed text makes paste do nothing.
                var layerIdValue = new LayerId(Guid.Parse(layerId[1]), Guid.Parse(stackId[1]));
                var countValue = int.Parse(count[1]);
                var model = new InsertStackRowData { RefLayerId = layerIdValue, LayersCount = countValue };
                InsertRawStackCommand.Execute(model);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Implements copy operation to clipboard
        /// </summary>
        private void CopySelection()
        {
            try
            {
                string rawValue = string.Empty;
                // Only the first selected layer's ids and the selection count are written,
                // matching the three fields PasteSelection reads; with no selection the clipboard
                // text becomes empty, which CanPasteSelection rejects. The count here includes
                // disabled renders, unlike GetInsertStackSettings.
                if (selectedLayerRenders.Count > 0)
                {
                    var selectedLayer = selectedLayerRenders[0].Model;
                    // Guids are written in the D format, the hyphenated form that Guid.Parse reads
                    // back on paste.
                    rawValue = $"{StackBufferKey}LayerId={selectedLayer.LayerId.Value.Id:D}|StackId={selectedLayer.LayerId.Value.StackId:D}|Count={selectedLayerRenders.Count}";
                }
                Clipboard.SetText(rawValue);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both bound view models must be set and at least one layer selected, enabled or not.
        /// </summary>
        private bool CanCopySelection()
        {
            return this.BoardSection != null && this.BranchSection != null && this.selectedLayerRenders.Count > 0;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Menu entries route through InsertStack, so InsertStackCommand is read when the entry
        /// runs, not when the menu was built.
        /// </summary>
        private void InsertStack(InsertStackSettings settings)
        {
            InsertStackCommand?.Execute(settings);
        }

        private bool CanInsertStack(InsertStackSettings settings)
        {
            return InsertStackCommand != null && InsertStackCommand.CanExecute(settings);
        }

        private void RemoveSelection()
        {
            DeleteStackCommand?.Execute(null);
        }

        private bool CanRemoveSelection()
        {
            return DeleteStackCommand?.CanExecute(null) == true;
        }

        #endregion

        /// <summary>
        /// ClipToBounds stops children placed beyond the canvas edge, such as stacks pushed right
        /// by a drop preview, from drawing outside it.
        /// </summary>
        private Canvas ConstructArea()
        {
            return new Canvas
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                ClipToBounds = true
            };
        }

        #region model events handling

        private void SubscribeEvents(BoardBranchViewModel model)
        {
            if (model == null)
            {
                return;
            }
            // A weak subscription, so the view model's event does not keep this control alive;
            // every BranchSectionChanged rebuilds all renders through OnLayerStacksChanged.
            WeakEventManager<BoardBranchViewModel, EventArgs>.AddHandler(model, nameof(model.BranchSectionChanged), OnLayerStacksChanged);
        }

        private void UnsubscribeEvents(BoardBranchViewModel model)
        {
            if (model == null)
            {
                return;
            }
            WeakEventManager<BoardBranchViewModel, EventArgs>.RemoveHandler(model, nameof(model.BranchSectionChanged), OnLayerStacksChanged);
        }
        /// <summary>
        /// Handles branch sections change event
        /// </summary>
        private void OnLayerStacksChanged(object sender, EventArgs e)
        {
            // The sender is the board view model itself; a sender of any other type becomes null,
            // and InitializeRenders ignores it.
            InitializeRenders(sender as BoardBranchViewModel);
        }


        #endregion

        #region Renders logic

        /// <summary>
        /// Implements core render mechanism, renders layer stacks and overlays
        /// </summary>
        private void InitializeRenders(BoardBranchViewModel model)
        {
            if (model == null)
            {
                return;
            }

            // Clears canvases and render lists but not selectedLayerRenders; SelectIfRequired at
            // the end refills it when StackSection or BranchSection is set.
            ClearRenders();

            // The info column is added only when there is at least one section, and it also sets
            // this control's Height and Width.
            if (model.BranchSections.Count > 0)
            {
                AddBoardInformation(model);
            }

            for (int i = 0; i < model.BranchSections.Count; i++)
            {
                var layerStackModel = model.BranchSections[i];
                LayerStackRender stackRender = new LayerStackRender(layerStackModel, model.BranchSections);

                // A stack with an intrusion is raised above its sibling stacks within mainArea.
                if (layerStackModel.HasIntrusion)
                {
                    Panel.SetZIndex(stackRender, int.MaxValue);
                }

                // Columns are laid left to right by the count before adding: the third stack, with
                // two already added, goes at 188 + 2 × its width. Top 1 matches the info cells'
                // starting offset.
                Canvas.SetLeft(stackRender, StackInfoColumnWidthWithMargin + layerStackRenders.Count * stackRender.Width);
                Canvas.SetTop(stackRender, 1);

                AddLayerStackRender(stackRender);
                AddValidationOverlayIfRequired(stackRender);
            }
            // Restores the overlay for whichever bound selection still applies after the rebuild.
            SelectIfRequired();
        }

        private void SelectIfRequired()
        {
            // A substack selection takes precedence, and BranchSection is used only when
            // StackSection is null; each call runs under its guard so the property writes it makes
            // do not trigger a competing redraw.
            if (StackSection != null)
            {
                BeginStackSelecting();
                try
                {
                    TrySelectStack(StackSection);
                }
                finally
                {
                    EndStackSelecting();
                }
                return;
            }
            if (BranchSection != null)
            {
                BeginSectionSelecting();
                try
                {
                    TrySelectSection(BranchSection);
                }
                finally
                {
                    EndSectionSelecting();
                }
                return;
            }
        }

        private void AddValidationOverlayIfRequired(LayerStackRender render)
        {
            // Stack errors take precedence over material mismatches: a stack with errors shows
            // only error overlays, each placed at its settings' Left and Top.
            if (render.Model.HasStackErrors)
            {
                var invalidOverlays = render.GetInvalidStacksOverlaySettings();
                foreach (var o in invalidOverlays)
                {
                    ValidationOverlayRender overlay = new ValidationOverlayRender(o)
                    {
                        ToolTip = new ToolTip
                        {
                            Style = ValidationTooltipStyle,
                            Content = o.Reason
                        }
                    };
                    Canvas.SetLeft(overlay, o.Left);
                    Canvas.SetTop(overlay, o.Top);
                    validationOverlayArea.Children.Add(overlay);
                }
            }
            else if (render.Model.HasMaterialsMismatchedLayers)
            {
                // Each mismatch gets two overlays built from the same settings and tooltip text,
                // at the same position: the first in the validation layer, the second in the
                // higher icons layer.
                var settings = render.GetMaterialsMismatchedLayersSettings();
                foreach (var o in settings)
                {
                    MaterialMismatchOverlayRender mainOverlay = new MaterialMismatchOverlayRender(o, o.IsCritical, false, true)
                    {
                        ToolTip = new ToolTip
                        {
                            Style = ValidationTooltipStyle,
                            Content = o.Reason
                        }
                    };
                    Canvas.SetLeft(mainOverlay, o.Left);
                    Canvas.SetTop(mainOverlay, o.Top);
                    validationOverlayArea.Children.Add(mainOverlay);

                    MaterialMismatchOverlayRender iconOverlay = new MaterialMismatchOverlayRender(o, o.IsCritical, true, false)
                    {
                        ToolTip = new ToolTip
                        {
                            Style = ValidationTooltipStyle,
                            Content = o.Reason
                        }
                    };
                    Canvas.SetLeft(iconOverlay, o.Left);
                    Canvas.SetTop(iconOverlay, o.Top);
                    iconsOverlayArea.Children.Add(iconOverlay);
                }
            }
        }

        private void AddBoardInformation(BoardBranchViewModel model)
        {
            // Five fixed header cells come first in infoColumnRenders, followed by one cell per
            // layer row; this order decides their vertical positions below.
            AddColumn(new InfoColumnViewModel(Properties.Resources.UIBoard_Substacks) { Alignment = System.Windows.HorizontalAlignment.Right });
            AddColumn(new InfoColumnViewModel(Properties.Resources.UIBoard_LayerCount) { Alignment = System.Windows.HorizontalAlignment.Right });
            AddColumn(new InfoColumnViewModel(Properties.Resources.UIBoard_ViaStructure) { Alignment = System.Windows.HorizontalAlignment.Right });
            AddColumn(new InfoColumnViewModel(Properties.Resources.UIBoard_SurfaceFinish) { Alignment = System.Windows.HorizontalAlignment.Right });
            AddColumn(new InfoColumnViewModel(Properties.Resources.UIBoard_TotalThickness) { Alignment = System.Windows.HorizontalAlignment.Right });

            var group = new InfoCellGroupRender(new Size(StackInfoColumnWidth, LayerStackRender.HeaderHeight));
            Panel.SetZIndex(group, int.MaxValue);
            Canvas.SetTop(group, 1);
            mainArea.Children.Add(group);

            // Tracks layer objects already listed, so a layer shared by several sections is named
            // only on the first row where it is found.
            HashSet<LayerSectionViewModel> layerSections = new HashSet<LayerSectionViewModel>();

            for (int i = 0; i < model.LayerRowsCount; i++)
            {
                bool isLayerFound = false;
                List<string> layers = new List<string>();

                for (int j = 0; j < model.BranchSections.Count; j++)
                {
                    // For row i, collects the short names of electric layers at index i across all
                    // sections; for example, if sections A and B hold L1 and L2 there, the cell
                    // reads "L1,L2". Distinct drops repeated names that come from different layer
                    // objects.
                    var currentLayer = model.BranchSections[j].GetLayerByIndex(i);
                    if (currentLayer != null && currentLayer.IsElectric && !layerSections.Contains(currentLayer))
                    {
                        layers.Add(currentLayer.ShortDisplayName);
                        layerSections.Add(currentLayer);
                        isLayerFound = true;
                    }
                }
                InfoColumnViewModel column;
                if (isLayerFound)
                {
                    column = new InfoColumnViewModel(string.Join(",", layers.Distinct())) { Alignment = System.Windows.HorizontalAlignment.Right };
                }
                else
                {
                    // A row with no newly found electric layer gets an empty cell with default
                    // alignment.
                    column = new InfoColumnViewModel(string.Empty);
                }
                AddColumn(column);
            }

            // The second group spans all layer rows, RowHeight times LayerRowsCount tall.
            group = new InfoCellGroupRender(new Size(StackInfoColumnWidth, LayerRender.RowHeight * model.LayerRowsCount));
            Panel.SetZIndex(group, int.MaxValue);
            Canvas.SetTop(group, 111);
            mainArea.Children.Add(group);

            // Cells are placed one under another, starting at 1, and the control height is the
            // final offset: cells of heights 20, 30 and 30 give a height of 81.
            double currentTopOffset = 1;
            foreach (var info in this.infoColumnRenders)
            {
                Canvas.SetTop(info, currentTopOffset);
                currentTopOffset += info.Height;
            }

            this.Height = currentTopOffset;
            // For 3 sections the width is 368 + 4 × ColumnWidth, since one column beyond the
            // section count is added.
            this.Width = 368 + (model.BranchSections.Count + 1) * LayerStackRender.ColumnWidth;
        }

        private void AddColumn(InfoColumnViewModel model)
        {
            var render = new InfoCellRender(model, StackInfoColumnWidth);
            infoColumnRenders.Add(render);
            mainArea.Children.Add(render);
        }

        private void ClearRenders()
        {
            mainArea.Children.Clear();
            selectionOverlayArea.Children.Clear();
            validationOverlayArea.Children.Clear();
            iconsOverlayArea.Children.Clear();
            infoColumnRenders.Clear();
            layerStackRenders.Clear();
            stackRendererToOffset.Clear();
        }

        private void AddLayerStackRender(LayerStackRender render)
        {
            layerStackRenders.Add(render);
            // Every stack starts with zero preview offset; the key is the render instance.
            stackRendererToOffset.Add(render, 0.0d);
            mainArea.Children.Add(render);
        }

        #endregion

        #region Mouse event handlers

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Starts every interaction: clears cancellation, records the press X and parks the
            // drag canvas there, then selects what was hit. Writing BranchSection or StackSection
            // runs its change callback only when the value actually changes.
            Point position = e.GetPosition((IInputElement)sender);

            isCancellationRequested = false;
            startDragPositionX = position.X;
            Canvas.SetLeft(dragCanvas, startDragPositionX);

            BaseItemRenderer selectedItem = GetCurrentSelectedItem(position);

            if (selectedItem is LayerRender layerRender)
            {
                // The stack guard makes the section callback triggered by the BranchSection write
                // skip its outline; the StackSection write then selects the clicked layer's whole
                // substack and prepares a drag.
                BeginStackSelecting();
                try
                {
                    BranchSection = layerRender.GetBranchSectionModel();
                    StackSection = layerRender.GetStackSectionModel();

                    // Shift extends a layer run: coming from Stack mode the substack selection is
                    // discarded first, then the clicked layer is added and the menus follow the
                    // new selection.
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    {
                        if (selectionMode == SelectionMode.Stack)
                        {
                            selectedLayerRenders.Clear();
                        }
                        TrySelectLayerSequence(layerRender);
                        selectionMode = SelectionMode.Layer;
                        UpdateContextMenuItemsStates(this.BranchSection);
                    }
                    else if (selectedLayerRenders.Contains(layerRender) && e.ClickCount < 2)
                    {
                        // A single click on an already selected layer keeps the selection and
                        // draws a fresh overlay so it can be dragged.
                        var geometry = layerRender.LayerStackRender.GetSelectedLayersGeometry(selectedLayerRenders);
                        SelectionOverlayRender overlay = new SelectionOverlayRender(geometry, this.IsEnabled);
                        Canvas.SetLeft(overlay, geometry.Left);
                        Canvas.SetTop(overlay, geometry.Top);
                        selectionOverlayArea.Children.Add(overlay);
                        //Drag & drop preparation
                        PrepareForDrag(overlay);
                        selectionMode = SelectionMode.Stack;
                    }
                    else
                    {
                        // Any other plain click selects the clicked layer's whole substack.
                        selectionMode = SelectionMode.Stack;
                        selectedLayerRenders.Clear();
                        TrySelectStack(StackSection);                        
                    }
                }
                finally
                {
                    EndStackSelecting();
                }
            }
            else if (selectedItem is LayerStackRender stackRender)
            {
                BeginSectionSelecting();
                try
                {
                    selectedLayerRenders.Clear();
                    // Clicking the stack area itself, or an air gap, selects the whole section and
                    // clears the substack; the explicit TrySelectSectionImpl call draws the
                    // outline whichever property callbacks ran.
                    BranchSection = stackRender.Model;
                    StackSection = null;
                    TrySelectSectionImpl(stackRender);
                }
                finally
                {
                    selectionMode = SelectionMode.Stack;
                    EndSectionSelecting();
                }
            }

            // A double click also raises NavigateToSelectedItem after the selection above; a click
            // that hits nothing never raises it.
            if (e.ClickCount > 1 && selectedItem != null)
            {
                System.Windows.RoutedEventArgs args = new System.Windows.RoutedEventArgs(NavigateToSelectedItemEvent, this);
                this.RaiseEvent(args);
            }
        }

        /// <summary>
        /// Get a desired item under mouse button
        /// </summary>
        private BaseItemRenderer GetCurrentSelectedItem(Point position)
        {
            BaseItemRenderer selectedItem = null;
            // Hit testing visits visuals from the topmost down and stops at the first layer with a
            // model or at a stack render; a hit air gap layer resolves to its parent stack, so air
            // gaps select the section, not a layer.
            VisualTreeHelper.HitTest(this, null, result =>
            {
                if (result.VisualHit is LayerRender someRender &&
                someRender.Model != null)
                {
                    selectedItem = !someRender.Model.IsAirGap ? someRender : someRender.LayerStackRender;
                    return HitTestResultBehavior.Stop;
                }
                if (result.VisualHit is LayerStackRender render)
                {
                    selectedItem = render;
                    return HitTestResultBehavior.Stop;
                }
               return HitTestResultBehavior.Continue;
            },
            new PointHitTestParameters(position));
            return selectedItem;
        }
        /// <summary>
        /// Selects a set of layers
        /// </summary>
        private void TrySelectLayerSequence(LayerRender layerRender)
        {
            // Air gaps and layers without a model never join a run.
            if (layerRender.Model == null || layerRender.Model.IsAirGap)
            {
                return;
            }
            if (selectedLayerRenders.Count == 0)
            {
                selectedLayerRenders.Add(layerRender);
            }
            else
            {
                // A layer from a different substack than any already selected starts a new run, so
                // a run stays inside one substack.
                var firstRender = selectedLayerRenders.Where(x => x.Model.StackSectionId != layerRender.Model.StackSectionId).FirstOrDefault();
                if (firstRender != null)
                {
                    selectedLayerRenders.Clear();
                }
                selectedLayerRenders.Add(layerRender);
            }

            selectionOverlayArea.Children.Clear();
            // The stack render is given the selection list before the overlay geometry is computed
            // from it.
            layerRender.LayerStackRender.FillLayerSequence(selectedLayerRenders);
            var geometry = layerRender.LayerStackRender.GetSelectedLayersGeometry(selectedLayerRenders);
            SelectionOverlayRender overlay = new SelectionOverlayRender(geometry, this.IsEnabled);
            Canvas.SetLeft(overlay, geometry.Left);
            Canvas.SetTop(overlay, geometry.Top);
            selectionOverlayArea.Children.Add(overlay);
            //Drag & drop preparation
            PrepareForDrag(overlay);
        }
        /// <summary>
        /// Prepares overlays collection for drag operations: copies assets and adds them in a correct order on a drag area
        /// </summary>
        private void PrepareForDrag(SelectionOverlayRender selectionOverlay)
        {
            // Clones are stacked from the top of the drag canvas in selection order, each below
            // the previous one, and the canvas is positioned at the first selected layer's top.
            double currentTopOffset = 0;
            for (int i = 0; i < selectedLayerRenders.Count; i++)
            {
                var render = selectedLayerRenders[i];
                LayerRender renderClone = render.Clone();
                dragCanvas.Children.Add(renderClone);
                if (i == 0)
                {
                    dragCanvas.SetTop(Canvas.GetTop(render));
                }
                Canvas.SetTop(renderClone, currentTopOffset);
                currentTopOffset += renderClone.Height;
            }
            placementCanvas.Tag = null; //resetting selected insert group

            //Store a copy of overlay for correct get of its coordinates during move action
            topDragOffset = Canvas.GetTop(selectionOverlay);
            // The drag canvas takes the overlay's size and the placement rectangle copies that
            // size, so the drop marker matches the dragged block.
            var selectionClone = selectionOverlay.Clone();
            dragCanvas.Children.Add(selectionClone);
            dragCanvas.Width = selectionOverlay.Width;
            dragCanvas.Height = selectionOverlay.Height;
            placementCanvas.Children.Add(GetPlacementZone(dragCanvas));

            // Only the source stack of the first selected layer is mapped, replacing any earlier
            // entry.
            if (selectedLayerRenders.Count > 0)
            {
                selectedStackToOverlayMap.Clear();
                selectedStackToOverlayMap.Add(
                    selectedLayerRenders[0].LayerStackRender,
                    selectionOverlay);
            }
        }

        private void OnKeyDownTimerTick(object sender, EventArgs e)
        {
            // Escape cancels: the flag blocks further moves and the drop, and FinishDragMode
            // restores every shifted stack.
            if (Keyboard.IsKeyDown(Key.Escape))
            {
                isCancellationRequested = true;
                FinishDragMode();
            }
        }
        /// <summary>
        /// Implements drag & drop behavior on a mouse up
        /// </summary>
        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A drop inserts only when nothing cancelled, a drag was active and the visible
            // placement marker holds chosen InsertStackSettings; a plain click just resets drag
            // state.
            if (!isCancellationRequested)
            {
                if (isDragMode)
                {
                    if (placementCanvas.Visibility == Visibility.Visible &&
                        placementCanvas.Tag != null)
                    {

                        this.InsertStackCommand?.Execute(placementCanvas.Tag as InsertStackSettings);
                    }
                }
            }
            FinishDragMode();
        }

        private void FinishDragMode()
        {
            // Undoes everything a drag set up; it also runs after clicks without a drag, where it
            // resets already empty state.
            keyDownHandlerTimer.Stop();
            //Clear canvases
            dragCanvas.Children.Clear();
            dragCanvas.Visibility = Visibility.Hidden;
            placementCanvas.Children.Clear();
            placementCanvas.Visibility = Visibility.Hidden;
            placementCanvas.Tag = null;
            layerRenderToBounds.Clear();
            // Runs while selectedStackToOverlayMap still holds the overlay, because the overlay is
            // moved back too; the map is cleared last.
            ClearDragNDropOffsets();
            isDragMode = false;
            validationOverlayArea.Visibility = Visibility.Visible;
            iconsOverlayArea.Visibility = Visibility.Visible;
            this.selectedStackToOverlayMap.Clear();
        }

        private void ClearDragNDropOffsets()
        {
            // Subtracts each stack's recorded shift and resets it to 0: a stack at 288 shifted by
            // 100 returns to 188. The overlay mapped to that stack moves back by the same amount.
            foreach (var key in stackRendererToOffset.Keys.ToList())
            {
                var initialOffset = stackRendererToOffset[key];
                var currentOffset = Canvas.GetLeft(key);
                Canvas.SetLeft(key, currentOffset - initialOffset);
                stackRendererToOffset[key] = 0;
                if (selectedStackToOverlayMap.ContainsKey(key))
                {
                    var overlay = selectedStackToOverlayMap[key];
                    var overlayOffset = Canvas.GetLeft(overlay);
                    Canvas.SetLeft(overlay, overlayOffset - initialOffset);
                }
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A resize of the parent scroll viewer cancels the interaction until the next left
            // button press.
            isCancellationRequested = true;
        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Opening the context menu cancels drag handling until the next left button press.
            isCancellationRequested = true;
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (isCancellationRequested)
            {
                return;
            }
            Point position = e.GetPosition(this);
            // A drag begins with the left button held, a non-empty selection and more than
            // DragDelta of horizontal travel, e.g. a press at X=200 and a move to X=231. Stack
            // bounds are captured then, the Escape timer starts and the validation and icon
            // overlays are hidden.
            if (!isDragMode)
            {
                if (e.LeftButton == MouseButtonState.Pressed &&
                selectedLayerRenders.Count > 0 &&
                Math.Abs(position.X - startDragPositionX) > DragDelta)
                {
                    foreach (var layerRender in this.layerStackRenders)
                    {
                        layerRenderToBounds.Add(layerRender, layerRender.GetBounds(this));
                    }
                    isDragMode = true;
                    keyDownHandlerTimer.Start();
                    validationOverlayArea.Visibility = Visibility.Hidden;
                    iconsOverlayArea.Visibility = Visibility.Hidden;
                }
            }

            if (isDragMode)
            {
                dragCanvas.Visibility = Visibility.Visible;
                // The dragged copy follows the pointer's X but stays at the selection's top.
                dragCanvas.Margin = new Thickness(position.X, topDragOffset, 0, 0);
                LayerStackRender affectedRenderer = null;
                // Earlier preview shifts are undone on every move, so each move works out the
                // preview from the original layout.
                ClearDragNDropOffsets();
                foreach (var item in layerRenderToBounds)
                {
                    if (item.Value.Contains(position))
                    {
                        affectedRenderer = item.Key;
                        break;
                    }
                }

                // Over the info column nothing is shown; the Tag keeps its last value, but mouse
                // up ignores it while the marker is hidden.
                if (position.X < StackInfoColumnWidthWithMargin)
                {
                    dragCanvas.Visibility = Visibility.Hidden;
                    placementCanvas.Visibility = Visibility.Hidden;
                    return;
                }

                if (affectedRenderer?.Model != null)
                {
                    var itemBounds = layerRenderToBounds[affectedRenderer];
                    var toIntoStackItem = itemBounds.X + itemBounds.Width / 2;
                    // The left half of a stack prefers Into and falls back to Before; the right
                    // half prefers After and falls back to Into.
                    if (position.X <= toIntoStackItem)
                    {
                        var intoSettings = GetInsertStackSettings(LayerStackInsertDirection.Into, affectedRenderer.Model);
                        var intoAvailable = this.InsertStackCommand?.CanExecute(intoSettings) == true;

                        var beforeSettings = GetInsertStackSettings(LayerStackInsertDirection.Before, affectedRenderer.Model);
                        var beforeAvailable = this.InsertStackCommand?.CanExecute(beforeSettings) == true;

                        SetPlacementZoneSettings(intoAvailable, intoSettings, beforeAvailable, beforeSettings);

                        // In the left half the marker always sits at the stack's left edge.
                        placementCanvas.Margin = new Thickness(itemBounds.TopLeft.X, topDragOffset, 0, 0);
                        // When the marker shows Before because Into is unavailable, this stack and
                        // every following one shift one column right, opening a gap under the
                        // marker; when Into is available nothing shifts and the marker covers the
                        // stack.
                        if (placementCanvas.Visibility == Visibility.Visible && !intoAvailable)
                        {
                            MoveRendererForDropZone(affectedRenderer);
                        }
                    }
                    else
                    {
                        var intoSettings = GetInsertStackSettings(LayerStackInsertDirection.Into, affectedRenderer.Model);
                        var intoAvailable = this.InsertStackCommand?.CanExecute(intoSettings) == true;

                        var afterSettings = GetInsertStackSettings(LayerStackInsertDirection.After, affectedRenderer.Model);
                        var afterAvailable = this.InsertStackCommand?.CanExecute(afterSettings) == true;

                        SetPlacementZoneSettings(afterAvailable, afterSettings, intoAvailable, intoSettings);

                        // After puts the marker at the stack's right edge; otherwise it marks the
                        // stack itself.
                        placementCanvas.Margin = afterAvailable ?
                            new Thickness(itemBounds.TopRight.X, topDragOffset, 0, 0) :
                            new Thickness(itemBounds.TopLeft.X, topDragOffset, 0, 0);

                        // Showing After shifts only the stacks following this one (skipFirst),
                        // opening the gap at its right edge.
                        if (placementCanvas.Visibility == Visibility.Visible && !intoAvailable)
                        {
                            MoveRendererForDropZone(affectedRenderer, true);
                        }
                    }
                }
            }
        }

        private void SetPlacementZoneSettings(bool firstZone, 
            InsertStackSettings firstZoneSettings, bool secondZone, 
            InsertStackSettings secondZoneSettings)
        {
            // The first available zone wins; with neither, the marker is hidden and the Tag
            // cleared so mouse up inserts nothing.
            if (firstZone)
            {
                placementCanvas.Visibility = Visibility.Visible;
                placementCanvas.Tag = firstZoneSettings;
                return;
            }

            if (secondZone)
            {
                placementCanvas.Visibility = Visibility.Visible;
                placementCanvas.Tag = secondZoneSettings;
                return;
            }
            placementCanvas.Visibility = Visibility.Hidden;
            placementCanvas.Tag = null;
        }
        /// <summary>
        /// Moves renderers with overlays to show a desired place
        /// </summary>
        private void MoveRendererForDropZone(LayerStackRender affectedRenderer, bool skipFirst = false)
        {
            bool lookForAffectedItem = false;
            // Walks the stacks in the dictionary's enumeration order and shifts the affected stack
            // (unless skipFirst) and each stack after it by one ColumnWidth. With stacks A, B, C
            // and B affected, B and C move right; with skipFirst only C does.
            foreach (var key in stackRendererToOffset.Keys.ToList())
            {
                if (key == affectedRenderer)
                {
                    lookForAffectedItem = true;
                    if (skipFirst)
                    {
                        continue;
                    }
                }
                if (lookForAffectedItem)
                {
                    var value = Canvas.GetLeft(key);
                    Canvas.SetLeft(key, value + LayerStackRender.ColumnWidth);
                    // The offset is assigned rather than added; ClearDragNDropOffsets has reset it
                    // to 0 earlier in the same move.
                    stackRendererToOffset[key] = LayerStackRender.ColumnWidth;
                    if (selectedStackToOverlayMap.ContainsKey(key))
                    {
                        var overlay = selectedStackToOverlayMap[key];
                        var overlayValue = Canvas.GetLeft(overlay);
                        Canvas.SetLeft(overlay, overlayValue + LayerStackRender.ColumnWidth);
                    }
                }
            }
        }


        /// <summary>
        /// Gets rectangle that defines zone for drag operations
        /// </summary>
        private Rectangle GetPlacementZone(Canvas source)
        {
            // A dashed outline around a filled rectangle sized from the given canvas, which
            // PrepareForDrag has already sized to the selection overlay.
            Rectangle placementZone = new Rectangle();
            placementZone.Width = source.Width;
            placementZone.Height = source.Height;
            placementZone.Fill = BoardRenderBrushService.LayerStack.LayerStackPlacementBrush;
            placementZone.StrokeThickness = 4;
            placementZone.StrokeDashArray = new DoubleCollection(new double[] { 2, 2, 1, 2 });
            placementZone.Stroke = BoardRenderBrushService.SelectionBrush;
            return placementZone;
        }

        /// <summary>
        /// Selects layer stack under selection rectangle
        /// </summary>
        private void TrySelectSectionImpl(LayerStackRender stackRender)
        {
            // Returns before clearing anything, so a stack selection in progress keeps its
            // selected layers and overlay.
            if (isStackSelecting)
            {
                //If stack is selecting, then we have to ignore section selection
                return;
            }

            // Any section selection drops the layer selection; a null render stops after that
            // without touching the overlays.
            selectedLayerRenders.Clear();
            if (stackRender == null)
            {
                return;
            }
            selectionOverlayArea.Children.Clear();

            SelectionOverlayRender overlay =
                new SelectionOverlayRender(stackRender.GetSectionOutline(), this.IsEnabled);
            // The outline is placed at the stack render's own canvas position.
            Canvas.SetLeft(overlay, Canvas.GetLeft(stackRender));
            Canvas.SetTop(overlay, Canvas.GetTop(stackRender));
            selectionOverlayArea.Children.Add(overlay);
        }

        private void TrySelectSection(BranchSectionViewModel selectedSection)
        {
            // A null section clears the overlay unless a stack selection is running, which keeps
            // the substack overlay it is drawing.
            if (selectedSection == null)
            {
                if (isStackSelecting)
                {
                    return;
                }
                selectionOverlayArea.Children.Clear();
                return;
            }
            // Matched by Id; a section with no render leaves the current overlay unchanged.
            var render = this.layerStackRenders.FirstOrDefault(x => x.Model?.Id == selectedSection?.Id);
            if (render != null)
            {
                TrySelectSectionImpl(render);
            }
        }

        private void TrySelectStack(BranchSectionStackViewModel stack)
        {
            // Ignored while a section selection is in progress, which keeps that section's
            // outline.
            if (isSectionSelecting)
            {
                return;
            }

            // The previous selection is cleared even when the new stack is null or has no matching
            // render.
            selectedLayerRenders.Clear();
            selectionOverlayArea.Children.Clear();

            if (stack == null)
            {
                return;
            }
            // Finds the stack column by the substack's branch section id; writing BranchSection
            // keeps the bound section in step, and the caller's stack guard suppresses that
            // callback's outline.
            var stackRender = this.layerStackRenders.
                FirstOrDefault(x => x.Model.Id == stack.BranchSectionStackId.BranchSectionId);
            if (stackRender != null)
            {
                BranchSection = stackRender.Model;

                // Without overlay settings the selection stays empty.
                var selectionOverlaySettings = stackRender.GetSelectedSubStackOverlaySettings(stack);
                if (selectionOverlaySettings == null)
                {
                    return;
                }
                SelectionOverlayRender overlay = new SelectionOverlayRender(selectionOverlaySettings, this.IsEnabled);

                Canvas.SetLeft(overlay, selectionOverlaySettings.Left);
                Canvas.SetTop(overlay, selectionOverlaySettings.Top);
                selectionOverlayArea.Children.Add(overlay);
                // The selection becomes the substack's layer renders as GetLayerRenders returns
                // them, and drag preparation then uses them.
                selectedLayerRenders.AddRange(stackRender.GetLayerRenders(stack.Id, true));

                //Drag & drop preparation
                PrepareForDrag(overlay);
            }
        }
        #endregion

        /// <summary>
        /// The base implementation only raises ContextMenuChanged; derived controls can override
        /// it.
        /// </summary>
        protected virtual void OnContextMenuChanged()
        {
            ContextMenuChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the same cancellation flag as Escape without restoring shifted stacks; those are
        /// restored at the next mouse up, which always calls FinishDragMode.
        /// </summary>
        public void SuppressDragEvents()
        {
            this.isCancellationRequested = true;
        }
    }
}
