/*
 * Shows the classes of one or more parameter sets as an editable list. When sets are merged, the
 * distinct name/value pairs come from the set with the fewest classes. For each pair found in
 * every set, it builds a group-edit wrapper over all matching wrappers. Adding a class writes an
 * empty-valued parameter to every data object inside a transaction, and the two add commands then
 * refresh the list and select the new entry. The constraint-manager import lock turns off item
 * editing and both add commands. Deletion is wrapped in BeginUpdate/EndUpdate on the owning view
 * model.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    public class SchClassCollectionViewModel : SchParametersCollectionViewModel
    {
        private readonly IAnalyticsService analyticsService;
        /// <summary>
        /// This one collection is reused by GetMergedItems, which clears and refills it on each
        /// call instead of replacing it.
        /// </summary>
        private readonly SchParameterWrapperCollection groupClass;
        private ICommand addComponentClassCommand;
        private ICommand addDiffPairNetClassCommand;


        public SchClassCollectionViewModel(SchParametrizedGroupViewModel viewModel , INavigationSchService navigationSchService,
             ISettingsService settingsService,IAnalyticsService analyticsService)
            : base(viewModel,navigationSchService,settingsService,analyticsService)
        {
            this.analyticsService = analyticsService;
            groupClass = new SchParameterWrapperCollection(ViewModel.DataObjects)
            {
                IsGroupUpdate = true
            };
        }

        public override bool IsItemEditable
        {
            get
            {
                // The same lock flag also decides whether the two add commands are available.
                if (IsLocketByImportToConstraintManager)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The as-cast gives null when the group view model is not a SchParameterSetViewModel, so
        /// every member that uses this property needs that type.
        /// </summary>
        protected SchParameterSetViewModel ParameterSetViewModel => ParametrizedGroupViewModel as SchParameterSetViewModel;

        protected override SchParameterWrapperCollection GetItems()
        {
            return (SchParameterWrapperCollection)ParameterSetViewModel.GetPropertyValue(nameof(SchParameterSetDataObject.Classes));
        }

        protected override SchParameterWrapperCollection GetMergedItems()
        {
            // The Clear and all the Adds run inside the block from
            // DeclareSuppressChangeEventsBlock, and that block is disposed only after the refill
            // ends.
            using (groupClass.DeclareSuppressChangeEventsBlock())
            {
                groupClass.Clear();

                foreach (ISchParameter item in GetUniqueCollection())
                {
                    var classesWrappers = GetClassesByNameAndValue(item.Name, item.Value);
                    // Null means at least one parameter set lacks this name/value pair, so the
                    // pair is left out of the merged list.
                    if (classesWrappers != null)
                    {
                        SchParameterWrapperGroupEdit wrapper = new SchParameterWrapperGroupEdit(classesWrappers, ViewModel.DataObjects, analyticsService);
                        groupClass.Add(wrapper);
                    }
                }
                return groupClass;
            }
        }
        /// <summary>
        /// The list which should shows all unique classes regardless of whether any class on all net has the same values
        /// if first parameter set doesn't have some class to calculate its not matter for this function
        /// </summary>
        private IList<ISchParameter> GetUniqueCollection()
        {
            // Any pair found in every set must also be in the set with the fewest classes, so that
            // set's Classes is a big enough list of candidates. On ties the earlier set is used,
            // and First throws when there are no data objects.
            var allClasses = ParameterSetViewModel.DataObjects.OrderBy(d => d.Classes.Count).Select(d => d.Classes).First();
            // Tuple keys compare name and value case-sensitively, and the first occurrence wins.
            // For example, (Power, A) and (power, A) stay as two entries here.
            var uniqueClasses = new Dictionary<Tuple<string, string>, ISchParameter>();

            foreach (var paramClass in allClasses)
            {
                var key = new Tuple<string, string>(paramClass.Name, paramClass.Value);
                if (!uniqueClasses.ContainsKey(key))
                {
                    uniqueClasses.Add(key, paramClass);
                }
            }

            return uniqueClasses.Values.ToList();
        }

        private IEnumerable<SchParameterWrapper> GetClassesByNameAndValue(string parameterName, string parameterValue)
        {
            List<SchParameterWrapper> result = new List<SchParameterWrapper>();
            foreach (var parameterSet in ParameterSetViewModel.DataObjects)
            {
                // Name and value are matched ignoring case, so one set can give several wrappers
                // when it holds duplicate entries.
                List<ISchParameter> paramClasses = parameterSet.Classes.Where(p => string.Equals(p.Name, parameterName, StringComparison.OrdinalIgnoreCase) &&
                                                                            string.Equals(p.Value, parameterValue, StringComparison.OrdinalIgnoreCase)).ToList();
                if (paramClasses.Count == 0)
                {
                    // if we didn't find same class for each parameter set - return null.
                    return null;
                }
                // Only matches that are SchParameterWrapper instances are passed on to the
                // group-edit wrapper.
                result.AddRange(paramClasses.OfType<SchParameterWrapper>());
            }
            return result;
        }


        protected override bool CanEditItem(object param)
        {
            // Editing needs exactly one selected item.
            return Items.SelectedItems.Count() == 1;
        }


        /// <summary>
        /// This returns the new name to its caller and leaves refresh and selection to it, which
        /// AddSpecificClass does itself.
        /// </summary>
        protected override object AddItem()
        {
            return AddItemImpl("ClassName");

        }

        private object AddItemImpl(string newParameterName)
        {
            // The whole add is one transacted change. IsChanging stays true throughout and is
            // reset in finally, even if AddParameter throws.
            ExecuteTrasactChanges(() =>
            {
                try
                {
                    IsChanging = true;

                    foreach (var item in ParametrizedGroupViewModel.DataObjects)
                    {
                        // Each non-null data object gets a parameter with the fixed name and an
                        // empty value. That name is what GetNewItem later searches for.
                        item?.AddParameter(newParameterName, String.Empty);
                    }

                    NotifyPropertiesChanged();
                }
                finally
                {
                    IsChanging = false;
                }
            });

            return newParameterName;
        }

        public ICommand AddComponentClassCommand
        {
            get
            {
                // The command is built once on first access and then cached, so every binding
                // shares it. Its availability follows CanAddComponentClass.
                return addComponentClassCommand ?? (addComponentClassCommand = new RelayCommand(AddComponentClass, CanAddComponentClass,nameof(AddComponentClassCommand),ViewModel));
            }
        }


        private void AddComponentClass(object obj)
        {
            AddSpecificClass("CompClassName");
        }

        private bool CanAddComponentClass(object obj)
        {
            return !IsLocketByImportToConstraintManager;
        }

        public ICommand AddDiffPairNetClassCommand
        {
            get
            {
                return addDiffPairNetClassCommand ?? (addDiffPairNetClassCommand = new RelayCommand(AddDiffPairNetClass, CanAddDiffPairNetClass, nameof(AddDiffPairNetClassCommand), ViewModel));
            }
        }


        private void AddDiffPairNetClass(object obj)
        {
            AddSpecificClass("DifferentialPairClassName");
        }

        private bool CanAddDiffPairNetClass(object obj)
        {
            return !IsLocketByImportToConstraintManager;
        }

        private void AddSpecificClass(string className)
        {
            // Order matters here: the parameter is added first, RefreshItems reloads the list, and
            // only then can GetNewItem find the new wrapper by name.
            var newParameterName = AddItemImpl(className);

            RefreshItems();

            var newItem = GetNewItem(newParameterName);
            // If no item is found, the selection and current item stay as they were.
            if (newItem != null)
            {
                // The selection is replaced rather than extended, so the new class is the only
                // selected item, which also lets CanEditItem pass.
                Items.ClearSelectedItems();

                Items.SelectedItems.Add(newItem);

                CurrentItem = newItem;
            }
        }

        protected override void DeleteItem(object param)
        {
            // EndUpdate(true) runs in finally, so a failing base deletion still closes the update.
            // If ViewModel is null, both calls are skipped.
            ViewModel?.BeginUpdate();
            try
            {
                base.DeleteItem(param);
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }
        }
    }
}
