using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties
{
    /// <summary>
    /// Marks a property view model whose row is read-only whatever the selection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IsAlwaysReadOnlyAttribute : Attribute
    {
    }
}
