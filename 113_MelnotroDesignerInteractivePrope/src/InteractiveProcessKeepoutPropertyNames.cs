namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Names of the keepout rows of a routing process view model, which the keepout behaviour
    /// shows only while keepouts are being placed.
    /// </summary>
    public static class InteractiveProcessKeepoutPropertyNames
    {
        public const string PlacingKeepOuts = nameof(PcbLineRoutingInteractiveProcessViewModel.PlacingKeepOuts);
        public const string IsKeepoutForTrack = nameof(PcbLineRoutingInteractiveProcessViewModel.IsKeepoutForTrack);
        public const string IsKeepoutForVia = nameof(PcbLineRoutingInteractiveProcessViewModel.IsKeepoutForVia);
        public const string IsKeepoutForThPad = nameof(PcbLineRoutingInteractiveProcessViewModel.IsKeepoutForThPad);
        public const string IsKeepoutForSmdPad = nameof(PcbLineRoutingInteractiveProcessViewModel.IsKeepoutForSmdPad);
        public const string IsKeepoutForCopper = nameof(PcbLineRoutingInteractiveProcessViewModel.IsKeepoutForCopper);
    }
}
