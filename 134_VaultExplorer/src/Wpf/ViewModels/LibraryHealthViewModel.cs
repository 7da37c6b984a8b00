/*
 * Holds the content and external browser control of the library health view; setting
 * BrowserControl always raises BrowserReInitialized, even for the same or a null control.
 */
using System;
using RT_ClientServerInterface;
using VaultExplorer.Common.Wpf;

namespace VaultExplorer.Wpf.ViewModels
{
    public class LibraryHealthViewModel : ViewModelBase
    {
        private IExternalForm browserControl;

        public object ViewContent { get; set; }

        public IExternalForm BrowserControl
        {
            get => browserControl;
            set
            {
                browserControl = value;
                // The event fires after the field is stored, so handlers that read BrowserControl
                // get the new control.
                BrowserReInitialized?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler BrowserReInitialized;
    }
}
