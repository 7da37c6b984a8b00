using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.VariantManager.IppIntegration.Messages
{
    /// <summary>
    /// Sent by an adapter whose values changed, so the properties panel reads them again.
    /// </summary>
    public class UpdatePropertiesViewMessage : MessageBase
    {
        public UpdatePropertiesViewMessage(object sender) : base(sender)
        {
        }
    }
}
