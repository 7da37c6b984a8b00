namespace Melnotro.SystemBOM
{
    /// <summary>Represents the view mode in the software.</summary>
    public enum ViewMode
    {
        /// <summary>Base view mode.</summary>
        Base = 0,

        /// <summary>Flat view mode.</summary>
        Flat = 1,

        /// <summary>Consolidated view mode.</summary>
        Consolidated = 2,
    }
}
