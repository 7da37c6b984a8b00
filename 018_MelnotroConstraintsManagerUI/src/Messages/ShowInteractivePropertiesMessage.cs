using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.ConstraintsManager.UI.Messages
{
    /// <summary>
    /// A grid column's menu asked for the column chooser, which the Interactive Properties panel shows.
    /// </summary>
    public class ShowInteractivePropertiesMessage : MessageBase
    {
        public ShowInteractivePropertiesMessage(object sender)
            : base(sender)
        {
        }
    }
}
