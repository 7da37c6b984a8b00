/*
 * Shows one parameter collection of the voltage data objects, chosen by a member-access
 * expression. GetItems reads that member by name from the group view model, and GetMergedItems
 * groups parameters by name through GetParametersByName. Editing and value validation go through
 * the first data object and refresh graphic points in dialog mode. Adding and deleting rows is
 * disabled.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections
{
    public class SchVoltageParametersCollectionViewModel : SchParametersCollectionViewModel
    {
        readonly IAnalyticsService analyticsService;
        /// <summary>
        /// Must be a plain member access: GetItems casts its body to MemberExpression and uses only
        /// the member name. The protected constructor leaves it null.
        /// </summary>
        readonly Expression<Func<SchVoltageDataObject, SchParameterWrapperCollection>> parametersGetterExpression;
        /// <summary>
        /// Compiled on the first GetMergedItems call and reused afterwards.
        /// </summary>
        Func<SchVoltageDataObject, SchParameterWrapperCollection> parametersGetterCompiledExpression;
        ICommand validateValueCommand;

        protected SchVoltageParametersCollectionViewModel(SchVoltageViewModel viewModel, INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService)
            : base(viewModel, navigationSchService, settingsService, analyticsService)
        { 
            this.analyticsService = analyticsService;
        }

        public SchVoltageParametersCollectionViewModel(SchVoltageViewModel viewModel, Expression<Func<SchVoltageDataObject, SchParameterWrapperCollection>> parametersGetterExpression,
            INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService)
            : this(viewModel, navigationSchService, settingsService, analyticsService)
        {
            this.parametersGetterExpression = parametersGetterExpression;
        }

        protected SchVoltageViewModel VoltageViewModel => ParametrizedGroupViewModel as SchVoltageViewModel;

        protected override SchParameterWrapperCollection GetItems()
        {
            var memberExp = (MemberExpression)parametersGetterExpression.Body;
            return (SchParameterWrapperCollection)ParametrizedGroupViewModel.GetPropertyValue(memberExp.Member.Name);
        }
        protected override SchParameterWrapperCollection GetMergedItems()
        {
            if (parametersGetterCompiledExpression == null)
            {
                parametersGetterCompiledExpression = parametersGetterExpression.Compile();
            }

            using (GroupParameters.DeclareSuppressChangeEventsBlock())
            {
                GroupParameters.Clear();

                // The data object with the largest collection supplies the names, e.g. counts of 4
                // and 6 use the 6-item list.
                var max = VoltageViewModel.DataObjects.OrderByDescending(d => parametersGetterCompiledExpression(d).Count).Select(d => parametersGetterCompiledExpression(d)).First().ToList();

                foreach (var param in max) 
                {
                    var parametersByName = GetParametersByName(param.Name);
                    // A null from GetParametersByName skips that name, so no group is added for
                    // it.
                    if(parametersByName != null)
                    {
                        var group = new SchParameterWrapperGroupEdit(parametersByName, ViewModel.DataObjects, ViewModel, analyticsService);
                        GroupParameters.Add(group);
                    }
                }
            }
            return GroupParameters;
        }

        /// <summary>
        /// Created on first access and cached in validateValueCommand.
        /// </summary>
        public ICommand ValidateValueCommand => validateValueCommand ?? (validateValueCommand = new RelayCommand<GridCellValidationParameters>(ValidateValue));
        /// <summary>
        /// Checks the edited cell value against the current row's name using the first data object,
        /// and writes IsValid and ErrorContent back onto the validation parameters; without items
        /// or a current row it does nothing.
        /// </summary>
        void ValidateValue(GridCellValidationParameters validationParameter)
        {
            if (!HasItems || CurrentItem == null) 
                return;

            var sch = VoltageViewModel?.DataObjects?.FirstOrDefault();
            if (sch != null)
            {
                var parameterText = CurrentItem.Name;
                var value = validationParameter.Value as string;
                validationParameter.IsValid = sch.ValidateParameter(parameterText, value, out string errorText);
                validationParameter.ErrorContent = errorText;

                // In dialog mode the graphic points are recomputed after every validation, not
                // only after edits.
                if (sch.InDialogMode)
                {
                    VoltageViewModel?.UpdateGraphicPoints();
                }
            }
        }

        /// <summary>
        /// Edits through the first data object only; an argument that is not a
        /// SchVoltageParameterWrapper is passed on as null.
        /// </summary>
        protected override void EditItem(object param)
        {
            var sch = VoltageViewModel?.DataObjects?.FirstOrDefault();
            if (sch != null)
            {
                sch.EditParameter(param as SchVoltageParameterWrapper);
                if (sch.InDialogMode)
                {
                    VoltageViewModel?.UpdateGraphicPoints();
                }
            }
        }

        protected override bool CanEditItem(object param)
        {
            // The base check runs first; then the first data object must exist and accept the
            // wrapper.
            if(!base.CanEditItem(param))
                return false;

            var sch = VoltageViewModel?.DataObjects?.FirstOrDefault();
            if (sch == null)
                return false;
            return sch.CanEditParameter(param as SchVoltageParameterWrapper);
        }

        /// <summary>
        /// The rows are fixed: adding and deleting are never allowed.
        /// </summary>
        protected override bool CanAddItem(object param) => false;
        protected override bool CanDeleteItem(object param) => false;
    }
}
