namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Contracts for incomration counting object
    /// </summary>
    public interface ICounter
    {
        /// <summary>
        /// Increments counter
        /// </summary>
        void Inc();

        /// <summary>
        /// Decrements counter
        /// </summary>
        void Dec();

        /// <summary>
        /// Returns true if any object hasn't completed observation
        /// </summary>
        bool IsCounting { get; }
    }
}
