/*
 * Main window content bound to an IMainViewModel. It loads data only after the window first
 * renders, and on unload it clears its command bindings, lets the view model unload, and then
 * detaches it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.Altimade.UI.Infrastructure.ViewModels;

namespace Melnotro.Altimade.UI.Views;

/// <summary>
/// Interaction logic for MainView.xaml
/// </summary>
public partial class MainView
{
    public MainView(IMainViewModel viewModel)
    {
        // Set before InitializeComponent so the XAML bindings resolve against the view model from
        // the start.
        DataContext = viewModel;
        InitializeComponent();
        Focusable = true;
        Loaded += OnViewLoaded;
        Unloaded += OnViewUnloaded;
    }

    private IMainViewModel ViewModel => DataContext as IMainViewModel;

    private void OnViewLoaded(object sender, RoutedEventArgs e)
    {
        Keyboard.Focus(this);
        Loaded -= OnViewLoaded;

        var presentationSource = PresentationSource.FromVisual((Visual)sender);
        if (presentationSource != null)
        {
            // Loading waits for ContentRendered so the content is shown and can take focus before
            // LoadData runs.
            presentationSource.ContentRendered += OnContentRendered;
        }
    }

    private void OnContentRendered(object sender, EventArgs e)
    {
        ContentPresenter?.Focus();
        Keyboard.Focus(ContentPresenter);
        ViewModel.LoadData();
    }

    private void OnViewUnloaded(object sender, RoutedEventArgs e)
    {
        Unloaded -= OnViewUnloaded;
        CommandBindings.Clear();
        // Must run before DataContext is cleared, because ViewModel reads DataContext and would be
        // null afterwards.
        ViewModel.UnloadData();
        DataContext = null;
    }
}
