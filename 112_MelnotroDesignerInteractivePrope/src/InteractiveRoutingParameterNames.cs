namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

/// <summary>
/// Names of the interactive routing parameters that the routing process properties stand for.
/// A name that starts with <see cref="BUTTON"/> stands for a button with the caption that follows.
/// </summary>
public static class InteractiveRoutingParameterNames
{
    public const string BUTTON = "Button:";

    public const string MIN_CLEARANCE = "MinClearance";
}
