/*
 * Wraps an integer state code and hands it back through IAssistantNotification's code getter.
 */
using SCHInterfaces;

namespace Melnotro.Har.Base.AssistantNotifications
{
	public class AssistantNotification : IAssistantNotification
	{
		private int code;

		public AssistantNotification(int code)
		{
			this.code = code;
		}

		public int GetState_Code()
		{
			return this.code;
		}
	}
}
