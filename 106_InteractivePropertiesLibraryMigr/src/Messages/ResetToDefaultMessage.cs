/*
 * Message event with no data; its type alone is the signal.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.View.Messages
{
	public class ResetToDefaultMessage : IMessageEvent
	{
		public ResetToDefaultMessage()
		{

		}
	}
}
