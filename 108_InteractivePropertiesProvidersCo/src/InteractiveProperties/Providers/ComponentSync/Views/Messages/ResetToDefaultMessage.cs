/*
 * Empty marker message implementing IMessageEvent that carries no data.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.ComponentSync.Views.Messages
{
    public class ResetToDefaultMessage : IMessageEvent
    {
	}
}
