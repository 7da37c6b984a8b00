/*
 * Drives the net parameter grid for one or several selected objects: it reads the single-object
 * parameter list, or builds merged group-edit rows for parameters that all sources share by name.
 * Additions, deletions and edits are gated by document editability, the source's read-only flag
 * and the read-only state of the affected wrappers, and additions and deletions run inside a
 * BeginUpdate/EndUpdate pair on the view model. Grid validation commands check names for
 * emptiness, clashes, reserved names and back-references, and check values for "=name" chains
 * leading back to the edited parameter. A navigation command, active only with Ctrl held, jumps
 * from a row to its objects.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.UI;
using DevExpress.Data.Extensions;
using DevExpress.Mvvm;
using InteractiveProperties.Providers.SCH.Views.Properties;
using DispatcherPriority = System.Windows.Threading.DispatcherPriority;
using INetParametersSource = Melnotro.Designer.InteractiveProperties.Providers.SCH.Views.INetParametersSource;

#endregion

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections
{
    public class SchNetParametersCollectionViewModel : BaseSchWrapperGroupEditCollectionViewModel<SchParameterWrapperCollection, ISchParameter>
    {
        #region Private fields

        /// <summary>
        /// Command fields are created lazily by their properties on first access and then reused.
        /// </summary>
        private ICommand validateNameCommand;
        private ICommand validateValueCommand;
        private ICommand navigateToParameterCommand;

        #endregion

        #region Protected fields

        /// <summary>
        /// The same object passed to the base as the view model, kept under its
        /// INetParametersSource type for source-specific calls.
        /// </summary>
        protected readonly INetParametersSource SourceViewModel;
        /// <summary>
        /// Reused across every GetMergedItems call rather than reallocated, so it is cleared before
        /// each rebuild.
        /// </summary>
        protected readonly SchParameterWrapperCollection GroupWireParameters;

        #endregion

        private readonly INavigationSchService navigationSchService;
        private readonly IAnalyticsService    analyticsService;

        /// <summary>
        /// False when there is no source.
        /// </summary>
        public bool IsLocketByImportToConstraintManager => SourceViewModel?.IsLocketByImportToConstraintManager ?? false;

        #region Constructor

        public SchNetParametersCollectionViewModel(INetParametersSource viewModel,
            INavigationSchService navigationSchService, IAnalyticsService analyticsService)
            : base(viewModel)
        {
            this.navigationSchService = navigationSchService;
            this.analyticsService = analyticsService;
            SourceViewModel = viewModel;
            GroupWireParameters = new SchParameterWrapperCollection(ViewModel.DataObjects, SourceViewModel);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Returns true when the target may be changed: a single wrapper that is not read-only, or
        /// a list of selected grid items none of which wraps a read-only parameter. Any other
        /// argument, including null, gives false.
        /// </summary>
        protected static bool IsParamReadOnly(object param)
        {
            var parameterWrapper = param as SchParameterWrapper;
            if (parameterWrapper != null)
            {
                return !parameterWrapper.IsReadOnly;
            }

            var parameters = param as List<SelectedGridItem>;
            if (parameters == null)
            {
                return false;
            }

            return !parameters.Any(w => w.Item is SchParameterWrapper { IsReadOnly: true });
        }

        #endregion

        #region Overrides

        protected override SchParameterWrapperCollection GetItems()
        {
            return (SchParameterWrapperCollection)ViewModel.GetPropertyValue(nameof(INetParametersSource.NetParameters));
        }

        protected override SchParameterWrapperCollection GetMergedItems()
        {
            // Clearing and refilling happen inside this block, which is disposed on every exit,
            // including both early returns.
            using (GroupWireParameters.DeclareSuppressChangeEventsBlock())
            {
                GroupWireParameters.Clear();
                // Without data objects there is nothing to merge, so the grid shows an empty
                // collection.
                if (ViewModel.DataObjects == null)
                {
                    return GroupWireParameters;
                }

                var sources = SourceViewModel.GetNetParametersSources();
                // Row order follows the source with the most parameters; each of its names becomes
                // a candidate row.
                var paramWithMaxParameterCount = sources?.OrderByDescending(d => d.NetParameters.Count).Select(d => d.NetParameters).First().ToList();
                if (paramWithMaxParameterCount == null)
                {
                    return GroupWireParameters;
                }

                foreach (var param in paramWithMaxParameterCount)
                {
                    // Null means at least one source lacks the name, so only parameters common to
                    // all sources get a group row. For example, sources with {A, B} and {A} give a
                    // single row for A holding both A wrappers.
                    var wireParameters = GetParametersByName(param.Name);
                    if (wireParameters == null)
                    {
                        continue;
                    }

                    var wrapperGroupEdit = new SchParameterWrapperGroupEdit(wireParameters, ViewModel.DataObjects, ViewModel, analyticsService: analyticsService);
                    GroupWireParameters.Add(wrapperGroupEdit);
                }
            }
            return GroupWireParameters;
        }

        protected override void DeleteItem(object param)
        {
            // The update scope is closed in finally, so a failing delete still ends it.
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

        protected override object AddItem()
        {
            return AddItemInternal(GenerateNewParameterName());
        }

        protected object AddItemInternal(string parameterName)
        {
            ViewModel?.BeginUpdate();
            try
            {
                // IsChanging is raised only for the duration of AddParameter and is reset even if
                // that call throws. The new parameter starts with an empty value.
                ExecuteTrasactChanges(() =>
                {
                    try
                    {
                        IsChanging = true;
                        SourceViewModel.AddParameter(parameterName, string.Empty);
                    }
                    finally { IsChanging = false; }
                });
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }
            return parameterName;
        }

        /// <summary>
        /// Tries numbered names from 1 upward against the source's parameter names, ignoring case.
        /// Each name is the resource ParameterText, a space and the number. With numbers 1 and 2
        /// taken, the result uses 3. The loop ends at the first free number.
        /// </summary>
        private string GenerateNewParameterName()
        {
            int checkIndex = 1;
            while (true)
            {
                var proposedName = $"{Resources.ParameterText} {checkIndex}";
                if (!SourceViewModel.NetParameters.Any(p => p.Name.Equals(proposedName, StringComparison.OrdinalIgnoreCase)))
                {
                    return proposedName;
                }

                checkIndex++;
            }
        }

        protected override bool CanAddItem(object param)
        {
            // Adding needs an editable document, the base's consent and a source that is not
            // read-only.
            if (!IsItemEditable || !base.CanAddItem(param))
            {
                return false;
            }

            return !SourceViewModel.IsReadOnly;
        }

        protected override ISchParameter GetNewItem(object itemParam)
        {
            var index       = Items.FindIndex(p => Equals(p.Name, itemParam));
            var newItem     = index > 0 ? Items[index] : null;
            // CurrentItem is assigned later through the UI dispatcher at Render priority instead
            // of here, falling back to the first row when newItem is null; with no running
            // Application nothing is posted.
            Application.Current?.Dispatcher?.BeginInvoke(DispatcherPriority.Render, (Action)(() =>
            {
                CurrentItem = newItem ?? Items?.FirstOrDefault();
            }));
            return newItem;
        }

        /// <summary>
        /// Deleting and editing share the same rule: an editable document, the base's consent, and
        /// no read-only wrapper among the targets.
        /// </summary>
        protected override bool CanDeleteItem(object param)
        {
            if (!IsItemEditable || !base.CanDeleteItem(param))
            {
                return false;
            }

            return IsParamReadOnly(param);
        }

        protected override bool CanEditItem(object param)
        {
            if (!IsItemEditable || !base.CanEditItem(param))
            {
                return false;
            }

            return IsParamReadOnly(param);
        }

        #endregion

        /// <summary>
        /// Collects the wrappers named parameterName, ignoring case, from every source, or returns
        /// null as soon as one source has none.
        /// </summary>
        private IEnumerable<SchParameterWrapper> GetParametersByName(string parameterName)
        {
            if (SourceViewModel.GetNetParametersSources() == null)
            {
                return null;
            }

            var result = new List<SchParameterWrapper>();
            foreach (var netParametersSource in SourceViewModel.GetNetParametersSources())
            {
                var wireParams = netParametersSource.NetParameters.Where(p => string.Equals(p.Name, parameterName, StringComparison.OrdinalIgnoreCase)).ToList();
                if (wireParams.Count == 0)
                {
                    return null;
                }

                result.AddRange(wireParams.OfType<SchParameterWrapper>());
            }

            return result;
        }

        #region IPCollection

        /// <summary>
        /// Sources implementing ISchDocumentEditable decide editability from the document; others
        /// fall back to the base rule.
        /// </summary>
        public override bool IsItemEditable => SourceViewModel is ISchDocumentEditable schDocumentModel ? schDocumentModel.IsDocumentEditable : base.IsItemEditable;
        #endregion

        #region Validation

        public ICommand ValidateNameCommand => validateNameCommand ??= new RelayCommand<GridCellValidationParameters>(ValidateName);

        /// <summary>
        /// The selected names are removed from the names of the given list before the test, so a
        /// selected parameter keeping its own name does not count as a clash.
        /// </summary>
        private bool HasParameterBySelectedObjects(string parameterName, IEnumerable<ISchParameter> parameters)
        {
            if (parameters == null || Items?.SelectedItems == null)
                return false;

            var parameterNames = parameters.Select(it => it.Name);
            var selectedNames = Items.SelectedItems.Select(it => it.Name);

            return parameterNames.Except(selectedNames).Any(p => string.Equals(p, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        private void ValidateName(GridCellValidationParameters validationParameter)
        {
            // With no rows the method returns without setting IsValid.
            if (!HasItems)
            {
                return;
            }

            var parameterName = validationParameter.Value as string;

            if (string.IsNullOrEmpty(parameterName))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameRequiredText;
                return;
            }

            // The name is checked first against the grid rows and then against the source's own
            // parameters, each time ignoring the selected rows' names, so the two clashes give
            // different messages.
            if (HasParameterBySelectedObjects((string)validationParameter.Value, Items))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameMustBeUniqueText;
                return;
            }

            if (HasParameterBySelectedObjects((string)validationParameter.Value, SourceViewModel.NetParameters))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameMustBeUniqueWithinSelectedObjectsText;
                return;
            }

            // Reserved names come next, then CrossRef, which is refused only while automatic cross
            // references are enabled.
            if (IsSystemParameter(parameterName, out var systemParameterName))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.CantAddSystemParameterText + " [" + systemParameterName + "]";
                return;
            }

            if (string.Equals(parameterName, "CrossRef", StringComparison.OrdinalIgnoreCase) && SchFeaturesHelper.IsAutomaticCrossReferencesEnabled())
            {
                    validationParameter.IsValid = false;
                    validationParameter.ErrorContent = Resources.ParameterNameAlreadyUsedByCrossRefText;
                    return;
            }

            // A name is refused when some parameter's value is exactly "=" followed by it, e.g.
            // renaming to A while B holds "=A"; this comparison is case-sensitive.
            if (SourceViewModel.NetParameters.FirstOrDefault(p => "=" + parameterName == p.Value) != null)
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterNameHasRecursiveReferenceText;
                return;
            }

            validationParameter.IsValid = true;
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private bool IsSystemParameter(string parameterName, out string outParameterName)
        {
            outParameterName = null;

            // Comment is reserved in addition to every display value of TSystemParameterKind.
            // Matching ignores case, and the out value gives the canonical spelling for the error
            // message.
            if (string.Equals("Comment", parameterName, StringComparison.OrdinalIgnoreCase))
            {
                outParameterName = "Comment";
                return true;
            }

            foreach (RT_Workspace.TSystemParameterKind systemParameter in Enum.GetValues(typeof(RT_Workspace.TSystemParameterKind)))
            {
                if (string.Equals(((Enum)systemParameter).DisplayValue(), parameterName, StringComparison.OrdinalIgnoreCase))
                {
                    outParameterName = ((Enum)systemParameter).DisplayValue();
                    return true;
                }
            }

            return false;
        }

        public ICommand ValidateValueCommand => validateValueCommand ??= new RelayCommand<GridCellValidationParameters>(ValidateValue);

        private void ValidateValue(GridCellValidationParameters validationParameter)
        {
            if (!HasItems)
            {
                return;
            }

            var parameterValue = validationParameter.Value as string;

            // An empty value references nothing, so it is accepted.
            if (string.IsNullOrEmpty(parameterValue))
            {
                validationParameter.IsValid = true;
                return;
            }

            // Direct self-reference: the current row is named A and the value is "=A" (exact
            // case). Longer chains are left to HaveRecursion.
            if ("=" + CurrentItem?.Name == parameterValue)
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterValueHasRecursiveReferenceText;
                return;
            }

            if (HaveRecursion(parameterValue))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = Resources.ParameterValueHasRecursiveReferenceText;
                return;
            }

            validationParameter.IsValid = true;
        }

        /// <summary>
        /// Follows the chain of "=name" values through the parameters of the source. With A = "=B"
        /// and B = "=C", editing C to "=A" reaches C and is refused. The walk stops when a name is
        /// not found; a name that comes round again is a loop and is refused too.
        /// </summary>
        private bool HaveRecursion(string parameterValue)
        {
            // Values not starting with '=' are plain text and cannot form a chain.
            if (parameterValue[0] != '=')
                return false;

            // TrimStart removes every leading '=', so "==B" also refers to B.
            string name = parameterValue?.TrimStart('=');
            var netParameters = SourceViewModel.NetParameters;
            var visitedNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            // HashSet.Add returns false for a name already seen, which ends the loop and reports a
            // cycle.
            while (visitedNames.Add(name))
            {
                var ownerParameter = netParameters?.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.InvariantCultureIgnoreCase));
                if (ownerParameter == null)
                    return false;

                // Reaching the edited parameter's own name closes the loop back to it.
                if (string.Equals(name, CurrentItem.Name, StringComparison.InvariantCultureIgnoreCase))
                    return true;

                name = ownerParameter.Value.TrimStart('=');
            }
            return true;
        }
        #endregion

        #region Navigation command

        /// <summary>
        /// Navigation is not offered in dialog mode.
        /// </summary>
        public bool CanNavigateToParameter => !ViewModel.IsDialogMode;

        public ICommand NavigateToParameterCommand => navigateToParameterCommand ??= new RelayCommand<ISchParameter>(NavigateToParameter);
        
        private void NavigateToParameter(ISchParameter schParameterWrapper)
        {
            // Navigation happens only with either Ctrl key held; without Ctrl the call does
            // nothing.
            bool isCtrl = Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftCtrl);
            if (schParameterWrapper != null && isCtrl)
            {
                // Group-edit rows first navigate to all their navigable underlying wrappers, then
                // to the parent of the row itself, as plain rows do.
                if (schParameterWrapper is SchParameterWrapperGroupEdit wrapperGroupEdit)
                {
                    navigationSchService.NavigateToObjects(wrapperGroupEdit.Wrappers.OfType<INavigableDataObject>(), true, false);
                }
                navigationSchService.NavigateToParentObject(schParameterWrapper as INavigableDataObject);
            }
        }

        #endregion
    }
}
