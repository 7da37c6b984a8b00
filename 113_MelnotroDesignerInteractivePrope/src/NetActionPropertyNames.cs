namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Names of the net action properties that PcbNetActionBehavior watches.
    /// </summary>
    public static class NetActionPropertyNames
    {
        public const string IsExtraActionAvailable = nameof(IPcbNetHolder.IsExtraActionAvailable);
    }
}
