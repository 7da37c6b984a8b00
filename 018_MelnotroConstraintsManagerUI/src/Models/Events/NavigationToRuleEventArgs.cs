using System;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>Moves the grid to the rule column named FieldName in the selected row.</summary>
    public class NavigationToRuleEventArgs : EventArgs
    {
        public NavigationToRuleEventArgs(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; }
    }
}
