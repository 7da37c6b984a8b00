namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Specifies value of PropertyAttribute for projecting based value of property to the UI element
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// Integer is first, so it is the enum's default value.
        /// </summary>
        Integer,
        Button,
        Float,
        String,
        Enum,
        Bool,
        Command,
        External
    }
}
