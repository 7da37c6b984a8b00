/*
 * Event data for a connection change, carrying only whether the connection is now up.
 */
using System;

namespace Melnotro.DesignReuse.Contracts.Events
{
    public class ConnectionChangedEventArgs : EventArgs
    {
        public ConnectionChangedEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }

        public bool IsConnected { get; }
    }
}
