namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Contains empty view model flag inside.
    /// </summary>
    public interface IEmptyViewModel
    {
        /// <summary>
        /// Read-only here; implementations decide when a view model counts as empty.
        /// </summary>
        bool IsEmpty { get; }
    }
}
