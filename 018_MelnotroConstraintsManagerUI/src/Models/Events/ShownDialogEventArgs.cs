using System;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>A row opened (Shown) or closed a dialog.</summary>
    public class ShownDialogEventArgs : EventArgs
    {
        public ShownDialogEventArgs(bool shown)
        {
            Shown = shown;
        }

        public bool Shown { get; }
    }
}
