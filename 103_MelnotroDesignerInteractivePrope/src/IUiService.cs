namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Help methods for user interface.
    /// </summary>
    public interface IUiService
    {
        void Initialize();

        /// <summary>
        /// Shows in new window exception message with stack trace.
        /// </summary>
        /// <param name="message">Exception message with stack trace</param>
        void ShowExceptionMessage(string message);

        /// <summary>
        /// Takes the same ITypedNotification type that property providers receive in
        /// ProcessNotification.
        /// </summary>
        void PropagateDxpNotification(RT_ClientServerInterface.ITypedNotification notification);
    }
}
