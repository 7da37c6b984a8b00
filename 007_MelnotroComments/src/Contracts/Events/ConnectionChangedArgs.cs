/*
 * Carries the new connection state, connected or not, to event handlers.
 */
namespace Melnotro.Comments.Contracts.Events
{
	public class ConnectionChangedArgs
	{
		public ConnectionChangedArgs(bool isConnected)
		{
			this.IsConnected = isConnected;
		}

		public bool IsConnected { get; }
	}
}
