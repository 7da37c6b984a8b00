// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Messages.SaveFileMessage: asks a view to save its grid to a file.
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.Designer.SystemDesign.UI.Messages
{
    public class SaveFileMessage : IMessage
    {
        public object Sender { get; set; }
    public string FilePath { get; set; }
    }
}
