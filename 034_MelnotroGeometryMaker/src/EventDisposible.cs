using System;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Runs an action once, when disposed.
    /// </summary>
    public class EventDisposible : IDisposable
    {
        private Action action;

        public EventDisposible(Action action)
        {
            this.action = action;
        }

        public void Dispose()
        {
            action?.Invoke();
            action = null;
        }
    }
}
