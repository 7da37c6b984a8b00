/*
 * Event data holding a show flag and the name of a property.
 */
using System;

namespace Melnotro.PCB.DocumentViews.ViewModels
{
    internal class EditorEventArgs : EventArgs
    {
        public bool IsShow { get; set; }
        public string PropertyName { get; set; }
    }
}
