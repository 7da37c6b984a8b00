/*
 * Marker attribute with no members; it carries meaning only through code that checks for it.
 */
using System;
namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    public class HasCustomReadOnlyBehaviorAttribute : Attribute
    {
    }
}
