using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A notice that stays on the panel while IsLingering is set, after its object has left the
    /// selection, until it raises Disappear.
    /// </summary>
    public interface ILingeringNotificationMessageViewModel : INotificationMessageViewModel
    {
        bool IsLingering { get; }

        event EventHandler Disappear;
    }
}
