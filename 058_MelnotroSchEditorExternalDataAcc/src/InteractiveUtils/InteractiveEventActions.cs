using System;
using SCHInterfaces;

namespace Melnotro.Sch.Editor.InteractiveUtils
{
    /// <summary>
    /// The actions an interactive process runs when the event it was registered for comes, or
    /// when the process is cancelled.
    /// </summary>
    public class InteractiveEventActions : IInteractiveEventCallback
    {
        private readonly Action onEvent;
        private readonly Action onCancel;

        public InteractiveEventActions(Action onEvent, Action onCancel = null)
        {
            this.onEvent = onEvent;
            this.onCancel = onCancel;
        }

        public void OnEvent() => onEvent?.Invoke();

        public void OnCancel() => onCancel?.Invoke();
    }
}
