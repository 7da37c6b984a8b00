/*
 * Drives the property panel for simulation generic components on top of the parametrized group
 * base. OnReload refills the preferred-parameter set from every data object's modified parameters
 * and reloads the base while the reload flag is set. It then hooks each parameter wrapper so that
 * any value edit regenerates the netlist template of every selected component. While the reload
 * flag is set, ParametersViewModel change notifications are swallowed. The choose-from-library
 * command is created lazily, offered as an additional command, and suspended and resumed together
 * with the base commands.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using global::InteractiveProperties.Providers.SCH.Views.Properties;
using global::InteractiveProperties.Providers.SCH.Views.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.Native;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// ViewModel for Sch's Simulation Generic Component object.
    /// </summary>
    [WarmUp]
    public partial class SchSimulationGenericComponentViewModel : SchParametrizedGroupViewModel, INavigableViewModel, IAdditionalCommandProvider
    {
        #region Fields

        private readonly INavigationSchService navigationSchService;
        private readonly IViewRepresentationService viewRepresentationService;
        /// <summary>
        /// This set is case-insensitive, so "Model" and "MODEL" count as one entry. It is cleared
        /// and refilled on every reload and returned as the same instance by PreferredParameters.
        /// </summary>
        private readonly HashSet<string> preferredParameters = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { };

        /// <summary>
        /// This flag is true only inside OnReload's try block and is read by OnPropertyChanged to
        /// filter notifications.
        /// </summary>
        private bool isMainContentReloading;
        private ICommand navigateToObjectCommand;
        /// <summary>
        /// The field is typed RelayCommand rather than ICommand so that SuspendCommands and
        /// ResumeCommands can call Suspend and Resume on it.
        /// </summary>
        private RelayCommand chooseFromLibraryCommand;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public SchSimulationGenericComponentViewModel(INavigationSchService navigationSchService,
                                                      IViewRepresentationService viewRepresentationService,
                                                      ISettingsService settingsService,
                                                      IAnalyticsService analyticsService)
            : base(true,
                   false,
                   navigationSchService,
                   settingsService,
                   analyticsService)
        {
            // navigationSchService is also passed to the base. This class keeps its own reference
            // for NavigateToProperty, and keeps viewRepresentationService to report the library
            // dialog.
            this.navigationSchService = navigationSchService;
            this.viewRepresentationService = viewRepresentationService;
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public override bool CanShowLessParameters => SchHelper.CanShowMoreOrLessParameters();

        /// <summary>
        /// Gets the value indicating whether navigation is possible.
        /// </summary>
        [ViewGeneratorIgnore]
        public bool CanNavigateToObject =>
            !IsInSchLibrary
            && !IsPlacing
            && !IsPrimitiveDefaults
            && !IsDragging
            && !IsDialogMode;

        /// <inheritdoc />
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ??= new RelayCommand<string>(NavigateToProperty);

        /// <inheritdoc/>
        public ICommand ChooseFromLibraryCommand
        {
            get
            {
                // The command is built on first read. Until then it is null, which is why the
                // suspend and resume calls use the null-conditional form.
                if (chooseFromLibraryCommand is null)
                {
                    // The can-execute delegate always returns true, so availability is not tied to
                    // the selection.
                    chooseFromLibraryCommand = new RelayCommand(p => ChooseFromLibrary(), p => true, $"ChooseFromLibraryCommand", this);
                }

                return chooseFromLibraryCommand;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the main content is being reloaded.
        /// </summary>
        public bool IsMainContentReloading
        {
            get => isMainContentReloading;
            set
            {
                isMainContentReloading = value;
                OnPropertyChanged(nameof(IsMainContentReloading));
            }
        }

        private void ChooseFromLibrary()
        {
            // The first selected component drives the library choice. With an empty selection
            // nothing happens and no notification is raised.
            var component = DataObjects.FirstOrDefault();

            if (component is not null)
            {
                // Every other selected component is passed along, so a selection of three hands
                // the first one the remaining two.
                var userSelectedComponents = DataObjects.Where(x => x != component).ToArray();
                component.ChooseFromVault(userSelectedComponents);
                // DesignItemId is re-announced after the vault choice, because the choice goes to
                // the data object directly rather than through the DesignItemId setter.
                OnPropertyChanged(nameof(DesignItemId));
                viewRepresentationService.ViewModelDialogPresented(this);
            }
        }

        private void NavigateToProperty(string propertyName)
        {
            // The command parameter is the property name, and navigation covers all selected data
            // objects, not only the first.
            navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
        }

        /// <inheritdoc />
        protected override void OnReload()
        {
            // Without data objects the reload is skipped entirely, including base.OnReload and the
            // reload flag.
            if (DataObjects is null)
            {
                return;
            }

            // Clearing first stops parameters from a previous selection from staying preferred.
            preferredParameters.Clear();

            IsMainContentReloading = true;
            try
            {
                // In fileless mode the value column of the parameter grid is hidden.
                ParametersViewModel.IsValueColumnVisible = !IsFilelessMode;
                // The set is filled before base.OnReload runs, so anything the reload reads
                // through PreferredParameters sees the current selection's parameters.
                FillPreferredParameters();
                base.OnReload();
                // Subscribing happens after the base reload so that the wrappers present once the
                // reload has finished are the ones hooked.
                SubscribeToValueChanges();
            }
            finally
            {
                // Resetting in finally stops an exception during reload from leaving
                // ParametersViewModel notifications blocked.
                IsMainContentReloading = false;
            }
        }

        private void FillPreferredParameters()
        {
            foreach (var dataObject in DataObjects)
            {
                // Null entries in DataObjects are skipped, and duplicate names across components
                // collapse into one set entry.
                var modifiedParameters = dataObject?.GetModifiedParameters();

                if (modifiedParameters is not null)
                {
                    foreach (var modifiedParameter in modifiedParameters)
                    {
                        preferredParameters.Add(modifiedParameter);
                    }
                }
            }
        }

        private void SubscribeToValueChanges()
        {
            var viewModel = ParametersViewModel;
            if (viewModel is null)
            {
                return;
            }

            // Only SchParameterWrapper items are hooked. Other item types in the grid do not
            // trigger a template update.
            viewModel.Items.OfType<SchParameterWrapper>().ForEach(p =>
            {
                // Removing before adding keeps exactly one handler per wrapper across repeated
                // reloads. Without it, each reload would add another handler and one edit would
                // regenerate the templates several times.
                p.ValueChanged -= Parameter_ValueChanged;
                p.ValueChanged += Parameter_ValueChanged;
            });
        }

        private void Parameter_ValueChanged(object sender, EventArgs e)
        {
            UpdateComponentNetlistTemplate();
        }

        private void UpdateComponentNetlistTemplate()
        {
            if (DataObjects is null)
            {
                return;
            }

            // An edit to any parameter regenerates the template on every selected component, not
            // only on the component that owns the parameter.
            foreach (var dataObject in DataObjects)
            {
                dataObject.UpdateComponentNetlistTemplate();
            }
        }

        #endregion

        /// <inheritdoc />
        public override HashSet<string> PreferredParameters => preferredParameters;

        /// <inheritdoc/>
        public override void FocusNestedObject(object nestedObject)
        {
            string preferredPropertyName = null;
            bool shouldSelectItem = false;
            object itemToSelect = null;

            // Only the first data object resolves the nested object. A null or empty selection, or
            // a false result, leaves focus and selection unchanged.
            if (DataObjects?.FirstOrDefault()?.GetNestedObjectForFocus(nestedObject, out preferredPropertyName, out shouldSelectItem, out itemToSelect) ?? false)
            {
                if (preferredPropertyName is not null)
                {
                    FocusedPropertyName = preferredPropertyName;
                }

                if (shouldSelectItem)
                {
                    // The grid selection is replaced by the single resolved item. Because of the
                    // as cast, an item that is not an ISchParameter is added as null.
                    ParametersViewModel.Items.SelectedItems.Clear();
                    ParametersViewModel.Items.SelectedItems.Add(itemToSelect as ISchParameter);
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanged(string propertyName)
        {
            // While the main content reloads, only the ParametersViewModel notification is
            // swallowed. Every other property still notifies.
            if (IsMainContentReloading && IsReloadableModels(propertyName))
            {
                return;
            }

            base.OnPropertyChanged(propertyName);
        }

        private bool IsReloadableModels(string propertyName)
        {
            return propertyName == nameof(ParametersViewModel);
        }

        /// <inheritdoc />
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            // Comment gets special-symbol conversion, and Designator also has backspaces removed.
            // A null result for any other property means no post-processing.
            switch (propertyName)
            {
                case nameof(Comment):
                    return SpecialSymbolConverter.Default;
                case nameof(Designator):
                    return BackspaceRemovalValueConverter.WithSpecialSymbolConverter;
                default:
                    return null;
            }
        }

        /// <inheritdoc />
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // A new list is built on every call, so callers can change it without affecting later
            // calls.
            return new List<Type>()
            {
                typeof(UniqueIdBehavior),
                typeof(SchLocationBehavior),
                typeof(SchSimulationGenericBehavior),
            };
        }

        /// <inheritdoc />
        public override void SuspendCommands()
        {
            base.SuspendCommands();

            chooseFromLibraryCommand?.Suspend();
        }

        /// <inheritdoc />
        public override void ResumeCommands()
        {
            base.ResumeCommands();
            chooseFromLibraryCommand?.Resume();
        }

        #region IAdditionalCommandProvider Implementation

        /// <inheritdoc />
        public AdditionalCommandModel[] AdditionalCommands => new AdditionalCommandModel[]
        {
            new AdditionalCommandModel  {  Name = Resources.FindPartText, Command = ChooseFromLibraryCommand }
        };

        #endregion

        /// <inheritdoc />
        public override void ImmediateCleanupWrappers()
        {
            // The parameter wrappers are cleaned up before the base cleanup, and the
            // null-conditional call skips this when there is no parameters view model.
            ParametersViewModel?.CleanUp();
            base.ImmediateCleanupWrappers();
        }
    }
}
