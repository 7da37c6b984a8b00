/*
 * Code-behind that turns clicks, hovers and arrow presses on image tiles into calls on the
 * ManageImageCapturesWindowViewModel held in DataContext. Each tile handler first reads the tile's
 * data context through GetSenderDescription and stops when that is WPF's disconnected-item
 * placeholder rather than an ImageDescriptionItem. The Closed handler reports closing back to the
 * view model, and the mouse wheel is redirected to horizontal scrolling.
 */
using Melnotro.Controls.Wpf;
using System;
using System.Windows;
using System.Windows.Input;
using PDNA.DataModel;
using Window = Melnotro.Controls.Wpf.Window;

namespace PDNAnalyzer.WPF
{
    /// <summary>
    /// Interaction logic for ManageImageCapturesWindow.xaml
    /// </summary>
    public partial class ManageImageCapturesWindow : Window
    {
        /// <summary>
        /// DataContext comes from the XAML, so the cast to the view model works only after
        /// InitializeComponent; SetView gives the view model this window so it can hide and close
        /// it later.
        /// </summary>
        public ManageImageCapturesWindow()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.InitializeComponent();
            this.Closed += Window_Closed;
            (this.DataContext as ManageImageCapturesWindowViewModel).SetView(this);
        }

        /// <summary>
        /// The checked cast skips the callback when DataContext is not that view model; OnClose
        /// runs the callback passed to the view model's Init.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            var vm = this.DataContext as ManageImageCapturesWindowViewModel;
            if (vm != null)
            {
                vm.OnClose();
            }
        }

        private void OnImageItemMouseHover(object sender, RoutedEventArgs e)
        {
            var desription = GetSenderDescription(sender);
            if (desription == null)
            {
                return;
            }
            (this.DataContext as ManageImageCapturesWindowViewModel).OnImageItemMouseHover(desription);
        }

        private void OnImageItemMouseLeave(object sender, RoutedEventArgs e)
        {
            var desription = GetSenderDescription(sender);
            if (desription == null)
            {
                return;
            }
            (this.DataContext as ManageImageCapturesWindowViewModel).OnImageItemMouseLeave(desription);
        }

        private void OnImageItemMouseDown(object sender, RoutedEventArgs e)
        {
            var desription = GetSenderDescription(sender);
            if (desription == null)
            {
                return;
            }
            (this.DataContext as ManageImageCapturesWindowViewModel).OnImageItemMouseDown(desription);
        }

        private void OnDeleteImageClick(object sender, RoutedEventArgs e)
        {
            var desription = GetSenderDescription(sender);
            if (desription == null)
            {
                return;
            }
            (this.DataContext as ManageImageCapturesWindowViewModel).OnDeleteImageClick(desription);
        }

        /// <summary>
        /// WPF gives an item container whose item was removed a shared placeholder data context, an
        /// MS.Internal.NamedObject whose text is "{DisconnectedObject}"; this detects it by type
        /// name or text so tile handlers can ignore it.
        /// </summary>
        public bool IsSentinelObject(object dataContext)
        {
            return dataContext.GetType().FullName == "MS.Internal.NamedObject" ||
                   dataContext.ToString() == "{DisconnectedObject}";
        }

        /// <summary>
        /// Returns null for the placeholder; any other data context is cast to
        /// ImageDescriptionItem.
        /// </summary>
        private ManageImageCapturesWindowViewModel.ImageDescriptionItem GetSenderDescription(object sender)
        {
            object obj = (sender as FrameworkElement).DataContext;
            if (IsSentinelObject(obj))
            {
                return null;
            }
            return (ManageImageCapturesWindowViewModel.ImageDescriptionItem)obj;
        }

        /// <summary>
        /// Turns wheel motion into horizontal scrolling: a notch up with Delta 120 lowers the
        /// offset by 120, moving left, and setting Handled stops the default vertical scroll.
        /// </summary>
        private void ScrollViewer_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (Melnotro.Controls.Wpf.ScrollViewer)sender;
            scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Moves the tile one place through the view model, which also updates the stored ordering.
        /// </summary>
        private void LeftArrowClick(object sender, MouseButtonEventArgs e)
        {
            var desription = GetSenderDescription(sender);
            if (desription == null)
            {
                return;
            }
            (this.DataContext as ManageImageCapturesWindowViewModel).MoveImageLeft(desription);
        }

        private void RightArrowClick(object sender, MouseButtonEventArgs e)
        {
            var desription = GetSenderDescription(sender);
            if (desription == null)
            {
                return;
            }
            (this.DataContext as ManageImageCapturesWindowViewModel).MoveImageRight(desription);
        }



    }

}
