using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// Marks a property view model that is shown only when a single object is selected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ForSingleSelectionOnlyAttribute : Attribute
    {
    }
}
