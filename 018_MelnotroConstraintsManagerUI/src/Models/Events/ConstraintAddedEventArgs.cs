using System;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>A rule was added and made current; ShowEditor opens its name for editing.</summary>
    public class ConstraintAddedEventArgs : EventArgs
    {
        public ConstraintAddedEventArgs(bool showEditor)
        {
            ShowEditor = showEditor;
        }

        public bool ShowEditor { get; }
    }
}
