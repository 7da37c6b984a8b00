using System;
using Melnotro.Controls.Wpf;

namespace ComponentSync.Server.ViewModels
{
    /// <summary>
    /// The scheduler window's model; it asks the window to close when the schedule is accepted.
    /// </summary>
    public class SchedulerViewModel : NotifyPropertyChangedBase
    {
        public event EventHandler RequestClose;

        public void Initialize()
        {
        }

        protected void OnRequestClose() => RequestClose?.Invoke(this, EventArgs.Empty);
    }
}
