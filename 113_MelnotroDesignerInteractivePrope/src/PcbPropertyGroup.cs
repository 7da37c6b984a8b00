namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Heading groups of the PCB property views; the polygon pour view puts its basic rows in group 1.
    /// </summary>
    public enum PcbPropertyGroup
    {
        BasicProperties = 1
    }
}
