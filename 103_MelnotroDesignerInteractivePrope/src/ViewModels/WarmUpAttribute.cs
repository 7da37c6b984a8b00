using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;

/// <summary>
/// Marks a view model whose view the panel builds ahead of first use.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class WarmUpAttribute : Attribute
{
}
