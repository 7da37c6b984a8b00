using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when the views were reloaded from the project.
    /// </summary>
    public class ViewStateIsSynchronizedMessage : MessageBase
    {
        public ViewStateIsSynchronizedMessage(object sender) : base(sender)
        {
        }
    }
}
