/*
 * Code-behind for a scope-picking control that passes user picks to add and remove commands
 * supplied by the host. A pick arrives in one of two ways. The internal add command first clears
 * and resets the filter box and then forwards the item. A press on a check box flips the box
 * itself and forwards its data context to add or remove. Forwarding runs only when the host
 * command is set and its CanExecute accepts the item. Otherwise the pick is dropped, although a
 * check box has already changed state.
 */
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.Controls.Wpf;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Scopes
{
    public partial class MultiScopeControl
    {
        /// <summary>
        /// Registered read-only, so only this class can assign the internal command, through the
        /// private setter. Bindings can still read it through the public property below.
        /// </summary>
        public static readonly DependencyPropertyKey InternalAddItemCommandPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(InternalAddItemCommand),
            typeof (ICommand), typeof (MultiScopeControl), new PropertyMetadata((PropertyChangedCallback) null));

        /// <summary>
        /// Public handle of the read-only property; the getter reads through it, while writes must
        /// go through the key.
        /// </summary>
        public static readonly DependencyProperty InternalAddItemCommandProperty = InternalAddItemCommandPropertyKey.DependencyProperty;
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(string), typeof(MultiScopeControl), new PropertyMetadata(null));
        /// <summary>
        /// Items offered for picking; null by default, and accepts any enumerable.
        /// </summary>
        public static readonly DependencyProperty ScopeCollectionProperty = DependencyProperty.Register(nameof(ScopeCollection), typeof(IEnumerable), typeof(MultiScopeControl), new PropertyMetadata(null));
        public static readonly DependencyProperty AddNewItemCommandProperty = DependencyProperty.Register(nameof(AddNewItemCommand), typeof(ICommand), typeof(MultiScopeControl), new PropertyMetadata(null));
        public static readonly DependencyProperty RemoveItemCommandProperty = DependencyProperty.Register(nameof(RemoveItemCommand), typeof(ICommand), typeof(MultiScopeControl), new PropertyMetadata(null));
        /// <summary>
        /// Also typed IEnumerable and null by default; this class never reads or writes it.
        /// </summary>
        public static readonly DependencyProperty SelectedScopePartProperty = DependencyProperty.Register(nameof(SelectedScopePart), typeof(IEnumerable), typeof(MultiScopeControl), new PropertyMetadata(null));
        public static readonly DependencyProperty IsMultiSelectAvailableProperty = DependencyProperty.Register(nameof(IsMultiSelectAvailable), typeof(bool), typeof(MultiScopeControl), new PropertyMetadata(false));


        public MultiScopeControl()
        {
            InitializeComponent();
            // Created after InitializeComponent and exposed to bindings as InternalAddItemCommand.
            // Each Execute call lands in OnAddItemExecute with the command parameter as the item.
            InternalAddItemCommand = new Melnotro.Controls.Wpf.RelayCommand<object>(OnAddItemExecute);
        }

        private void OnAddItemExecute(object item)
        {
                // Filter text is cleared and reset before the add is forwarded. If the filter box
                // part is null, both steps are skipped and the add still runs.
                PART_FilterBox?.ClearCommand.Execute(null);
                PART_FilterBox?.ResetChanges();
                ExecuteAddItemCommand(item);
        }
        
        private void ExecuteAddItemCommand(object item)
        {
            // A missing command or a CanExecute of false turns the add into a silent no-op.
            if (AddNewItemCommand != null && AddNewItemCommand.CanExecute(item))
            {
                AddNewItemCommand.Execute(item);
            }
        }

        private void ExecuteRemoveItemCommand(object item)
        {
            // Same guard as the add path: no command, or CanExecute false, means nothing happens.
            if (RemoveItemCommand != null && RemoveItemCommand.CanExecute(item))
            {
                RemoveItemCommand.Execute(item);
            }
        }

        public ICommand InternalAddItemCommand
        {
            get { return (ICommand)GetValue(InternalAddItemCommandProperty); }
            private set { SetValue(InternalAddItemCommandPropertyKey, value); }
        }

        public ICommand RemoveItemCommand
        {
            get { return (ICommand)GetValue(RemoveItemCommandProperty); }
            set { SetValue(RemoveItemCommandProperty, value); }
        }

        public ICommand AddNewItemCommand
        {
            get { return (ICommand)GetValue(AddNewItemCommandProperty); }
            set { SetValue(AddNewItemCommandProperty, value); }
        }

        public IEnumerable ScopeCollection
        {
            get { return (IEnumerable)GetValue(ScopeCollectionProperty); }
            set { SetValue(ScopeCollectionProperty, value); }
        }

        public bool IsMultiSelectAvailable
        {
            get { return (bool)GetValue(IsMultiSelectAvailableProperty); }
            set { SetValue(IsMultiSelectAvailableProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public IEnumerable SelectedScopePart
        {
            get { return (IEnumerable)GetValue(SelectedScopePartProperty); }
            set { SetValue(SelectedScopePartProperty, value); }
        }

        /// <summary>
        /// Handles the press in the tunnelling phase, before the check box sees it, and toggles the
        /// box by hand.
        /// </summary>
        private void OnCheckBoxPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is Melnotro.Controls.Wpf.CheckBox checkBox)
            {
                // IsChecked is bool?, so a null (indeterminate) box takes the else branch and
                // becomes checked with an add.
                if (checkBox.IsChecked == true)
                {
                    checkBox.IsChecked = false;
                    ExecuteRemoveItemCommand(checkBox.DataContext);
                }
                else
                {
                    checkBox.IsChecked = true;
                    ExecuteAddItemCommand(checkBox.DataContext);
                }

                // Marking the press handled keeps the check box from also acting on it. Senders of
                // other types are left unhandled.
                e.Handled = true;
            }
        }
    }
}
