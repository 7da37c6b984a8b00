// Stand-in for the host's popup library class Melnotro.Dxp.Edms.PopupNotifications.PopupNotification: a popup's content; its close command asks the service to close it.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf.WindowPlacement;

namespace Melnotro.Dxp.Edms.PopupNotifications
{
    public class PopupNotification
    {
        public PopupNotification(Func<Rect> dockingElementRectangleFunc, PopupNotificationPlacement placement)
        {
            DockingElementRectangleFunc = dockingElementRectangleFunc;
            Placement = placement;
            CloseCommand = new PopupNotificationCommand(() => CloseRequested?.Invoke(this));
        }

        public Func<Rect> DockingElementRectangleFunc { get; }

        public PopupNotificationPlacement Placement { get; }

        public string Title { get; set; }

        public string Message { get; set; }

        public double Height { get; set; }

        public TimeSpan FadeTimeout { get; set; }

        public List<PopupNotificationCommand> Commands { get; set; }

        public ICommand CloseCommand { get; }

        public event Action<PopupNotification> CloseRequested;
    }
}
