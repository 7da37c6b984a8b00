// Stand-in for the host's interop interface RT_ClientServerInterface.IDXPMessagesManager: the Messages panel.
namespace RT_ClientServerInterface
{
    public interface IDXPMessagesManager
    {
        void BeginUpdate();
        void EndUpdate();
        void ClearMessagesForDocument(string documentPath);
        void ClearMessagesOfClass(string messageClass);
        void AddMessage(string messageClass, string messageText, string messageSource, string messageDocument,
            string callBackProcess, string callBackParameters, int imageIndex, bool replaceLastMessageIfSameClass,
            string helpFileName, string helpTopic);
        void AddMessage2(string messageClass, string messageText, string messageSource, string messageDocument,
            string callBackProcess, string callBackParameters, int imageIndex, bool replaceLastMessageIfSameClass,
            string helpFileName, string helpTopic, IDXPMessageItemDetails details);
        IDXPMessageItemDetails CreateMesssageItemDetails();
    }
}
