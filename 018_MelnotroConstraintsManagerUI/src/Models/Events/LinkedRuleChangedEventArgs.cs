using System;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>The constraint set linked to a row changed.</summary>
    public class LinkedRuleChangedEventArgs : EventArgs
    {
        public LinkedRuleChangedEventArgs(object model)
        {
            Model = model;
        }

        public object Model { get; }
    }
}
