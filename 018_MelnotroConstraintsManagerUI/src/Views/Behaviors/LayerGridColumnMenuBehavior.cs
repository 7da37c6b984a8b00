/*
 * Reshapes the context menu of a DevExpress TableView. Each time a grid menu opens, its
 * customizations are cleared and a fixed set of built-in items is removed. Column and band menus
 * on non-system columns then get a "Search by Column..." item and, optionally, a "Select
 * columns..." item. Both added items act only through the Messenger: searching moves keyboard
 * focus to a named element and then sends a SearchByColumnMessage, while column selection sends a
 * ShowInteractivePropertiesMessage carrying this behavior. The Messenger has to be set before the
 * menu opens, because each command's CanExecute is false while it is null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.ConstraintsManager.UI.Messages;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.DragDropSupport;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.ConstraintsManager.UI.Views.Behaviors
{
    public class LayerGridColumnMenuBehavior : Behavior<TableView>
    {
        /// <summary>
        /// Backs Messenger. It has no default value, so it stays null until bound, and while it is
        /// null both added menu commands are disabled.
        /// </summary>
        public static readonly DependencyProperty PropertyTypeProperty = DependencyProperty.Register("Messenger", typeof(IMessenger), typeof(LayerGridColumnMenuBehavior), new PropertyMetadata());
        /// <summary>
        /// Backs LinkedElement, a name looked up with FindName on the enclosing
        /// MainDocumentEditorView to find the element that receives focus before a search message
        /// is sent.
        /// </summary>
        public static readonly DependencyProperty LinkedElementProperty = DependencyProperty.Register("LinkedElement", typeof(string), typeof(LayerGridColumnMenuBehavior), new PropertyMetadata());
        /// <summary>
        /// Defaults to true. When false, column menus still get the search item but get neither the
        /// separator nor the "Select columns..." item.
        /// </summary>
        public static readonly DependencyProperty CanSelectColumnsProperty = DependencyProperty.Register("CanSelectColumns", typeof(bool), typeof(LayerGridColumnMenuBehavior), new PropertyMetadata(true));

        public bool CanSelectColumns
        {
            get => (bool)GetValue(CanSelectColumnsProperty);
            set => SetValue(CanSelectColumnsProperty, value);
        }

        public string LinkedElement
        {
            get => (string)GetValue(LinkedElementProperty);
            set => SetValue(LinkedElementProperty, value);
        }

        public IMessenger Messenger
        {
            get => (IMessenger)GetValue(PropertyTypeProperty);
            set => SetValue(PropertyTypeProperty, value);
        }

        /// <summary>
        /// Subscribes to ShowGridMenu. OnDetaching removes the same handler, so a detached behavior
        /// stops changing the menu.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject != null)
            {
                AssociatedObject.ShowGridMenu += OnShowGridMenu;
            }
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.ShowGridMenu -= OnShowGridMenu;
            }

            base.OnDetaching();
        }

        /// <summary>
        /// Runs on every menu open. Customizations are applied in list order, so the removals come
        /// first and the added items follow them.
        /// </summary>
        private void OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            //Remove the default menu items.
            e.Customizations?.Clear();
            // Each RemoveBarItemAndLinkAction drops one built-in item by its bar item name. These
            // ten removals apply to every menu type, not just to column menus.
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "ItemColumnChooser"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "ItemSortAscending"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "ItemSortDescending"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "ItemClearSorting"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "SearchPanel"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "FilterEditor"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "ItemGroupBox"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "ItemGroupColumn"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "BestFit"
            });
            e.Customizations?.Add(new RemoveBarItemAndLinkAction()
            {
                ItemName = "BestFitColumns"
            });

            // Menus that are neither column nor band menus keep only the removals. A null MenuInfo
            // or Column makes GetIsSystemColumn return true, so such menus also stop here.
            if ((e.MenuType != GridMenuType.Column && e.MenuType != GridMenuType.Band) || SystemColumn.GetIsSystemColumn(e.MenuInfo?.Column))
                return;

            //Add Find Parameter command
            var filterEditorItem = e.Items?.FirstOrDefault(x => x.BarItemName == "FilterEditor");
            // The glyph is borrowed from the default FilterEditor item when that item is present;
            // otherwise the item shows text only. The MenuInfo captured here is the command
            // parameter that SearchByColumn receives.
            var findParamItem = new BarButtonItem
            {
                Name = "ParametricSearch",
                Content = "Search by Column...",
                Glyph = filterEditorItem?.Glyph,
                BarItemDisplayMode = filterEditorItem != null ? BarItemDisplayMode.ContentAndGlyph : BarItemDisplayMode.Content,
                Command = new RelayCommand<GridMenuInfo>(SearchByColumn, CanSearchByColumn),
                CommandParameter = e.MenuInfo
            };
            e.Customizations?.Add(findParamItem);

            if (!CanSelectColumns)
                return;
            e.Customizations?.Add(new BarItemSeparator());
            //Select Columns item
            var columnChooserItem = e.Items?.FirstOrDefault(x => x.BarItemName == "ItemColumnChooser");
            // Uses the same glyph fallback as the search item, taken from the default column
            // chooser item.
            var menuItem = new BarButtonItem
            {
                Name = "ColumnsSettings",
                Content = "Select columns...",
                Glyph = columnChooserItem?.Glyph,
                BarItemDisplayMode = columnChooserItem != null ? BarItemDisplayMode.ContentAndGlyph : BarItemDisplayMode.Content,
                Command = new SimpleCommand(ShowColumnChooser, CanShowColumnChooser)
            };
            e.Customizations?.Add(menuItem);
        }

        /// <summary>
        /// Passes this behavior in the message. It runs only after CanShowColumnChooser has found a
        /// Messenger.
        /// </summary>
        private void ShowColumnChooser()
        {
            Messenger.Send(new ShowInteractivePropertiesMessage(this));
        }

        private bool CanShowColumnChooser()
        {
            return Messenger != null;
        }

        /// <summary>
        /// Builds the message from the column when one is present, and otherwise from a band menu.
        /// Any other MenuInfo sends nothing and moves no focus.
        /// </summary>
        private void SearchByColumn(GridMenuInfo menuInfo)
        {
            SearchByColumnMessage message;
            if (menuInfo?.Column != null)
            {
                // Keeps the last dot-separated segment of the field name, so "Layer.Width" gives
                // "Width". A null FieldName yields null.
                var fieldName = menuInfo.Column.FieldName?.Split('.').LastOrDefault();
                // A column with a null Header falls back to Tag.
                var header = !string.IsNullOrEmpty(menuInfo.Column.Header?.ToString())
                    ? menuInfo.Column.Header.ToString()
                    : menuInfo.Column?.Tag?.ToString();
                // The band title comes from the parent band's Tag, not from its Header, and is
                // null for a column outside any band.
                var bandHeader = menuInfo.Column.ParentBand?.Tag?.ToString();
                message = new SearchByColumnMessage(this, fieldName, header, bandHeader);
            }
            else if (menuInfo is GridBandMenuInfo bandMenuInfo)
            {
                // For a band, the Tag is preferred as the band title, with Header as the fallback.
                // The header falls back to the column Tag when the band Header is empty.
                var bandHeader = bandMenuInfo.Band?.Tag != null ? bandMenuInfo.Band?.Tag?.ToString()
                    : bandMenuInfo.Band?.Header?.ToString();
                var header = !string.IsNullOrEmpty(bandMenuInfo.Band?.Header?.ToString())
                    ? bandMenuInfo.Band?.Header?.ToString()
                    : menuInfo.Column?.Tag?.ToString();
                // The field name is empty because a band has no single bound field.
                message = new SearchByColumnMessage(this, string.Empty, header, bandHeader) { };
            }
            else
            {
                return;
            }
            // The enclosing MainDocumentEditorView scopes the FindName lookup of LinkedElement. A
            // name that is not found, or that is not a FrameworkElement, skips the focus step, and
            // the message is still sent.
            var tablExplorerView = AssociatedObject.GetVisualAncestor<MainDocumentEditorView>();
            var searchBlock = tablExplorerView.FindName(LinkedElement) as FrameworkElement;
            //move focus to another UI-element, to make sure
            //that the AutoFilterTextBox will focus itself
            if (searchBlock != null)
            {
                searchBlock.Focus();
                // Focus is set three ways: element focus, logical focus within the view's focus
                // scope, and keyboard focus.
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(tablExplorerView), searchBlock);
                Keyboard.Focus(searchBlock);
            }
            //send messsage to focus autofilter box
            Messenger.Send(message);
        }

        /// <summary>
        /// Ignores the menu parameter; availability depends only on whether the Messenger is set.
        /// </summary>
        private bool CanSearchByColumn(GridMenuInfo menuInfo)
        {
            return Messenger != null;
        }
    }
}
