/*
 * Decides which parameter-set properties are shown: Style and IsDifferentialPair switch on the
 * current IsDifferentialPair value, and ClassesViewModel is shown only when the selection agrees
 * on that flag. UpdateDependentProperties refreshes the affected rows when either driving property
 * changes, and SetInitialState replays both cases once.
 */
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchParameterSetBehavior : SchBaseBehavior
    {
        public SchParameterSetBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(SchParameterSetViewModel.Style):
                    return !IsDifPair();
                case nameof(SchParameterSetViewModel.IsDifferentialPair):
                    return IsDifPair();
                case nameof(SchParameterSetViewModel.ClassesViewModel):
                    return AllObjectsHaveSameType();
            }
            return true;
        }

        /// <summary>
        /// A missing IsDifferentialPair property counts as not a pair, so Style stays visible.
        /// </summary>
        private bool IsDifPair()
        {
            var prop = ViewModel.GetPropertyByName(nameof(SchParameterSetViewModel.IsDifferentialPair));
            return prop != null && (bool)prop.Value;
        }

        /// <summary>
        /// Zero or one object, or a view model of another type, counts as uniform. Example: three
        /// objects with flags true, true, false fail both All checks, so ClassesViewModel is
        /// hidden.
        /// </summary>
        private bool AllObjectsHaveSameType()
        {
            if (!(ViewModel is SchParameterSetViewModel vm) || vm.DataObjects == null
                                                            || vm.DataObjects.Count() <= 1)
            {
                return true;
            }

            if (vm.DataObjects.All(x => x.IsDifferentialPair) || vm.DataObjects.All(x => !x.IsDifferentialPair))
            {
                return true;
            }

            return false;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // IsDifferentialPair also refreshes itself, because its own visibility follows its
            // value.
            if (propertyName == nameof(SchParameterSetViewModel.IsDifferentialPair))
            {
                UpdatePropertyVisible(nameof(SchParameterSetViewModel.Style));
                UpdatePropertyVisible(nameof(SchParameterSetViewModel.IsDifferentialPair));
            }
            else if (propertyName == nameof(SchParameterSetViewModel.ClassesViewModel))
            {
                UpdatePropertyVisible(nameof(SchParameterSetViewModel.ClassesViewModel));
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(SchParameterSetViewModel.IsDifferentialPair));
            UpdateDependentProperties(nameof(SchParameterSetViewModel.ClassesViewModel));
        }
    }
}
