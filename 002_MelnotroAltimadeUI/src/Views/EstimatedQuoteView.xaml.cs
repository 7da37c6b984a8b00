/*
 * Code-behind for the estimated quote window. It reports the window width to the view model on
 * first load and on every resize, redraws both charts when the breakdown items change, and accepts
 * only digits in the board count box.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Melnotro.Altimade.UI.ViewModels;

namespace Melnotro.Altimade.UI.Views
{
    /// <summary>
    /// Interaction logic for EstimatedQuoteView.xaml
    /// </summary>
    public partial class EstimatedQuoteView
    {
        public EstimatedQuoteView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DataContext != null)
            {
                var vm = DataContext as EstimatedQuoteViewModel;
                vm?.NotifySizeChanged(ActualWidth);
            }
        }
        
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooked at once so that focusing and subscribing happen only on the first load.
            Loaded -= OnLoaded;
            //Focuses the cursor inside the textbox
            Keyboard.Focus(BoardCountTxt);
            FocusManager.SetFocusedElement(this, BoardCountTxt);

            if (DataContext != null)
            {
                var vm = DataContext as EstimatedQuoteViewModel;
                vm?.NotifySizeChanged(ActualWidth);
                if (vm != null)
                {
                    // Subscribed only when the DataContext is already an EstimatedQuoteViewModel
                    // at load time.
                    vm.BreakdownItemsChanged += OnBreakdownItemsChanged; 
                }
            }
        }

        private void OnBreakdownItemsChanged(object sender, EventArgs e)
        {
            SmallChartControl?.RunReposition(); 
            ChartControl?.RunReposition(); 
        }
        
        private void OnPreviewBoardCountTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled drops the typed text, so "7" contains a digit and passes while "x"
            // does not and is blocked.
            e.Handled = !IsTextAllowed(e.Text, "[0-9]"); //regex that matches allowed text
        }

        private bool IsTextAllowed(string text, string allowedRegex)
        {
            try
            {
                var regEx = new Regex(allowedRegex);
                return regEx.IsMatch(text);
            }
            catch
            {
                // An invalid pattern rejects the input instead of throwing from the input handler.
                return false;
            }
        }
    }
}
