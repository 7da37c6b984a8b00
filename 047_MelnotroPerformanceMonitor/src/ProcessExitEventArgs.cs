/*
 * Event data that carries the watched Process whose exit ended monitoring.
 */
using System;
using System.Diagnostics;

namespace Melnotro.Performance.Monitor
{
    internal class ProcessExitEventArgs : EventArgs
    {
        public ProcessExitEventArgs(Process process)
        {
            Process = process;
        }

        public Process Process { get; }
    }
}
