/*
 * Event data that carries the row that became current, typed as object so that any kind of row can
 * be passed.
 */
using System;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>Another row became the current one.</summary>
    public class CurrentModelChangedEventArgs : EventArgs
    {
        public CurrentModelChangedEventArgs(object model)
        {
            Model = model;
        }

        public object Model { get; }
    }
}
