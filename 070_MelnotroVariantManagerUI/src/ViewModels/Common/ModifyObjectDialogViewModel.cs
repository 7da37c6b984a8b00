/*
 * Backs a dialog that edits one text value under a title. Validators are registered as rules on
 * Value, and the rules run each time the Value setter changes the value. ApplyChangesCommand can
 * execute only while HasErrors is false. Executing it raises ApplyChanges so that the owner can
 * read Value.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Common
{
    public class ModifyObjectDialogViewModel : ViewModelBase
    {
        private readonly string title;
        private string value;
        private ICommand applyChangesCommand;
        private string dialogType;

        /// <summary>
        /// The initial value is stored in the field directly, bypassing Set and the rules, so
        /// validation first runs on the first change to Value.
        /// </summary>
        public ModifyObjectDialogViewModel(string title, string initialValue)
        {
            this.title = title;
            value = initialValue;
        }

        public event EventHandler ApplyChanges;

        public void RegisterValidator(string propertyName, string errorMessage, Func<NotifyPropertyChangedBase, string, bool> validator)
        {
            Rules.Add(propertyName, errorMessage, validator);
        }

        /// <summary>
        /// The command is created on first read and reused after that. CanApplyChanges gates it.
        /// </summary>
        public ICommand ApplyChangesCommand => applyChangesCommand ?? (applyChangesCommand = new SimpleCommand(OnApplyChanges, CanApplyChanges));

        public override string Title => title;

        public string DialogType
        {
            get => dialogType;
            set => Set(ref dialogType, value);
        }

        public string Value
        {
            get => value;
            set
            {
                // Set returns false when the new value equals the old one, so assigning the same
                // value again does not re-run the rules.
                if (Set(ref this.value, value))
                {
                    ApplyRules(nameof(Value));
                }
            }
        }

        protected virtual void OnApplyChanges()
        {
            ApplyChanges?.Invoke(this, System.EventArgs.Empty);
        }

        private bool CanApplyChanges()
        {
            return !HasErrors;
        }
    }
}
