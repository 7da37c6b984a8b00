using System;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Annotations
{
    /// <summary>
    /// Marks a type that is used only through reflection or XAML, so it is not reported as unused.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
