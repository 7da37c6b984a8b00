/*
 * A previous/next pager over an IList. The template supplies two buttons whose commands step
 * SelectedItem one position back or forward in Items. Each can-execute check finds the selected
 * item's index in Items, and each change to Items or SelectedItem asks both commands to
 * re-evaluate, so the buttons enable and disable to match. Because SelectedItem binds two-way by
 * default, each step writes the new item back to the bound source. The commands exist only after
 * OnApplyTemplate, and refresh calls before then do nothing.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Controls.Wpf;
using Button = System.Windows.Controls.Button;

namespace Melnotro.Edp.UI.Controls
{
    public class ItemsNavigator : UserControl
    {
        public static readonly DependencyProperty ItemsProperty
            = DependencyProperty.Register("Items", typeof(IList),
                typeof(ItemsNavigator),
                new PropertyMetadata(null, OnItemsChanged));

        public static readonly DependencyProperty SelectedItemProperty
            = DependencyProperty.Register("SelectedItem", typeof(object),
                typeof(ItemsNavigator),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedItemChanged));

        public static readonly DependencyProperty ShowItemAsTextProperty
            = DependencyProperty.Register("ShowItemAsText", typeof(bool),
                typeof(ItemsNavigator),
                new PropertyMetadata(false));

        public static readonly DependencyProperty AlwaysVisibleProperty =
            DependencyProperty.Register("AlwaysVisible", typeof(bool), typeof(ItemsNavigator),
                new PropertyMetadata(false));

        /// <summary>
        /// Set in OnApplyTemplate and null before then, which RaiseCanExecuteChanged handles with
        /// null-conditional access.
        /// </summary>
        Button buttonNext;
        Button buttonPrevious;

        static ItemsNavigator()
        {
            // Makes the control look up its default style by its own type, and with it the
            // template that holds the two named buttons.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemsNavigator),
                new FrameworkPropertyMetadata(typeof(ItemsNavigator)));
        }

        /// <summary>
        /// Only assigning a new list reaches this callback. Adding or removing items in the same
        /// list does not re-evaluate the buttons.
        /// </summary>
        private static void OnItemsChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) => ((ItemsNavigator)d).RaiseCanExecuteChanged();

        private static void OnSelectedItemChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) => ((ItemsNavigator)d).RaiseCanExecuteChanged();

        public IList Items
        {
            get => (IList)this.GetValue(ItemsProperty);
            set => this.SetValue(ItemsProperty, value);
        }

        public object SelectedItem
        {
            get => this.GetValue(SelectedItemProperty);
            set => this.SetValue(SelectedItemProperty, value);
        }

        public bool ShowItemAsText
        {
            get => (bool)this.GetValue(ShowItemAsTextProperty);
            set => this.SetValue(ShowItemAsTextProperty, value);
        }

        public bool AlwaysVisible
        {
            get => (bool)this.GetValue(AlwaysVisibleProperty);
            set => this.SetValue(AlwaysVisibleProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.buttonNext = this.GetTemplateChild("PART_ButtonNext") as Button;
            this.buttonNext.Command = new SimpleCommand(this.NavigateToNext, this.CanNavigateToNext, false);

            this.buttonPrevious = this.GetTemplateChild("PART_ButtonPrevious") as Button;
            this.buttonPrevious.Command = new SimpleCommand(this.NavigateToPrevious, this.CanNavigateToPrevious, false);
        }

        private void NavigateToNext()
        {
            var index = this.Items.IndexOf(this.SelectedItem);

            // Relies on CanNavigateToNext keeping the index between 0 and Count-2, so index + 1 is
            // a valid position.
            this.SelectedItem = this.Items[index + 1];
        }

        private bool CanNavigateToNext()
        {
            if (this.Items == null)
            {
                return false;
            }

            var index = this.Items.IndexOf(this.SelectedItem);

            // With three items, the item at index 1 gives true, the last item at index 2 gives
            // false, and an item not in the list (-1) gives false.
            return index >= 0 && index < this.Items.Count - 1;
        }

        private void NavigateToPrevious()
        {
            var index = this.Items.IndexOf(this.SelectedItem);

            this.SelectedItem = this.Items[index - 1];
        }

        private bool CanNavigateToPrevious()
        {
            if (this.Items == null)
            {
                return false;
            }

            // False for the first item (index 0) and for an item that is not found (-1).
            return this.Items.IndexOf(this.SelectedItem) > 0;
        }

        private void RaiseCanExecuteChanged()
        {
            ((RelayCommand<object>)this.buttonNext?.Command)?.RaiseCanExecuteChanged();
            ((RelayCommand<object>)this.buttonPrevious?.Command)?.RaiseCanExecuteChanged();
        }
    }
}
