/*
 * Edits a list of custom scope expressions and records what the user did, so the caller can apply
 * it afterwards. Added items go into scopesToAdd and deleted ones into scopesToRemove; edited
 * existing ones are found by their IsDirty flag. The three Get methods hand these sets back.
 * CanCommitChanged becomes true once any set is non-empty and there are no validation errors. It
 * is re-announced on every property change of the view model or of a subscribed item. Query helper
 * and builder dialogs come from the dialogs provider and write into the selected item's
 * expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.Infrastructure.ViewModels;
using Melnotro.ConstraintsManager.UI.Models.Advanced;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.ConstraintsManager.UI.ViewModels.Advanced
{
    public sealed class EditCustomScopeViewModel : BaseItemsViewModel<AdvancedScopeExpressionModel>
    {
        private readonly IEditingService editingService;
        private readonly IDialogsProvider provider;
        private bool isSelectionMode;
        private bool isSearchVisible;
        private string searchString;
        private ICommand addExpressionCommand;
        private ICommand removeExpressionCommand;
        private ICommand openQueryHelperCommand;
        private ICommand openQueryBuilderCommand;
        private ICommand showSearchStringCommand;
        /// <summary>
        /// Both lists are returned directly by the Get methods, so callers see any later changes to
        /// them.
        /// </summary>
        private readonly List<AdvancedScopeExpressionModel> scopesToAdd = new List<AdvancedScopeExpressionModel>();
        private readonly List<AdvancedScopeExpressionModel> scopesToRemove = new List<AdvancedScopeExpressionModel>();

        public EditCustomScopeViewModel(IEnumerable<AdvancedScopeExpressionModel> models, IDialogsProvider provider, IEditingService editingService, IMessenger messenger, bool isSelectionMode = false) : base(messenger)
        {
            this.editingService = editingService;
            this.IsSelectionMode = isSelectionMode;
            this.Items.AddRange(models);
            this.provider = provider;

            // Subscribes only the items passed in; items added later through either AddExpression
            // are not subscribed.
            this.SubscribeOnEvents();
        }

        public bool IsSelectionMode
        {
            get => this.isSelectionMode;
            set => this.Set(ref this.isSelectionMode, value);
        }

        public bool CanSelectItem => this.CurrentItem != null;

        public event EventHandler<EventArgs> SearchStringChanged;

        public bool IsSearchVisible
        {
            get => this.isSearchVisible;
            set => this.Set(ref this.isSearchVisible, value);
        }

        public string SearchString
        {
            get => this.searchString;
            set => this.SetAndRun(ref this.searchString, value, this.OnSearchStringChanged);
        }

        private void OnSearchStringChanged()
        {
            this.SearchStringChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SubscribeOnEvents()
        {
            foreach (var scopeExpression in this.Items)
            {
                scopeExpression.PropertyChanged += this.OnModelPropertyChanged;
            }
        }

        /// <summary>
        /// Detaches from the items currently in the list. The owner must call it when done, or the
        /// items keep references to this view model.
        /// </summary>
        public void UnsubscribeOnEvents()
        {
            foreach (var scopeExpression in this.Items)
            {
                scopeExpression.PropertyChanged -= this.OnModelPropertyChanged;
            }
        }

        /// <summary>
        /// Any item property change can alter IsDirty or the selected item's state, so both derived
        /// properties are announced again.
        /// </summary>
        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(nameof(this.CanCommitChanged));
            base.OnPropertyChanged(nameof(this.CanSelectItem));
        }

        /// <summary>
        /// Every property change also re-announces CanCommitChanged and CanSelectItem. Base is
        /// called directly so that this override does not recurse.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            base.OnPropertyChanged(nameof(this.CanCommitChanged));
            base.OnPropertyChanged(nameof(this.CanSelectItem));
        }

        /// <summary>
        /// Unlike the command's private AddExpression, this overload also selects the new item.
        /// </summary>
        public void AddExpression(AdvancedScopeExpressionModel newItem)
        {
            this.Items.Add(newItem);
            this.scopesToAdd.Add(newItem);
            this.CurrentItem = newItem;
            this.OnPropertyChanged(nameof(this.CanCommitChanged));
        }

        public ICommand AddExpressionCommand => this.addExpressionCommand ??
                                                (this.addExpressionCommand = new SimpleCommand(
                                                    this.AddExpression, this.CanAddExpression));

        private void AddExpression()
        {
            // Each new item gets a name unique in the list and is flagged as a named expression.
            var newScopeExpression = new AdvancedScopeExpressionModel(new ExpressionScopeData(this.GetUniqueConstraintName(), "All", true, false, false){ IsNamedExpression = true }, this.editingService);
            this.Items.Add(newScopeExpression);
            this.scopesToAdd.Add(newScopeExpression);
            this.OnPropertyChanged(nameof(this.CanCommitChanged));
        }

        /// <summary>
        /// The comparison ignores case. For example, with "custom scope_1" already present, the
        /// result is "Custom Scope_2".
        /// </summary>
        private string GetUniqueConstraintName()
        {
            var index = 1;
            var newName = $"{"Custom Scope"}_{index}";

            while (this.Items.Any(x => string.Equals(x.Name, newName, StringComparison.InvariantCultureIgnoreCase)))
            {
                index++;
                newName = $"{"Custom Scope"}_{index}";
            }

            return newName;
        }

        private bool CanAddExpression() => true;

        public ICommand RemoveExpressionCommand => this.removeExpressionCommand ??
                                                   (this.removeExpressionCommand = new SimpleCommand(
                                                       this.RemoveExpression, this.CanRemoveExpression));

        /// <summary>
        /// An item added in this session and then removed leaves scopesToAdd, but it is still
        /// recorded in scopesToRemove.
        /// </summary>
        private void RemoveExpression()
        {
            if (this.CurrentItem != null)
            {
                if (this.scopesToAdd.Contains(this.CurrentItem))
                {
                    this.scopesToAdd.Remove(this.CurrentItem);
                }

                var scopeToDelete = this.CurrentItem;
                this.Items.Remove(this.CurrentItem);
                this.scopesToRemove.Add(scopeToDelete);
                this.OnPropertyChanged(nameof(this.CanCommitChanged));
            }
        }

        /// <summary>
        /// Default items cannot be removed.
        /// </summary>
        private bool CanRemoveExpression() => this.CurrentItem != null && !this.CurrentItem.IsDefault;

        public ICommand OpenQueryHelperCommand => this.openQueryHelperCommand ??
                                                  (this.openQueryHelperCommand = new SimpleCommand(
                                                      this.OpenQueryHelper));

        /// <summary>
        /// Does nothing when no item is selected; the
        /// expression changes only when the dialog returns true.
        /// </summary>
        private void OpenQueryHelper()
        {
            if (this.CurrentItem != null && this.provider?.OpenExpressionHelper(this.CurrentItem.Expression, out var expression) == true)
            {
                this.CurrentItem.Expression = expression;
            }
        }

        public ICommand OpenQueryBuilderCommand => this.openQueryBuilderCommand ??
                                                   (this.openQueryBuilderCommand = new SimpleCommand(
                                                       this.OpenQueryBuilder));

        private void OpenQueryBuilder()
        {
            // The builder starts from an empty expression, not from the selected item's current
            // one.
            var expression = string.Empty;
            if (this.CurrentItem != null && this.provider?.OpenExpressionBuilder(out expression) == true)
            {
                this.CurrentItem.Expression = expression;
            }
        }

        public ICommand ShowSearchStringCommand => this.showSearchStringCommand ??
                                                   (this.showSearchStringCommand = new SimpleCommand(
                                                       this.OnShowSearchCommand));

        /// <summary>
        /// The search box toggles only while the search text is empty; once text is entered the
        /// command does nothing.
        /// </summary>
        private void OnShowSearchCommand()
        {
            if (string.IsNullOrEmpty(this.SearchString))
            {
                this.IsSearchVisible = !this.IsSearchVisible;
            }
        }

        public bool CanCommitChanged => (this.Items.Any(x => x.IsDirty) ||
                                         this.scopesToAdd.Any() ||
                                         this.scopesToRemove.Any()) && !this.HasErrors;

        public IEnumerable<AdvancedScopeExpressionModel> GetNewScopeExpressions()
        {
            return this.scopesToAdd;
        }

        public IEnumerable<AdvancedScopeExpressionModel> GetRemovedScopeExpressions()
        {
            return this.scopesToRemove;
        }

        /// <summary>
        /// Items being added or removed are excluded, so changes to them are reported only through
        /// those two lists.
        /// </summary>
        public IEnumerable<AdvancedScopeExpressionModel> GetChangedScopeExpressions()
        {
            return this.Items.Where(x => x.IsDirty && !this.scopesToRemove.Contains(x) && !this.scopesToAdd.Contains(x));
        }
    }
}
