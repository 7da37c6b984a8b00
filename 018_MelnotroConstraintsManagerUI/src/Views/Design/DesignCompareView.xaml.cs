/*
 * Sends mouse-wheel scrolling to the outer RootScrollViewer. An unhandled preview wheel event is
 * marked handled, and a new bubbling MouseWheel event with the same device, timestamp and delta is
 * raised on the scroll viewer instead.
 */
namespace Melnotro.ConstraintsManager.UI.Views.Design
{
    using System.Windows;
    using System.Windows.Input;

    public partial class DesignCompareView
    {
        public DesignCompareView()
        {
            InitializeComponent();
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            e.Handled = true;
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                               {
                                   RoutedEvent = UIElement.MouseWheelEvent,
                                   Source = sender,
                               };
            this.RootScrollViewer.RaiseEvent(eventArg);
        }
    }
}
