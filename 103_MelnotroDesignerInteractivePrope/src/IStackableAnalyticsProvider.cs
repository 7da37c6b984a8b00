namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary> 
    /// Provides ability to disable generating analytics events
    /// Acts like a stack.
    /// </summary>
    public interface IStackableAnalyticsProvider : IAnalyticsProvider
    {
        /// <summary>
        /// Calls nest like a stack, so each suppress needs a matching restore.
        /// </summary>
        void SuppressAnalyticsReport();

        void RestoreAnalyticsReport();
    }
}
