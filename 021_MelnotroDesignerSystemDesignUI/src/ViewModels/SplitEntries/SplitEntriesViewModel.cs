/*
 * Dialog view model for splitting one module entry, in which the user ticks the components to
 * split off. Initialize makes the passed entry both CurrentItem and the only item, then subscribes
 * to each component's check changes. The change handler keeps at least one component unchecked.
 * Accepting is possible only while something is checked, and it stores the ids of the checked
 * components as the result. Cancelling clears the result. GetResult returns the id array, or null.
 */
namespace Melnotro.Designer.SystemDesign.UI.ViewModels.SplitEntries
{
    using System.Collections.Generic;
    using System.Linq;

    using Models.SplitEntries;

    using Services.DialogDirector;

    [ViewModel(DialogType.SplitEntries)]
    public sealed class SplitEntriesViewModel : DialogItemsViewModel<ModuleEntryModel>
    {
        private bool showDetail;
        private IEnumerable<int> result;

        public SplitEntriesViewModel()
        {
            this.Title = "Split Entry";
        }

        public override void Initialize(object parameters)
        {
            // Clears any result and items left over from a previous opening of the dialog.
            this.result = null;
            this.Items.Clear();
            if (parameters is ModuleEntryModel entry)
            {
                this.CurrentItem = entry;
                this.Items.Add(entry);
                var components = (entry.Components ?? Enumerable.Empty<ModuleEntryComponent>()).ToArray();
                // If there are zero or one components, nothing can be checked. With a single
                // component, that component stays unchecked, so accepting stays disabled.
                var needDisableCheckboxes = components.Length <= 1;
                foreach (var component in components)
                {
                    if (needDisableCheckboxes)
                    {
                        component.CanCheck = false;
                    }

                    // Subscribed on every Initialize call, so calling Initialize twice with the
                    // same entry attaches this handler twice.
                    component.IsCheckedChanged += this.UpdateActionAvailability;
                }

                this.NotifyPropertyChanged(() => this.ComponentType);
            }
            this.ItemsView.Refresh();
        }

        private void UpdateActionAvailability(object sender, bool value)
        {
            // Gathers components across all items, although Initialize adds at most one entry.
            var all = this.Items.SelectMany(e => e.Components).ToArray();
            var allChecked = all.Count(i => i.IsChecked);
            // Keeps one component unchecked. With 3 components and 2 checked, 3 - 1 == 2, so the
            // remaining one gets CanCheck false.
            if (all.Length - 1 == allChecked)
            {
                all.First(i => !i.IsChecked).CanCheck = false;
            }
            else
            {
                // When a component is unchecked again, the count drops below Length - 1 and the
                // first disabled component becomes checkable once more.
                var component = all.FirstOrDefault(i => !i.CanCheck);
                if (component != null)
                {
                    component.CanCheck = true;
                }
            }
            // Lets bindings on IsComponentsForSplitSelected re-read it; CanApplyChanges depends on
            // the same value.
            this.OnPropertyChanged(nameof(this.IsComponentsForSplitSelected));
        }

        /// <summary>
        /// Defaults to Pin when there is no item or no components.
        /// </summary>
        public ModuleEntryComponentType ComponentType => this.CurrentItem?.Components?.FirstOrDefault()?.ComponentType ?? ModuleEntryComponentType.Pin;

        public bool ShowDetail
        {
            get
            {
                return this.showDetail;
            }
            set
            {
                this.SetAndNotify(ref this.showDetail, value);
            }
        }

        /// <summary>
        /// A null Components list counts as empty, so the answer is false.
        /// </summary>
        public bool IsComponentsForSplitSelected => this.Items.SelectMany(i => i.Components ?? Enumerable.Empty<ModuleEntryComponent>()).Any(c => c.IsChecked);

        protected override bool CanApplyChanges(object args)
        {
            return base.CanApplyChanges(args) && this.IsComponentsForSplitSelected;
        }

        protected override void ApplyChanges(object args)
        {
            // Ids are collected in item order and then component order, and they are stored before
            // base sends Close.
            this.result = this.Items.SelectMany(i => i.Components).Where(i => i.IsChecked).Select(component => component.Id).ToArray();
            base.ApplyChanges(args);
        }

        protected override void CancelChanges(object args)
        {
            this.result = null;
            base.CancelChanges(args);
        }

        /// <summary>
        /// Returns null if the dialog was cancelled or has not been accepted yet.
        /// </summary>
        public override object GetResult()
        {
            return this.result;
        }
    }
}
