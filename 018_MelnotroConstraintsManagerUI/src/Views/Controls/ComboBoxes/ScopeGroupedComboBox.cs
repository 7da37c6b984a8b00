/*
 * Shows a list of IScopeData items in an editable combo box. The list is filtered to one scope
 * type at a time and narrowed by the typed text, and the user can cycle through AvailableScopes
 * with the next and previous commands. ItemsSource gets a default collection view sorted by
 * IsPredefined, then Name, and FilterItem keeps items whose Type equals InternalScopeType and
 * whose Name contains Text. InternalScopeType is the scope being browsed, while CurrentScopeType
 * and CurrentItem hold the committed values. The first text change of an edit records the
 * committed item and scope. Tab, Return, a click on an item or losing keyboard focus then commits
 * the selection if there is one, or restores that record if there is not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.Controls.Wpf;
using ComboBox = Melnotro.Controls.Wpf.ComboBox;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using Key = System.Windows.Input.Key;
using TextBox =  Melnotro.Controls.Wpf.TextBox;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.ComboBoxes
{
    /// <summary>
    /// The template's PART_EditableTextBox must be a Melnotro TextBox: with any other type the cast
    /// in OnApplyTemplate yields null, and text tracking, cancel handling and caret placement are
    /// skipped.
    /// </summary>
    [TemplatePart(Name = PartEditableTextBox, Type = typeof(TextBox))]
    public class ScopeGroupedComboBox : ComboBox
    {
        private const string PartEditableTextBox = "PART_EditableTextBox";
        private ICommand nextScopeCommand;
        private ICommand prevScopeCommand;
        private ICommand clearCommand;
        /// <summary>
        /// Null when the template has no matching part; every use outside OnTextChanged is guarded
        /// for that.
        /// </summary>
        private TextBox editTextBox;
        /// <summary>
        /// Committed item recorded at the first text change of an edit and restored by
        /// CancelChanges; null means no edit is pending, so the next text change records again.
        /// </summary>
        private object oldCurrentItem;
        /// <summary>
        /// Committed scope to return to on cancel; it is kept in step with CurrentScopeType by the
        /// property callbacks.
        /// </summary>
        private ScopeType oldScopeType;
        /// <summary>
        /// One-shot flag set by a mouse press on an item, so the next OnSelectionChanged commits
        /// and then clears it.
        /// </summary>
        private bool updateSelection;
        
        public static readonly DependencyProperty AvailableScopesProperty = DependencyProperty.Register("AvailableScopes", typeof(IList<ScopeType>), typeof(ScopeGroupedComboBox), new PropertyMetadata(null, OnAvailableScopesChanged));
        public static readonly DependencyProperty CurrentScopeTypeProperty = DependencyProperty.Register("CurrentScopeType", typeof(ScopeType), typeof(ScopeGroupedComboBox), new PropertyMetadata(ScopeType.None, OnScopeTypeChanged));
        public static readonly DependencyProperty HasTextProperty = DependencyProperty.Register("HasText", typeof(bool), typeof(ScopeGroupedComboBox), new PropertyMetadata(false));
        /// <summary>
        /// Scope currently used by the filter; it can differ from CurrentScopeType while the user
        /// browses scopes before committing.
        /// </summary>
        public static readonly DependencyProperty InternalScopeTypeProperty = DependencyProperty.Register("InternalScopeType", typeof(ScopeType), typeof(ScopeGroupedComboBox), new PropertyMetadata(ScopeType.None));

        public static readonly DependencyProperty ToggleButtonStyleProperty = DependencyProperty.Register(
            "ToggleButtonStyle", typeof(Style), typeof(ScopeGroupedComboBox), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty ContentMarginProperty = DependencyProperty.Register(
            "ContentMargin", typeof(Thickness), typeof(ScopeGroupedComboBox), new PropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register(
            "FocusBrush", typeof(Brush), typeof(ScopeGroupedComboBox), new PropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius", typeof(CornerRadius), typeof(ScopeGroupedComboBox), new PropertyMetadata(new CornerRadius(0)));

        public static readonly DependencyProperty OpenedCornerRadiusProperty = DependencyProperty.Register(
            "OpenedCornerRadius", typeof(CornerRadius), typeof(ScopeGroupedComboBox), new PropertyMetadata(new CornerRadius(0)));

        public static readonly DependencyProperty PopUpCornerRadiusProperty = DependencyProperty.Register(
            "PopUpCornerRadius", typeof(CornerRadius), typeof(ScopeGroupedComboBox), new PropertyMetadata(new CornerRadius(0)));

        public static readonly DependencyProperty PopupContentTemplateProperty = DependencyProperty.Register(
            "PopupContentTemplate", typeof(ControlTemplate), typeof(ScopeGroupedComboBox), new PropertyMetadata(null, PopupContentTemplateChanged));

        public static readonly DependencyProperty PopupMaxWidthProperty = DependencyProperty.Register(
            "PopupMaxWidth", typeof(double), typeof(ScopeGroupedComboBox), new PropertyMetadata(double.PositiveInfinity));

        public static readonly DependencyProperty ShowMoreButtonProperty = DependencyProperty.Register(
            "ShowMoreButton", typeof(bool), typeof(ScopeGroupedComboBox), new PropertyMetadata(false));
        
        public static readonly DependencyProperty MoreButtonCommandProperty = DependencyProperty.Register(
            "MoreButtonCommand", typeof(ICommand), typeof(ScopeGroupedComboBox), new PropertyMetadata(default(ICommand)));
        
        public static readonly DependencyProperty MoreButtonCommandParameterProperty = DependencyProperty.Register(
            "MoreButtonCommandParameter", typeof(object), typeof(ScopeGroupedComboBox), new PropertyMetadata(default(object)));
        
        public static readonly DependencyProperty MoreButtonContentProperty = DependencyProperty.Register(
            "MoreButtonContent", typeof(object), typeof(ScopeGroupedComboBox), new PropertyMetadata(default(object)));

        public static readonly DependencyPropertyKey ShowCustomPopupContentPropertyKey = DependencyProperty.RegisterReadOnly(
            "ShowCustomPopupContent",
            typeof(bool),
            typeof(ScopeGroupedComboBox),
            new PropertyMetadata(false));

        public static readonly DependencyProperty ShowCustomPopupContentProperty = ShowCustomPopupContentPropertyKey.DependencyProperty;
        
        public static readonly DependencyProperty DropDownPopUpPaddingProperty = DependencyProperty.Register(
            "DropDownPopUpPadding", typeof(Thickness), typeof(ScopeGroupedComboBox), new PropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty MissingValueProperty =
            DependencyProperty.Register("MissingValue", typeof(object), typeof(ScopeGroupedComboBox), new PropertyMetadata(null, MissingValueChanged));

        public static readonly DependencyProperty MissingValueTemplateProperty = DependencyProperty.Register(
            "MissingValueTemplate", typeof(DataTemplate), typeof(ScopeGroupedComboBox), new PropertyMetadata(default(DataTemplate)));

        public static readonly DependencyPropertyKey IsShowingMissingValuePropertyKey = DependencyProperty.RegisterReadOnly(
            "IsShowingMissingValue",
            typeof(bool),
            typeof(ScopeGroupedComboBox),
            new PropertyMetadata(false));

        public static readonly DependencyProperty IsShowingMissingValueProperty = IsShowingMissingValuePropertyKey.DependencyProperty;
        
        public static readonly DependencyProperty ImmediatePopupProperty = DependencyProperty.Register(
            "ImmediatePopup", typeof(bool), typeof(ScopeGroupedComboBox), new PropertyMetadata(false));
        
        public static readonly DependencyProperty MaxDropDownItemsProperty = DependencyProperty.Register(
            "MaxDropDownItems", typeof(int), typeof(ScopeGroupedComboBox), new PropertyMetadata(default(int)));
        
        public static readonly DependencyProperty CustomTextValidationProperty = DependencyProperty.Register(
            "CustomTextValidation", typeof(object), typeof(ScopeGroupedComboBox), new PropertyMetadata(default(object)));
        
        public static readonly DependencyProperty AllowCustomTextProperty = DependencyProperty.Register(
            "AllowCustomText", typeof(bool), typeof(ScopeGroupedComboBox), new PropertyMetadata(true));
        
        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
            "CurrentItem", typeof(object), typeof(ScopeGroupedComboBox), new PropertyMetadata(null, OnCurrentItemChanged));

        /// <summary>
        /// Makes the control look up a theme style keyed by its own type rather than the base combo
        /// box style.
        /// </summary>
        static ScopeGroupedComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScopeGroupedComboBox), new FrameworkPropertyMetadata(typeof(ScopeGroupedComboBox)));
        }

        /// <summary>
        /// A new scope list drops any uncommitted browsing and returns the filter to the committed
        /// scope; the CLR setter also refreshes the view.
        /// </summary>
        private static void OnAvailableScopesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScopeGroupedComboBox box)
            {
                if (box.InternalScopeType != box.CurrentScopeType)
                {
                    box.InternalScopeType = box.CurrentScopeType;
                }
            }
        }

        /// <summary>
        /// HasText is computed from Text before Text is set. When the item is IScopeData, both
        /// scope properties, the cancel target and the text are synced to it; null or other item
        /// types only update HasText.
        /// </summary>
        private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScopeGroupedComboBox box)
            {
                box.UpdateTextState();
                if (box.CurrentItem != null)
                {
                    if (box.CurrentItem is IScopeData scopeData)
                    {
                        // Setting CurrentScopeType fires OnScopeTypeChanged when the value
                        // differs, which also updates the cancel target and the filter scope.
                        box.CurrentScopeType = scopeData.Type;
                        box.InternalScopeType = scopeData.Type;
                        box.oldScopeType = scopeData.Type;
                        box.Text = scopeData.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Whenever the committed scope changes from outside or by commit, the browsing scope and
        /// the cancel target follow it.
        /// </summary>
        private static void OnScopeTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScopeGroupedComboBox scopeType)
            {
                scopeType.oldScopeType = scopeType.CurrentScopeType;
                scopeType.InternalScopeType = scopeType.CurrentScopeType;
            }
        }

        private static void MissingValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs arg)
        {
            if (obj is ScopeGroupedComboBox scopeGroupedCombobox)
            {
                scopeGroupedCombobox.CalculateShowMissingValue();
            }
        }
        
        /// <summary>
        /// The read-only flag can only be set here, so templates can switch to custom popup content
        /// by testing it.
        /// </summary>
        private static void PopupContentTemplateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var combobox = (ScopeGroupedComboBox) dependencyObject;
            combobox.ShowCustomPopupContent = combobox.PopupContentTemplate != null;
        }

        /// <summary>
        /// Private setter; CanClear reads this, so the clear command is enabled only while there is
        /// text.
        /// </summary>
        public bool HasText
        {
            get { return (bool)GetValue(HasTextProperty); }
            private set { SetValue(HasTextProperty, value); }
        }

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        public bool AllowCustomText
        {
            get { return (bool)GetValue(AllowCustomTextProperty); }
            set { SetValue(AllowCustomTextProperty, value); }
        }

        /// <summary>
        /// Zero, the default, means the drop-down height is left alone; the value is checked only
        /// when the template is applied.
        /// </summary>
        public int MaxDropDownItems
        {
            get { return (int)GetValue(MaxDropDownItemsProperty); }
            set { SetValue(MaxDropDownItemsProperty, value); }
        }

        public object CustomTextValidation
        {
            get { return GetValue(CustomTextValidationProperty); }
            set { SetValue(CustomTextValidationProperty, value); }
        }
        
        public bool ImmediatePopup
        {
            get => (bool)GetValue(ImmediatePopupProperty);
            set => SetValue(ImmediatePopupProperty, value);
        }

        public Thickness DropDownPopUpPadding
        {
            get { return (Thickness)GetValue(DropDownPopUpPaddingProperty); }
            set { SetValue(DropDownPopUpPaddingProperty, value); }
        }

        public bool ShowCustomPopupContent
        {
            get { return (bool)GetValue(ShowCustomPopupContentProperty); }
            private set { SetValue(ShowCustomPopupContentPropertyKey, value); }
        }
        
		public double PopupMaxWidth
        {
            get { return (double)GetValue(PopupMaxWidthProperty); }
            set { SetValue(PopupMaxWidthProperty, value); }
        }

        public ControlTemplate PopupContentTemplate
        {
            get { return (ControlTemplate)GetValue(PopupContentTemplateProperty); }
            set { SetValue(PopupContentTemplateProperty, value); }
        }

        public CornerRadius PopUpCornerRadius
        {
            get { return (CornerRadius)GetValue(PopUpCornerRadiusProperty); }
            set { SetValue(PopUpCornerRadiusProperty, value); }
        }

        public CornerRadius OpenedCornerRadius
        {
            get { return (CornerRadius)GetValue(OpenedCornerRadiusProperty); }
            set { SetValue(OpenedCornerRadiusProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        public Thickness ContentMargin
        {
            get { return (Thickness)GetValue(ContentMarginProperty); }
            set { SetValue(ContentMarginProperty, value); }
        }

        public Style ToggleButtonStyle
        {
            get { return (Style)GetValue(ToggleButtonStyleProperty); }
            set { SetValue(ToggleButtonStyleProperty, value); }
        }

        public ICommand MoreButtonCommand
        {
            get { return (ICommand)GetValue(MoreButtonCommandProperty); }
            set { SetValue(MoreButtonCommandProperty, value); }
        }

        public object MoreButtonContent
        {
            get { return GetValue(MoreButtonContentProperty); }
            set { SetValue(MoreButtonContentProperty, value); }
        }

        public bool ShowMoreButton
        {
            get { return (bool)GetValue(ShowMoreButtonProperty); }
            set { SetValue(ShowMoreButtonProperty, value); }
        }

        public object MissingValue
        {
            get { return GetValue(MissingValueProperty); }
            set { SetValue(MissingValueProperty, value); }
	}

        public DataTemplate MissingValueTemplate
        {
            get { return (DataTemplate)GetValue(MissingValueTemplateProperty); }
            set { SetValue(MissingValueTemplateProperty, value); }
        }

        public bool IsShowingMissingValue
        {
            get { return (bool)GetValue(IsShowingMissingValueProperty); }
            private set { SetValue(IsShowingMissingValuePropertyKey, value); }
        }

        public object MoreButtonCommandParameter
        {
            get { return GetValue(MoreButtonCommandParameterProperty); }
            set { SetValue(MoreButtonCommandParameterProperty, value); }
        }
        
        /// <summary>
        /// The view is refreshed only through this CLR setter; a binding or a direct SetValue
        /// changes the value without re-running FilterItem.
        /// </summary>
        public ScopeType InternalScopeType
        {
            get { return (ScopeType)GetValue(InternalScopeTypeProperty); }
            set
            {
                SetValue(InternalScopeTypeProperty, value); 
                RefreshFilter();
            }
        }
        
        public ScopeType CurrentScopeType
        {
            get { return (ScopeType)GetValue(CurrentScopeTypeProperty); }
            set { SetValue(CurrentScopeTypeProperty, value); }
        }

        public IList<ScopeType> AvailableScopes
        {
            get { return (IList<ScopeType>)GetValue(AvailableScopesProperty); }
            set { SetValue(AvailableScopesProperty, value); }
        }

        /// <summary>
        /// Created on first use and cached, so every read returns the same command instance.
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return clearCommand ??
                       (clearCommand = new SimpleCommand(OnClear, CanClear));
            }
        }

        /// <summary>
        /// Enabled only when there are at least two scopes to switch between; a null list disables
        /// it.
        /// </summary>
        public ICommand NextScopeCommand
        {
            get
            {
                return nextScopeCommand ??
                       (nextScopeCommand = new SimpleCommand(MoveNext, () => AvailableScopes?.Count > 1));
            }
        }

        /// <summary>
        /// Steps forward with wrap-around. For scopes [A, B, C] with C current, index 2 equals
        /// Count - 1, so A is chosen. A scope not in the list jumps to the first entry.
        /// </summary>
        private void MoveNext()
        {
            var index = AvailableScopes.IndexOf(InternalScopeType);
            if (index == -1)
            {
                InternalScopeType = AvailableScopes.FirstOrDefault();
                return;
            }
            InternalScopeType = index == AvailableScopes.Count - 1 ? AvailableScopes[0] : AvailableScopes[index + 1];
        }

        public ICommand PrevScopeCommand
        {
            get
            {
                return prevScopeCommand ??
                       (prevScopeCommand = new SimpleCommand(MovePrev, () => AvailableScopes?.Count > 1));
            }
        }

        /// <summary>
        /// Mirror of MoveNext. For [A, B, C] with A current, index 0 wraps to C; a scope not in the
        /// list again jumps to the first entry.
        /// </summary>
        private void MovePrev()
        {
            var index = AvailableScopes.IndexOf(InternalScopeType);
            if (index == -1)
            {
                InternalScopeType = AvailableScopes.FirstOrDefault();
                return;
            }
            InternalScopeType = index == 0 ? AvailableScopes[AvailableScopes.Count - 1] : AvailableScopes[index - 1];
        }

        /// <summary>
        /// Empties the text and re-runs the filter so every item of the scope is listed again, then
        /// clears the selection and opens the drop-down.
        /// </summary>
        private void OnClear()
        {
            Text = string.Empty;
            // An unset browsing scope adopts the committed one, and that setter refreshes the
            // view; otherwise the refresh is called directly.
            if (InternalScopeType == ScopeType.None)
            {
                InternalScopeType = CurrentScopeType;
            }
            else
            {
                RefreshFilter();
            }
            Text = string.Empty;
            // Resetting currentFilter makes a later Escape restore empty text rather than the text
            // that was cleared.
            oldFilter = string.Empty;
            currentFilter = Text;
            SelectedIndex = -1;
            IsDropDownOpen = true;
        }

        private bool CanClear()
        {
            return HasText;
        }
        
        /// <summary>
        /// Looks up the edit box and attaches handlers; this runs again whenever the template is
        /// reapplied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            editTextBox = Template.FindName(PartEditableTextBox, this) as TextBox;

            if (MaxDropDownItems > 0)
            {
                // Removing before adding keeps a reapplied template from attaching the handler
                // twice.
                DropDownOpened -= ComboBoxDropDownOpened;
                DropDownOpened += ComboBoxDropDownOpened;
            }

            if (editTextBox != null)
            {
                editTextBox.TextChanged += OnTextChanged;
                editTextBox.CancelEdit -= OnTextBoxCancelEdit;
                editTextBox.CancelEdit += OnTextBoxCancelEdit;
            }
        }

        private void UpdateTextState()
        {
            HasText = !string.IsNullOrEmpty(Text);
        }

        /// <summary>
        /// CurrentScopeType is committed first, so its callback updates the cancel target. Setting
        /// CurrentItem then fires OnCurrentItemChanged, which rewrites the text to the item's name.
        /// Clearing the snapshot makes the next edit take a fresh one.
        /// </summary>
        private void SubmitChanges()
        {
            CurrentScopeType = InternalScopeType;
            CurrentItem = SelectedItem;
            oldCurrentItem = null;
        }

        /// <summary>
        /// Returns the browsing scope and selection to what they were at the first text change of
        /// the edit; the InternalScopeType setter refreshes the filter.
        /// </summary>
        private void CancelChanges()
        {
            InternalScopeType = oldScopeType;
            SelectedItem = oldCurrentItem;
            oldCurrentItem = null;
        }

        private void OnTextBoxCancelEdit(object sender, RoutedEventArgs e)
        {
            CancelChanges();
        }

        /// <summary>
        /// Runs on every edit-box change: updates HasText and gives an unset browsing scope the
        /// committed one. Empty text drops the selection, and the first change since the last
        /// commit or cancel records the values to restore.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            HasText = !string.IsNullOrEmpty(editTextBox.Text);
            if (InternalScopeType == ScopeType.None)
            {
                InternalScopeType = CurrentScopeType;
            }
            if (!HasText)
            {
                SelectedIndex = -1;
            }
            if (oldCurrentItem == null)
            {
                oldCurrentItem = CurrentItem;
                oldScopeType = CurrentScopeType;
            }
        }

        private void CalculateShowMissingValue()
        {
            // The placeholder shows only while a missing value is set and nothing is selected.
            // This is recomputed when MissingValue or the selection changes.
            IsShowingMissingValue = MissingValue != null && SelectedItem == null;
        }

        /// <summary>
        /// Deferred through the dispatcher so the containers exist and have been measured. With a
        /// first item 24 high and MaxDropDownItems 5, the popup is capped at 120. With no items, or
        /// a first container not yet rendered (height 0), the height is left unchanged. All rows
        /// are assumed to match the first one's height.
        /// </summary>
        private void ComboBoxDropDownOpened(object sender, EventArgs e)
        {
            if (IsDropDownOpen)
            {
				Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    var firstContainer = ItemContainerGenerator.ContainerFromIndex(0);

                    if (firstContainer is UIElement firstElement)
                        if (firstElement.RenderSize.Height > 0)
                            MaxDropDownHeight = firstElement.RenderSize.Height * MaxDropDownItems;
                }));
            }
        }

        /// <summary>
        /// Each generated item container gets the click and key handlers that let re-choosing the
        /// current item commit.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            var item = base.GetContainerForItemOverride();
            if (item is ComboBoxItem comboBoxItem)
            {
                comboBoxItem.PreviewMouseLeftButtonDown += ComboBoxItemPreviewMouseLeftButtonDown;
                comboBoxItem.KeyDown += ComboBoxItemKeyDown;
            }

            return item;
        }
        
        /// <summary>
        /// Detaches the handlers when a container is cleared, so a discarded container does not
        /// keep calling back into the control.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            if (element is ComboBoxItem comboBoxItem)
            {
                comboBoxItem.PreviewMouseLeftButtonDown -= ComboBoxItemPreviewMouseLeftButtonDown;
                comboBoxItem.KeyDown -= ComboBoxItemKeyDown;
            }
        }
        
        /// <summary>
        /// No commit flag is set here: a Return that reaches an item is committed by
        /// OnPreviewKeyDown, which runs first in the preview phase.
        /// </summary>
        private void ComboBoxItemKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RaiseSelectionChanged(sender);
            }
        }

        /// <summary>
        /// The flag is set before the call, so the next OnSelectionChanged submits. That is
        /// either the synthetic one for the already selected item or the real one from the click.
        /// </summary>
        private void ComboBoxItemPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            updateSelection = true;
            RaiseSelectionChanged(sender);
        }
        
        /// <summary>
        /// Does nothing while disabled or read-only. Choosing the item that is already selected
        /// makes no selection change of its own, so a synthetic event is passed to
        /// OnSelectionChanged, listing the same item as removed and added. This happens only when
        /// UndefinedValueService.GetValueDefined is false for this control.
        /// </summary>
        private void RaiseSelectionChanged(object item)
        {
            if (!IsEnabled || IsReadOnly)
            {
                return;
            }
            if (item is ComboBoxItem cbItem && cbItem.IsSelected && !UndefinedValueService.GetValueDefined(this))
            {
                OnSelectionChanged(new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                    new List<object> { SelectedItem },
                    new List<object> { SelectedItem }));
            }
        }

        /// <summary>
        /// The default view is shared by every consumer of the same collection, so this sorting and
        /// filter also apply anywhere else that view is used.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (newValue != null)
            {
                // The selection is saved before sorting and filtering, and put back only if the
                // filtered view still contains it.
                var oldSelectedItem = SelectedItem;
                var collectionView = CollectionViewSource.GetDefaultView(newValue);
                collectionView.SortDescriptions.Add(new SortDescription("IsPredefined", ListSortDirection.Descending));
                collectionView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                collectionView.Filter += FilterItem;
                if (collectionView?.Contains(oldSelectedItem) == true)
                    SelectedItem = oldSelectedItem;
            }

            // Unhooks this control's filter from the previous collection's view so it stops
            // filtering that collection.
            if (oldValue != null)
            {
                var collectionView = CollectionViewSource.GetDefaultView(oldValue);
                if (collectionView?.Filter != null)
                    collectionView.Filter -= FilterItem;
            }

            base.OnItemsSourceChanged(oldValue, newValue);
        }

        /// <summary>
        /// HasText is read from the edit box because a selection change can rewrite the text. The
        /// missing-value flag is recalculated after the base has updated SelectedItem, and a
        /// pending click commit is applied once.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            HasText = !string.IsNullOrEmpty(editTextBox?.Text);
            base.OnSelectionChanged(e);
            CalculateShowMissingValue();
            if (updateSelection)
            {
                SubmitIfPossible();
                updateSelection = false;
            }
        }

        /// <summary>
        /// Tab commits and then lets the base move focus. Return commits and selects the text, and
        /// is not passed to the base. Escape closes the list, drops the selection and restores the
        /// last typed filter text. Down opens the list before the base handles navigation.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Tab:
                    SubmitIfPossible();
                    base.OnPreviewKeyDown(e);
                    break;
                case Key.Return:
                    SubmitIfPossible();
                    editTextBox?.SelectAll();
                    break;
                case Key.Escape:
                    IsDropDownOpen = false;
                    SelectedIndex = -1;
                    Text = currentFilter;
                    editTextBox?.SelectAll();
                    break;
                case Key.Down:
                    IsDropDownOpen = true;
                    base.OnPreviewKeyDown(e);
                    break;
                default:
                    base.OnPreviewKeyDown(e);
                    break;
            }

            // Text as it stands before the key's character arrives; OnKeyUp compares against it to
            // tell whether the key edited the text.
            oldFilter = Text;
        }

        /// <summary>
        /// Commits only when an item is selected; typed text that matches no item reverts to the
        /// recorded item and scope.
        /// </summary>
        private void SubmitIfPossible()
        {
            if (SelectedItem != null)
            {
                SubmitChanges();
            }
            else
            {
                CancelChanges();
            }
        }

        /// <summary>
        /// Text captured at each key down, used to detect edits in OnKeyUp.
        /// </summary>
        private string oldFilter = string.Empty;
        /// <summary>
        /// Text after the last handled key up; Escape restores it, and ClearFilter empties it.
        /// </summary>
        private string currentFilter = string.Empty;
        
        /// <summary>
        /// Keys that finish an edit clear the filter, and arrow keys only navigate. Any other key
        /// re-filters when it changed the text and then tries to select an exact match.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                case Key.Tab:
                case Key.Escape:
                    ClearFilter();
                    break;
                case Key.Down:
                case Key.Up:
                    break;
                default:
                    
                    if (Text != oldFilter)
                    {
                        var newText = Text;
                        // FilterItem reads Text, so the refresh applies the new text. The text is
                        // set again afterwards because the refresh can change the selection and
                        // with it the shown text.
                        RefreshFilter();
                        Text = newText;
                        // Items follows the filtered, sorted view. A selection whose display
                        // string no longer equals the typed text is dropped so that it cannot be
                        // committed.
                        if (SelectedIndex != -1 && Text != Items[SelectedIndex].ToString())
                        {
                            SelectedIndex = -1;
                            Text = newText;
                        }
                        IsDropDownOpen = true;
                        if (editTextBox != null)
                        {
                            // Int32.MaxValue moves the caret to the end, so typing continues after
                            // the text rather than over selected text.
                            editTextBox.SelectionStart = Int32.MaxValue;
                        }
                    }
                    // Exact, case-sensitive match on ToString. Typing "Ba" with "Bar" and "Baz"
                    // listed selects nothing, and "Bar" selects "Bar". If several items match, the
                    // last one wins.
                    for (var index = 0; index < Items.Count; index++)
                    {
                        if (Text == Items[index].ToString())
                        {
                            SelectedIndex = index;
                        }
                    }
                    base.OnKeyUp(e);
                    currentFilter = Text;
                    break;
            }
        }

        /// <summary>
        /// Leaving the control commits or reverts and then shows the full scope list again, before
        /// the base handles the focus change.
        /// </summary>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            SubmitIfPossible();
            ClearFilter();
            base.OnPreviewLostKeyboardFocus(e);
        }

        /// <summary>
        /// Re-runs FilterItem and the sort over the default view; with no ItemsSource there is
        /// nothing to refresh.
        /// </summary>
        private void RefreshFilter()
        {
            if (ItemsSource == null)
            {
                return;
            }
            CollectionViewSource.GetDefaultView(ItemsSource).Refresh();
        }

        private void ClearFilter()
        {
            currentFilter = string.Empty;
            RefreshFilter();
        }
        
        /// <summary>
        /// Null and non-IScopeData values are never shown. Empty text keeps every item of
        /// InternalScopeType. Otherwise the match is case-insensitive: for text "ab", a name
        /// "Label" passes because "label" contains "ab". A null Name passes as well, and so does
        /// null Text, which is compared as an empty string.
        /// </summary>
        private bool FilterItem(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is IScopeData asset)
            {
                if (Text?.Length == 0)
                {
                    return asset.Type == InternalScopeType;
                }
                return (asset.Name?.ToLower().Contains(Text?.ToLower() ?? string.Empty) ?? true) && asset.Type == InternalScopeType;
            }
            return false;
        }
    }
}
