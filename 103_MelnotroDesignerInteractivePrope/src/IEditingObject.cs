namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Includes editing information inside
    /// </summary>
    public interface IEditingObject
    {
        /// <summary>
        /// Gets a value indicating whether this instance is performs editing
        /// of properties.
        /// </summary>
        /// <value>True if this instance is editing instance, false otherwise.</value>
        bool IsEditing { get; }
    }
}
