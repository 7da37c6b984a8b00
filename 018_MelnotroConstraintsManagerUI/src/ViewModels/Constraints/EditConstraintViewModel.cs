using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.UI.Models.Constraint;
using Melnotro.Controls.Wpf;
using Melnotro.Infrastructure.Commands.Messages;

namespace Melnotro.ConstraintsManager.UI.ViewModels.Constraints
{
    /// <summary>
    /// The add or edit dialog of a constraint profile or group: its name, which must be given and differ from the
    /// names of the others. Once the dialog is accepted, Apply writes an edit to the constraint's scope group.
    /// </summary>
    public class EditConstraintViewModel : NotifyPropertyChangedBase
    {
        private readonly IConstraintData constraint;
        private readonly IReadOnlyList<IConstraintData> others;
        private readonly IEditingService editingService;
        private string name;

        /// <summary>constraint is null when a new one is added; others are the constraints whose names are taken.</summary>
        public EditConstraintViewModel(IConstraintData constraint, ConstraintSetType type, IEnumerable<IConstraintData> others,
            IEditingService editingService)
        {
            this.constraint = constraint;
            this.others = others.Where(other => other != constraint).ToList();
            this.editingService = editingService;
            Type = type;
            name = constraint?.ScopeGroup?.Name;
        }

        public bool IsEditMode => constraint != null;

        public ConstraintSetType Type { get; }

        public string Name
        {
            get => name;
            set
            {
                if (Set(ref name, value))
                    OnPropertyChanged(nameof(Error));
            }
        }

        /// <summary>Why the name can't be taken, or null when it can; another's name counts whatever its case.</summary>
        public string Error =>
            string.IsNullOrWhiteSpace(Name) ? "Name can not be empty"
            : others.Any(other => string.Equals(other.ScopeGroup?.Name, Name.Trim(), StringComparison.InvariantCultureIgnoreCase)) ? "Name must be unique"
            : null;

        /// <summary>Renames the edited constraint as one undoable step; false when the name can't be taken.</summary>
        public bool Apply()
        {
            if (Error != null)
                return false;

            var newName = Name.Trim();
            if (IsEditMode && newName != constraint.ScopeGroup.Name)
                editingService.DoInTransaction(() => editingService.SetProperty(constraint.ScopeGroup, newName, group => group.Name));
            return true;
        }

        /// <summary>While the dialog is open, a rename of another constraint checks the name again.</summary>
        public void SubscribeNotifications()
        {
            foreach (var other in others.Where(other => other.ScopeGroup != null))
                editingService.DocumentContext.AddListener<IObjectPropertiesChangeMessage>(this, other.ScopeGroup, OtherChanged);
        }

        public void UnSubscribeNotifications()
        {
            foreach (var other in others.Where(other => other.ScopeGroup != null))
                editingService.DocumentContext.RemoveListener<IObjectPropertiesChangeMessage>(this, other.ScopeGroup, OtherChanged);
        }

        private void OtherChanged(IObjectPropertiesChangeMessage message)
        {
            if (message.IsPropertyChanged(nameof(IScopeGroupData.Name)))
                OnPropertyChanged(nameof(Error));
        }
    }
}
