namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

/// <summary>
/// Names the routing parameters a property stands for in the interactive routing panel.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class LabelsAttribute : Attribute
{
    public string[] ParameterNames { get; set; }
}
