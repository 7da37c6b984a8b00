/*
 * Hosts the main editor with an IMainViewModel as its DataContext and routes the standard Undo and
 * Redo commands to the view model's command proxy by the names "Undo" and "Redo". The constructor
 * also registers help widget steps for the Advanced and Design views. On unload, teardown runs in
 * order: command bindings, help steps, view model data, and then the DataContext. The handlers
 * read the view model back through the DataContext cast.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.ConstraintsManager.UI.Models;
using Melnotro.ConstraintsManager.UI.ViewModels;

namespace Melnotro.ConstraintsManager.UI.Views
{
    /// <summary>
    /// Interaction logic for MainDocumentEditorView.xaml
    /// </summary>
    public partial class MainDocumentEditorView : UserControl
    {
        public MainDocumentEditorView(IMainViewModel mainViewModel)
        {
            // DataContext is set before InitializeComponent so that bindings created while the
            // XAML loads resolve against the view model at once.
            DataContext = mainViewModel;
            InitializeComponent();

            Unloaded += OnViewUnloaded;

            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, OnRedo, OnCanRedo));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, OnUndo, OnCanUndo));

            if (ViewModel?.HelpWidgetService != null)
            {
                ViewModel.HelpWidgetService.RegisterStep(ConstraintsViewType.Advanced, HelpWidget, new Point(565, 10));
                ViewModel.HelpWidgetService.RegisterStep(ConstraintsViewType.Design, HelpWidget, new Point(120, 110));
            }
        }

        private void OnViewUnloaded(object sender, RoutedEventArgs e)
        {
            // The handler is detached at once, and the bindings and help steps are added only in
            // the constructor, so a view loaded again after this keeps none of them.
            Unloaded -= OnViewUnloaded;
            CommandBindings.Clear();
            // Like the constructor, this tolerates a missing view model or help service.
            ViewModel?.HelpWidgetService?.ClearSteps();
            ViewModel?.UnloadData();
            DataContext = null;
        }

        private void OnCanUndo(object sender, CanExecuteRoutedEventArgs e)
        {
            // With no command proxy, the ?? operator yields false and Undo stays disabled.
            e.CanExecute = ViewModel.CommandProxy?.CanExecuteCommand("Undo", null) ?? false;
        }

        private void OnUndo(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel.CommandProxy?.ExecuteCommand("Undo", null);
            e.Handled = true;
        }

        private void OnRedo(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel.CommandProxy?.ExecuteCommand("Redo", null);
            e.Handled = true;
        }

        private void OnCanRedo(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ViewModel.CommandProxy?.CanExecuteCommand("Redo", null) ?? false;
        }


        private IMainViewModel ViewModel => DataContext as IMainViewModel;

        private void OnHelpLayoutClick(object sender, MouseButtonEventArgs e)
        {
            var mouseClickPosition = e.GetPosition((IInputElement)sender);
            var result = VisualTreeHelper.HitTest(this, mouseClickPosition);
            // The widget is hidden only when the topmost hit visual is WidgetLayout itself, so
            // clicks that land on elements inside it leave it open.
            if (result != null && result.VisualHit == WidgetLayout)
            {
                ViewModel?.HelpWidgetService?.HideHelpWidget();
            }
        }

    }
}
