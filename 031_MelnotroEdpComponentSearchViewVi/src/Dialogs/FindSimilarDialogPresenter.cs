/*
 * Shows the find-similar settings in a modal window built on the spot. The view model is both the
 * data context and the content, so its WPF template supplies the whole layout.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Edp.ComponentSearch.View.ViewModels.FindSimilarComponents;

namespace Melnotro.Edp.ComponentSearch.View.Dialogs
{
    public static class FindSimilarDialogPresenter
    {
        /// <summary>
        /// Shows the settings modally; true when the user accepted them.
        /// </summary>
        public static bool Show(FindSimilarComponentsViewModel viewModel)
        {
            var window = new Window
            {
                Title = "Find Similar Components",
                DataContext = viewModel,
                Content = new ContentControl { Content = viewModel },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // ShowDialog returns a nullable bool; closing without accepting gives false or null,
            // and both are reported as false.
            return window.ShowDialog() == true;
        }
    }
}
