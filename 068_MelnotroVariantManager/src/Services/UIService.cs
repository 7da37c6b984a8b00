/*
 * Shows WPF windows made by a caller-supplied factory as modal or modeless windows owned by the
 * host main window; Initialize must run first because both methods read the client.
 */
using System;
using Melnotro.VariantManager.Contracts.Services;
using RT_ClientServerInterface;
using System.Windows;
using System.Windows.Interop;

namespace Melnotro.VariantManager.Services
{
    internal class UIService : IUIService
    {
        private IClient client;
        public void Initialize(IClient initClient)
        {
            client = initClient;
        }

        public bool? ShowDialog(Func<Window> factory)
        {
            var view = factory();
            // Setting Owner on the interop helper ties the window to the native main window
            // handle, which keeps it above the host.
            var wih = new WindowInteropHelper(view) { Owner = client.GetMainWindowHandle() };
            return view.ShowDialog();
        }

        public void Show(Func<Window> factory)
        {
            var view = factory();
            var wih = new WindowInteropHelper(view) { Owner = client.GetMainWindowHandle() };
            view.Show();
        }
    }
}
