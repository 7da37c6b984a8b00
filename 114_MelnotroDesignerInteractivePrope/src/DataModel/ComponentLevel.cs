namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Enumeration on the component levels
    /// </summary>
    public enum ComponentLevel
    {
        /// <summary>
        /// Values are zero-based, so level 1 is stored as 0; changing them shifts any stored or
        /// compared numbers.
        /// </summary>
        ComponentLevel1 = 0,
        ComponentLevel2 = 1,
        ComponentLevel3 = 2,
        ComponentLevel4 = 3
    }
}
