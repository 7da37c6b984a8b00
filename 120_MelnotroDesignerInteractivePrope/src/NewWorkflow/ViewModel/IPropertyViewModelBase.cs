using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// One property row of the new workflow's panel.
    /// </summary>
    public interface IPropertyViewModelBase
    {
        Guid PropertyId { get; }

        string PropAutomationId { get; }

        void Update();

        void ReleaseDataObjects();

        /// <summary>Marks the row as about to release its selection.</summary>
        void ScheduleReleaseDataObjects();

        /// <summary>Tells the rows that depend on this one to read their values again.</summary>
        void InvokeNotifyDependentProperties();

        /// <summary>
        /// Raised with the ids of the rows that must read their values again after this row wrote one.
        /// </summary>
        event Action<Guid[]> DependentPropertiesChanged;
    }
}
