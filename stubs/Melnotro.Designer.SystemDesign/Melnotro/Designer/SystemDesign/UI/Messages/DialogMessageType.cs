// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Messages.DialogMessageType.
namespace Melnotro.Designer.SystemDesign.UI.Messages
{
    public enum DialogMessageType
    {
        Close
    }
}
