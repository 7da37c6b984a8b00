/*
 * Wraps one health-check record and a position within it as a single issue. Fix, undo handling and
 * navigation are delegated to the record and its trait. The description text is produced lazily by
 * a callback keyed on the position and raises property-change notifications when refreshed.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects
{
    public class HealthCheckIssueDataObject : NotifyPropertyChangedBase, IHealthCheckIssueDataObject
    {
        private readonly Func<int, string> descriptionGetter;
        private readonly IPCB_HealthCheckRecord record;
        private readonly IPCB_HealthCheckTypeTrait trait;
        private readonly int pos;
        private string description;

        /// <summary>
        /// record must be non-null because its check id is read here. A null descriptionGetter is
        /// allowed and leaves Description null.
        /// </summary>
        public HealthCheckIssueDataObject(
            IPCB_HealthCheckRecord record,
            int pos,
            IPCB_HealthCheckTypeTrait trait,
            Func<int, string> descriptionGetter)
        {
            this.descriptionGetter = descriptionGetter;
            this.record = record;
            this.trait = trait;
            this.pos = pos;
            Description = descriptionGetter?.Invoke(pos);
            Id = this.record.GetCheckId();
        }

        public THealthCheckId Id { get; }

        public virtual string Description
        {
            get => description;
            // Set raises property-changed only through this private path, that is, from the
            // constructor or UpdateIssuesDescription.
            private set => Set(ref description, value);
        }

        public bool Fix()
        {
            // Records that do not implement IPCB_HealthCheckRecordFixer cannot be fixed, so this
            // returns false for them.
            return (record as IPCB_HealthCheckRecordFixer)?.Fix() ?? false;
        }

        public void NavigateTo()
        {
            trait.NavigateTo(record, pos);
        }

        public bool IsUndoRedoHandledByImpl()
        {
            return (record as IPCB_HealthCheckRecordFixer)?.IsUndoRedoHandledByImpl() ?? false;
        }

        public virtual void UpdateIssuesDescription()
        {
            // Re-invokes the same callback with the stored position, so the text changes only if
            // the callback's source data changed.
            Description = descriptionGetter?.Invoke(pos);
        }
    }
}
