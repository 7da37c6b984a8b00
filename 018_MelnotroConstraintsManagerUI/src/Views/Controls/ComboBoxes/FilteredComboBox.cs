namespace Melnotro.ConstraintsManager.UI.Views.Controls.ComboBoxes
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Automation.Peers;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Input;
  using Melnotro.Controls.Wpf;
  using ComboBox = Melnotro.Controls.Wpf.ComboBox;
  using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
  using Selector = System.Windows.Controls.Primitives.Selector;
  using TextBox = Melnotro.Controls.Wpf.TextBox;

  /// <summary>
  /// Defines a control with combobox like functionality but allows filtering of entered text.
  /// </summary>
  [TemplatePart(Name = PartEditableTextBox, Type = typeof(TextBox))]
  public class FilteredComboBox : ComboBox
  {
    /// <summary>
    /// Backing field for the HasText property.
    /// </summary>
    public static readonly DependencyProperty HasTextProperty = DependencyProperty.Register(
        "HasText",
        typeof(bool),
        typeof(FilteredComboBox),
        new PropertyMetadata(false));

    /// <summary>
    /// Backing field for the CurrentItem property.
    /// </summary>
    public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
      "CurrentItem",
      typeof(object),
      typeof(FilteredComboBox),
      new PropertyMetadata(null, OnCurrentItemChanged));

    /// <summary>
    /// Backing field for the ClearValueAfterClearFilter property.
    /// </summary>
    public static readonly DependencyProperty ClearValueAfterClearFilterProperty = DependencyProperty.Register(
        "ClearValueAfterClearFilter",
        typeof(bool),
        typeof(FilteredComboBox),
        new PropertyMetadata(false));

    /// <summary>
    /// This is a snapshot of CurrentItem taken at the first text edit, used by CancelChanges. Null
    /// means no edit is pending.
    /// </summary>
    private object oldCurrentItem;

    /// <summary>
    /// Gets or sets a value indicating whether to clear value after clear filter.
    /// </summary>
    /// <remarks>
    /// If true the value will be cleared on clear filter; 
    /// If false the value will stay when item selected and after filter cleared.
    /// </remarks>
    public bool ClearValueAfterClearFilter
    {
      get { return (bool)GetValue(ClearValueAfterClearFilterProperty); }
      set { SetValue(ClearValueAfterClearFilterProperty, value); }
    }

    private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as FilteredComboBox)?.UpdateTextState();
    }

    private void UpdateTextState()
    {
      HasText = !string.IsNullOrEmpty(Text);
    }

    private Melnotro.Controls.Wpf.TextBox editTextBox;
    private ICommand clearCommand;

    private const string PartEditableTextBox = "PART_EditableTextBox";
    public ICommand ClearCommand
    {
      get
      {
        if(clearCommand == null)
        {
          clearCommand = new SimpleCommand(OnClear, CanClear);
        }
        return clearCommand;
      }
    }

    /// <summary>
    /// Text is cleared again after the refresh, because refreshing the view can change Text, as
    /// OnKeyUp also guards against. The dropdown then opens with the full list.
    /// </summary>
    private void OnClear()
    {
      Text = string.Empty;
      RefreshFilter();
      Text = string.Empty;

      currentFilter = Text;
      SelectedIndex = -1;
      IsDropDownOpen = true;
    }

    private bool CanClear()
    {
      return HasText;
    }

    /// <summary>
    /// Gets or sets the current selected Item.
    /// </summary>
    public object CurrentItem
    {
      get { return GetValue(CurrentItemProperty); }
      set { SetValue(CurrentItemProperty, value); }
    }

    /// <summary>
    /// Gets or sets the bool if the FilteredComboBox has text. This dependency property 
    /// indicates whether the text is empty or not.
    /// </summary>
    public bool HasText
    {
      get { return (bool)GetValue(HasTextProperty); }
      set { SetValue(HasTextProperty, value); }
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      editTextBox = this.Template.FindName(
                PartEditableTextBox,
                this) as Melnotro.Controls.Wpf.TextBox;

      if(editTextBox != null)
      {
        editTextBox.TextChanged += OnTextChanged;
        // Removing the handler before adding it keeps a single CancelEdit handler if the template
        // is applied more than once.
        editTextBox.CancelEdit -= OnTextBoxCancelEdit;
        editTextBox.CancelEdit += OnTextBoxCancelEdit;
      }
    }

    private void OnTextBoxCancelEdit(object sender, RoutedEventArgs e)
    {
      CancelChanges();
    }

    /// <summary>
    /// Accepts the current changes.
    /// </summary>
    public void SubmitChanges()
    {
      CurrentItem = SelectedItem;
      oldCurrentItem = null;
    }

    /// <summary>
    /// Cancels the changes.
    /// </summary>
    public void CancelChanges()
    {
      // With no pending edit the snapshot is null, so cancelling clears the selection.
      SelectedItem = oldCurrentItem;
      oldCurrentItem = null;
    }

    /// <summary>
    /// Resets the changes.
    /// </summary>
    public void ResetChanges()
    {
      // The pending edit, the committed item and the selection are all cleared to null.
      oldCurrentItem = null;
      CurrentItem = oldCurrentItem;
      SelectedItem = oldCurrentItem;
    }

    /// <summary>
    /// Creates or identifies the element that is used to display the given item.
    /// </summary>
    /// <returns>
    /// The element that is used to display the given item.
    /// </returns>
    protected override DependencyObject GetContainerForItemOverride()
    {
      var result = base.GetContainerForItemOverride();
      var comboBoxItem = result as ComboBoxItem;

      if(comboBoxItem != null)
      {
        // These per-container handlers are removed again in ClearContainerForItemOverride when the
        // container is recycled.
        comboBoxItem.PreviewMouseLeftButtonDown += ComboBoxItemPreviewMouseLeftButtonDown;
        comboBoxItem.KeyDown += ComboBoxItemKeyDown;
      }

      return result;
    }

    /// <summary>
    /// When implemented in a derived class, undoes the effects of the <see cref="M:System.Windows.Controls.ItemsControl.PrepareContainerForItemOverride(System.Windows.DependencyObject,System.Object)" /> method.
    /// </summary>
    /// <param name="element">The container element.</param><param name="item">The item.</param>
    protected override void ClearContainerForItemOverride(
        DependencyObject element,
        object item)
    {
      base.ClearContainerForItemOverride(
                element,
                item);

      var comboBoxItem = element as ComboBoxItem;
      if(comboBoxItem != null)
      {
        comboBoxItem.PreviewMouseLeftButtonDown -= ComboBoxItemPreviewMouseLeftButtonDown;
        comboBoxItem.KeyDown -= ComboBoxItemKeyDown;
      }
    }

    private void ComboBoxItemKeyDown(
        object sender,
        KeyEventArgs e)
    {

      if(e.Key == Key.Return)
      {
        RaiseSelectionChanged(sender);
      }
    }

    private bool updateSelection;

    private void ComboBoxItemPreviewMouseLeftButtonDown(
        object sender,
        MouseButtonEventArgs e)
    {
      RaiseSelectionChanged(sender);

      // The flag set after a mouse press makes the following OnSelectionChanged commit the choice.
      // Keyboard moves through the list do not commit.
      updateSelection = true;
    }

    private void RaiseSelectionChanged(object item)
    {
      if(!IsEnabled || IsReadOnly)
        return;

      var containerItem = item as ComboBoxItem;

      // Clicking the item that is already selected raises no SelectionChanged of its own. This one
      // is raised by hand with the same item as both removed and added.
      if(containerItem != null && containerItem.IsSelected &&
          !UndefinedValueService.GetValueDefined(this))
      {
        OnSelectionChanged(
                    new SelectionChangedEventArgs(
                        Selector.SelectionChangedEvent,
                        new List<object>(){SelectedItem},
                        new List<object>(){SelectedItem}));
      }
    }

    private void OnTextChanged(
        object sender,
        TextChangedEventArgs e)
    {
      HasText = !string.IsNullOrEmpty(editTextBox.Text);
      if(!HasText)
      {
        // Emptying the text also drops the selection.
        SelectedIndex = -1;
      }

      // Only the first edit after a commit or cancel records the item to fall back to.
      if(oldCurrentItem == null)
      {
        oldCurrentItem = CurrentItem;
      }
    }

    /// <summary>
    /// Called when the ItemsSource property of an <see cref="T:System.Windows.Controls.ItemsControl"/> changes.
    /// </summary>
    /// <param name="oldValue">Old value of the ItemsSource property.</param><param name="newValue">New value of the ItemsSource property.</param>
    protected override void OnItemsSourceChanged(
        IEnumerable oldValue,
        IEnumerable newValue)
    {
      if(newValue != null)
      {
        // The selection is read before the base call, and restored only if the item is still
        // visible in the new view.
        var item = SelectedItem;
        ICollectionView newCollectionView = CollectionViewSource.GetDefaultView(newValue);

        if(newCollectionView != null)
        {
          // The filter is attached to the collection's default view, beside the filters it has
          // already. Every control showing the same collection through that view sees the
          // filtering too.
          newCollectionView.Filter = AllFilters.Of((Predicate<object>)System.Delegate.Combine(
                        AllFilters.In(newCollectionView),
                        new Predicate<object>(FilterItem)));
        }

        if(newCollectionView != null && newCollectionView.Contains(item))
        {
          SelectedItem = item;
        }
      }

      if(oldValue != null)
      {
        ICollectionView oldCollectionView = CollectionViewSource.GetDefaultView(oldValue);
        if(oldCollectionView != null)
        {
          // A fresh delegate for the same method and target compares equal, so Remove detaches the
          // one added earlier.
          oldCollectionView.Filter = AllFilters.Of((Predicate<object>)System.Delegate.Remove(
                        AllFilters.In(oldCollectionView),
                        new Predicate<object>(FilterItem)));
        }
      }

      base.OnItemsSourceChanged(
                oldValue,
                newValue);
    }

    /// <summary>
    /// Called when the selection changes.
    /// </summary>
    /// <param name="e">The event data for the selection change.</param>
    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
      HasText = !string.IsNullOrEmpty(editTextBox.Text);
      base.OnSelectionChanged(e);
      if(updateSelection)
      {
        SubmitIfPossible();
        updateSelection = false;
      }
    }

    /// <summary>
    /// With nothing selected, leaving or pressing Enter reverts to the snapshot instead of
    /// committing null.
    /// </summary>
    private void SubmitIfPossible()
    {
      if(SelectedItem != null)
      {
        SubmitChanges();
      }
      else
      {
        CancelChanges();
      }
    }

    private string oldFilter = string.Empty;
    private string currentFilter = string.Empty;

    /// <summary>
    /// Called before the KeyDown event occurs.
    /// </summary>
    /// <param name="e">The event object.</param>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      switch(e.Key)
      {
        case Key.Tab:
          SubmitIfPossible();
          base.OnPreviewKeyDown(e);
          break;
        // Enter is not passed to the base, so it only commits and closes the dropdown.
        case Key.Return:
          SubmitIfPossible();
          IsDropDownOpen = false;
          break;
        // Escape drops the selection and shows the last typed filter text again.
        case Key.Escape:
          IsDropDownOpen = false;
          SelectedIndex = -1;
          Text = currentFilter;
          break;
        default:
          if(e.Key == Key.Down)
          {
            IsDropDownOpen = true;
          }
          base.OnPreviewKeyDown(e);
          break;
      }

      // The text after the key is handled is recorded so OnKeyUp can tell whether typing changed
      // it.
      oldFilter = this.Text;
    }

    /// <summary>
    /// Called before the KeyUp event occurs.
    /// </summary>
    /// <param name="e">The event object.</param>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      var key = e.Key;
      switch(key)
      {
        case Key.Tab:
        case Key.Return:
          {
            ClearFilter();
          }
          break;
        // Arrow keys move through the list without refiltering.
        case Key.Up:
        case Key.Down:
          break;
        default:
          if(Text != oldFilter)
          {
            // The typed text is saved because refreshing the view can replace Text.
            string textTemp = Text;
            RefreshFilter();

            Text = textTemp;

            if(SelectedIndex != -1)
            {
              // A selection whose text no longer matches the typed text is dropped, but the typed
              // text stays.
              if(Text != Items[SelectedIndex].ToString())
              {
                SelectedIndex = -1;
                Text = textTemp;
              }
            }
            IsDropDownOpen = true;
            editTextBox.SelectionStart = int.MaxValue;
          }

          // Matching here is exact and case-sensitive, and the last match wins. For example, "gnd"
          // filters to show "GND" but does not select it.
          for(int i = 0; i < Items.Count; i++)
          {
            if(Text == Items[i].ToString())
            {
              SelectedIndex = i;
            }
          }

          base.OnKeyUp(e);

          // currentFilter is what Escape restores.
          currentFilter = Text;
          break;
      }

    }

    /// <summary>
    /// Raises the PreviewLostKeyboardFocus routed event by using the event data that is provided.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Input.KeyboardFocusChangedEventArgs"/> that contains event data.</param>
    protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      // Losing focus commits or reverts first and then clears the filter, so the full list is back
      // next time.
      SubmitIfPossible();
      ClearFilter();
      base.OnPreviewLostKeyboardFocus(e);
    }

    /// <summary>
    /// Refreshes the filter.
    /// </summary>
    private void RefreshFilter()
    {
      if(ItemsSource == null)
        return;

      var view = CollectionViewSource.GetDefaultView(ItemsSource);
      view.Refresh();
    }

    private void ClearFilter()
    {
      currentFilter = string.Empty;
      if(ClearValueAfterClearFilter)
      {
        this.Text = string.Empty;
      }

      RefreshFilter();
    }

    /// <summary>
    /// Null items are always hidden. A null Text, like an empty one, shows every item. Matching is
    /// a case-insensitive substring test: "vc" keeps "VCC" and "AVCC".
    /// </summary>
    private bool FilterItem(object value)
    {
      if(value == null)
      {
        return false;
      }

      if(Text?.Length == 0)
      {
        return true;
      }

      return value.ToString().ToLower().Contains(Text?.ToLower() ?? string.Empty);
    }

    /// <summary>
    /// The filters of one view. A combined predicate answers with its last filter alone, so the
    /// view's filter shows an item only where every one of them passes it.
    /// </summary>
    private sealed class AllFilters
    {
      private Predicate<object> filters;

      // The view's filter for the given ones; a single one is the filter itself.
      public static Predicate<object> Of(Predicate<object> filters) => filters?.GetInvocationList().Length > 1 ? new AllFilters { filters = filters }.Passes : filters;

      // The filters the view's filter stands for.
      public static Predicate<object> In(ICollectionView view) => (view.Filter?.Target as AllFilters)?.filters ?? view.Filter;

      private bool Passes(object item) => Array.TrueForAll(filters.GetInvocationList(), filter => ((Predicate<object>)filter)(item));
    }
  }
}
