using System;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>A property of a row's rule data changed, such as its name or priority.</summary>
    public class RulesDataPropertiesChangedEventArgs : EventArgs
    {
    }
}
