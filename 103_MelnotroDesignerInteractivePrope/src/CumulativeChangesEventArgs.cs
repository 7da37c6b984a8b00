using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	/// <summary>
	/// Tells a view model's listeners that its accumulated changes were submitted, applied or cancelled.
	/// </summary>
	public class CumulativeChangesEventArgs : EventArgs
	{
		public CumulativeChangesEventArgs(CumulativeChangesEventType eventType)
		{
			EventType = eventType;
		}

		public CumulativeChangesEventType EventType { get; }
	}
}
