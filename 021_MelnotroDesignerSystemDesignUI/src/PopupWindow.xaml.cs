/*
 * A modal popup window that closes itself in three ways: on a Close DialogMessage from the shared
 * messenger, on a mouse press outside its bounds, or on WM_NCACTIVATE while it is visible and
 * active. The Closing handler sets IsClosing, so the Win32 hook does not call Close again on a
 * window already closing. Mouse capture taken on activation lets presses outside the window still
 * reach it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Infrastructure.Messaging.Implementation;
using Melnotro.Designer.SystemDesign.UI.Messages;
using Window = System.Windows.Window;
using System;

namespace Melnotro.Designer.SystemDesign.UI
{
    /// <summary>
    /// Interaction logic for PopupWindow.xaml
    /// </summary>
    public partial class PopupWindow : Window
    {
        private const int WmNcActivate = 0x0086;

        private double posX;
        private double posY;

        public PopupWindow()
        {
            InitializeComponent();
            Messenger.Default.Register<DialogMessage>(this, message =>
            {
                switch (message.MessageType)
                {
                    case DialogMessageType.Close: Close(); break;
                }
            });
            Closing += (sender, args) => IsClosing = true;
        }

        /// <summary>
        /// This static hook finds the PopupWindow from the handle's root visual and returns zero
        /// without setting handled, so WPF still processes the message.
        /// </summary>
        static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            var popupWindow = HwndSource.FromHwnd(hwnd)?.RootVisual as PopupWindow;
            if (popupWindow != null && msg == WmNcActivate && popupWindow.Visibility == Visibility.Visible && popupWindow.IsActive && popupWindow.IsClosing == false)
            {
                popupWindow.Close();
            }

            return IntPtr.Zero;
        }

        public bool IsClosing { get; set; }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var position = e.GetPosition(this);
            posX = position.X;
            posY = position.Y;
        }

        private void OnActivated(object sender, System.EventArgs e)
        {
            Mouse.Capture(this, CaptureMode.SubTree);
        }
        
        /// <summary>
        /// Tests the last position recorded by OnMouseMove. Example: for a 200 by 100 popup, a
        /// press after moving to (-5, 40) or (210, 40) closes it.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if(posX < 0 || posX > Width || posY < 0 || posY > Height)
            {
                Close();
            }
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            var source = PresentationSource.FromVisual(this) as HwndSource;
            source?.AddHook(WndProc);
        }
    }
}
