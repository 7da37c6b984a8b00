using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when the project changed since the views were loaded.
    /// </summary>
    public class ViewStateIsOutdatedMessage : MessageBase
    {
        public ViewStateIsOutdatedMessage(object sender) : base(sender)
        {
        }
    }
}
