using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;

namespace InteractiveProperties.Providers.SCH.Views.Controls
{
    /// <summary>
    /// Triggers the LoadItemsSourceCommand of the attached combobox lazily.
    /// </summary>
    /// <remarks>
    /// The following code is set to trigger LoadItemSource command when the
    /// dropdown is opened and when the user is typing inside the combobox.
    /// Add to the base Combobox the following code. 
    /// <b:ComboboxLazyLoadingBehavior LoadItemsSourceCommand="{Binding ComboxRequestSuggestions}" />
    /// </remarks>
    public class ComboboxLazyLoadingBehavior: Behavior<Melnotro.Controls.Wpf.ComboBox>
    {
        public static readonly DependencyProperty LoadItemsSourceCommandProperty =
            DependencyProperty.Register("LoadItemsSourceCommand", typeof(ICommand), typeof(ComboboxLazyLoadingBehavior), new PropertyMetadata(null));

        public ICommand LoadItemsSourceCommand
        {
            get { return (ICommand)GetValue(LoadItemsSourceCommandProperty); }
            set { SetValue(LoadItemsSourceCommandProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DropDownOpened += OnDropDownOpened;
            AssociatedObject.PreviewTextInput += OnTextInput;
        }

        protected override void OnDetaching()
        {
            // Handlers are removed so the behaviour does not keep a reference to the combobox
            // after detaching.
            AssociatedObject.PreviewTextInput -= OnTextInput;
            AssociatedObject.DropDownOpened -= OnDropDownOpened;
            base.OnDetaching();
        }

        private void OnDropDownOpened(object sender, System.EventArgs e)
        {
            // Does nothing when no command is bound or it cannot run. The command gets a null
            // parameter.
            if (LoadItemsSourceCommand == null
                || !LoadItemsSourceCommand.CanExecute(null)) return;
            LoadItemsSourceCommand.Execute(null);
        }

        /// <summary>
        /// PreviewTextInput fires before the text changes, so loading starts on each keystroke.
        /// </summary>
        private void OnTextInput(object sender, TextCompositionEventArgs e)
        {
            if (LoadItemsSourceCommand == null
                || !LoadItemsSourceCommand.CanExecute(null)) return;
            LoadItemsSourceCommand.Execute(null);
        }
    }
}
