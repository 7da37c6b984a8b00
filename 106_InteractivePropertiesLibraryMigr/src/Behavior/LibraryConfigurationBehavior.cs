/*
 * Decides which fields of the library migration configuration panel are shown, based on the
 * libraries selected for migration and on the features allowed. GetPropertyVisible first applies
 * GetPropertyVisibleWithoutAllowanceCheck. That check inspects each data object's library (its
 * kind, its type, which models and datasheets it has, and what is included) together with the
 * global Utils flags. The result is then narrowed further by the FeatureAllowance taken from the
 * view model. A change to ParameterMappings reloads the two unique-field properties that depend on
 * it, and SetInitialState runs the same reload once at start. All helpers read one shared
 * viewModel field.
 */
using Melnotro.Designer.InteractiveProperties.Providers.LM.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.LibraryMigrator.DataModel;
using LibraryMigrator.Contracts;
using Utils = LibraryMigrator.Contracts.Utils;
using System.Linq;

namespace InteractiveProperties.LibraryMigrator.View.Behavior
{
    public class LibraryConfigurationBehavior : BaseBehavior
    {
        /// <summary>
        /// Typed view of the constructor argument. It stays null when that argument is not a
        /// LibraryConfigurationViewModel. Every helper then returns false, and the allowance
        /// becomes FeatureAllowance.Empty.
        /// </summary>
        private LibraryConfigurationViewModel viewModel;

        public LibraryConfigurationBehavior(BaseViewModel viewModel) : base(viewModel)
        {
            this.viewModel = viewModel as LibraryConfigurationViewModel;
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            // Only a ParameterMappings change has dependents in this override, and they are
            // reloaded before the base handler runs.
            if (propertyName == nameof(LibraryConfigurationViewModel.ParameterMappings))
            {
                UpdateDependentProperties(propertyName);
            }
            base.ViewModelPropertyChanged(propertyName);
        }

        public override bool GetPropertyVisible(string property)
        {
            // Data-driven rules are checked first, so a field hidden by the selected libraries
            // stays hidden whatever the allowance says. The allowance can only hide more fields,
            // never reveal one.
            if (GetPropertyVisibleWithoutAllowanceCheck(property) == false)
            {
                return false;
            }

            // Fetched only after the first check passes, so hidden fields never consult the
            // allowance.
            FeatureAllowance featureAllowance = GetFeatureAllowance();

            switch (property)
            {
                case nameof(LibraryConfigurationViewModel.ComponentLifeCycleDefinition):
                case nameof(LibraryConfigurationViewModel.FootprintLifeCycleDefinition):
                case nameof(LibraryConfigurationViewModel.ComponentTemplateLifeCycleDefinition):
                case nameof(LibraryConfigurationViewModel.SymbolLifeCycleDefinition):
                case nameof(LibraryConfigurationViewModel.SimulationLifeCycleDefinition):
                    return featureAllowance.Lifecycle;

                case nameof(LibraryConfigurationViewModel.ComponentTemplate):
                    return featureAllowance.ComponentTemplates;

                // Needs both allowances. With ComponentTemplates true and RevisionNamingSchemes
                // false, this field is hidden while ComponentTemplate itself stays visible.
                case nameof(LibraryConfigurationViewModel.ComponentTemplateRevisionNamingScheme):
                    return featureAllowance.ComponentTemplates && featureAllowance.RevisionNamingSchemes;

                case nameof(LibraryConfigurationViewModel.ComponentRevisionNamingScheme):
                case nameof(LibraryConfigurationViewModel.FootprintRevisionNamingScheme):
                case nameof(LibraryConfigurationViewModel.SymbolRevisionNamingScheme):
                case nameof(LibraryConfigurationViewModel.SimulationRevisionNamingScheme):
                    return featureAllowance.RevisionNamingSchemes;

                // Properties not listed here, such as ParameterMappings or any naming scheme other
                // than revision naming, are not limited by any allowance.
                default:
                    return true;
            }
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // The unique field source and the unique field depend on the parameter mappings, so
            // both are reloaded whenever the mappings change. The base call then handles any
            // further dependents.
            if (propertyName == nameof(LibraryConfigurationViewModel.ParameterMappings))
            {
                ReloadPropertyValue(nameof(LibraryConfigurationViewModel.ComponentUniqueFieldSource));
                ReloadPropertyValue(nameof(LibraryConfigurationViewModel.ComponentUniqueField));
            }
            base.UpdateDependentProperties(propertyName);
        }

        public override void SetInitialState()
        {
            // Each configuration field listed below gets its visibility refreshed once at
            // start-up.
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ParameterMappings));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentType));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentTemplate));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.PartChoiceMappings));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentFolderPath));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentRevisionNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentLifeCycleDefinition));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentUniqueField));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentTemplateNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentTemplateFolderPath));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentTemplateRevisionNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.ComponentTemplateLifeCycleDefinition));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SymbolIncluded));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SymbolNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SymbolFolderPath));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SymbolRevisionNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SymbolLifeCycleDefinition));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.FootprintIncluded));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.FootprintNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.FootprintFolderPath));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.FootprintRevisionNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.FootprintLifeCycleDefinition));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SimulationIncluded));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SimulationNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SimulationFolderPath));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SimulationRevisionNamingScheme));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.SimulationLifeCycleDefinition));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.IncludeDatasheets));
            UpdatePropertyVisible(nameof(LibraryConfigurationViewModel.MigrationChecks));

            // Runs the ParameterMappings dependency by hand, so the unique-field properties are
            // loaded at start and not only after the first edit of the mappings.
            UpdateDependentProperties(nameof(LibraryConfigurationViewModel.ParameterMappings));

        }

        private bool HasModelLibrary()
        {
            if (viewModel != null)
            {
                // True as soon as one selected library is of Model kind. An empty list of data
                // objects gives false.
                return viewModel.DataObjects.Any(i => i.Library.Kind == TLibraryKind.Model);
            }
            return false;
        }

        private bool HasFootprintLibrary()
        {
            if (viewModel != null)
            {
                return viewModel.DataObjects.Any(i => i.Library.Type == RT_IntegratedLibrary.TLibraryType.Footprint);
            }
            return false;
        }

        /// <summary>
        /// Written as "no library lacks a symbol model", so an empty list of data objects yields
        /// true while a null view model yields false. The footprint, simulation and datasheet
        /// checks below follow the same pattern.
        /// </summary>
        private bool IsAllHasSymbolModel()
        {
            if (viewModel != null)
            {
                return !viewModel.DataObjects.Any(i => i.Library.HasSymbolModel == false);
            }
            return false;
        }

        private bool IsAllHasFootprintModel()
        {
            if (viewModel != null)
            {
                return !viewModel.DataObjects.Any(i => i.Library.HasFootprintModel == false);
            }
            return false;
        }

        private bool IsAllHasSimulationModel()
        {
            if (viewModel != null)
            {
                return !viewModel.DataObjects.Any(i => i.Library.HasSimulationModel == false);
            }
            return false;
        }

        private bool IsAllHasDatasheet()
        {
            if (viewModel != null)
            {
                return !viewModel.DataObjects.Any(i => i.Library.HasDatasheet == false);
            }
            return false;
        }

        /// <summary>
        /// Performs the negated HasFootprintLibrary test: models-only migration counts as supported
        /// only when no selected library is of Footprint type.
        /// </summary>
        private bool IsAllSupportedModelsOnlyMigration()
        {
            if (viewModel != null)
            {
                return !viewModel.DataObjects.Any(i => i.Library.Type == RT_IntegratedLibrary.TLibraryType.Footprint);
            }
            return false;
        }

        /// <summary>
        /// True only when every library's component template action is CreateNew. One library
        /// choosing any other action hides the component template settings.
        /// </summary>
        private bool IsAllSelectedCreateNewComponentTemplate ()
        {
            if (viewModel != null)
            {
                return !viewModel.DataObjects.Any(i => i.Library.ComponentTemplate.Action != ComponentTemplateAction.CreateNew);
            }
            return false;
        }

        /// <summary>
        /// Outside models-only migration, symbol models count as included without looking at the
        /// libraries. In that mode, every library must have SymbolIncluded set. The footprint and
        /// simulation variants below follow the same rule.
        /// </summary>
        private bool IsIncludedSymbolModels()
        {
            if (Utils.ModelsOnlyMigration)
            {
                if (viewModel != null)
                {
                    return !viewModel.DataObjects.Any(i => i.Library.SymbolIncluded == false);
                }
                return false;
            }

            return true;
        }

        private bool IsIncludedFootprintModels ()
        {
            if (Utils.ModelsOnlyMigration)
            {
                if (viewModel != null)
                {
                    return !viewModel.DataObjects.Any(i => i.Library.FootprintIncluded == false);
                }
                return false;
            }

            return true;
        }

        private bool IsIncludedSimulationModels()
        {
            if (Utils.ModelsOnlyMigration)
            {
                if (viewModel != null)
                {
                    return !viewModel.DataObjects.Any(i => i.Library.SimulationIncluded == false);
                }
                return false;
            }
            return true;
        }

        private bool GetPropertyVisibleWithoutAllowanceCheck(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(LibraryConfigurationViewModel.SymbolIncluded):
                    // Example: in models-only mode with two libraries, one of Footprint type,
                    // IsAllSupportedModelsOnlyMigration is false, so SymbolIncluded is hidden even
                    // if both libraries have symbol models.
                    return Utils.ModelsOnlyMigration && IsAllSupportedModelsOnlyMigration() && IsAllHasSymbolModel();

                case nameof(LibraryConfigurationViewModel.FootprintIncluded):
                    return Utils.ModelsOnlyMigration && IsAllSupportedModelsOnlyMigration() && IsAllHasFootprintModel();

                case nameof(LibraryConfigurationViewModel.SimulationIncluded):
                    return Utils.ModelsOnlyMigration && IsAllSupportedModelsOnlyMigration() && IsAllHasSimulationModel();

                case nameof(LibraryConfigurationViewModel.IncludeDatasheets):
                    // The datasheet option needs no Model-kind library and a datasheet on every
                    // library. One library without a datasheet hides it.
                    return !HasModelLibrary() && IsAllHasDatasheet();

                case nameof(LibraryConfigurationViewModel.ComponentTemplate):
                case nameof(LibraryConfigurationViewModel.ParameterMappings):
                case nameof(LibraryConfigurationViewModel.PartChoiceMappings):
                case nameof(LibraryConfigurationViewModel.ComponentType):
                case nameof(LibraryConfigurationViewModel.ComponentNamingScheme):
                case nameof(LibraryConfigurationViewModel.ComponentFolderPath):
                case nameof(LibraryConfigurationViewModel.ComponentRevisionNamingScheme):
                case nameof(LibraryConfigurationViewModel.MigrationChecks):
                case nameof(LibraryConfigurationViewModel.ComponentUniqueField):
                case nameof(LibraryConfigurationViewModel.ComponentLifeCycleDefinition):
                    // These component-level settings are hidden as soon as any Model-kind library
                    // is among the selected ones.
                    return !HasModelLibrary();

                case nameof(LibraryConfigurationViewModel.ComponentTemplateNamingScheme):
                case nameof(LibraryConfigurationViewModel.ComponentTemplateFolderPath):
                case nameof(LibraryConfigurationViewModel.ComponentTemplateRevisionNamingScheme):
                case nameof(LibraryConfigurationViewModel.ComponentTemplateLifeCycleDefinition):
                    // Template settings additionally require that every library creates a new
                    // component template rather than taking any other action.
                    return !HasModelLibrary() && IsAllSelectedCreateNewComponentTemplate();

                case nameof(LibraryConfigurationViewModel.SymbolNamingScheme):
                case nameof(LibraryConfigurationViewModel.SymbolFolderPath):
                case nameof(LibraryConfigurationViewModel.SymbolRevisionNamingScheme):
                case nameof(LibraryConfigurationViewModel.SymbolLifeCycleDefinition):
                    // Example: with no Footprint-type library and every library having a symbol
                    // model, the symbol settings still disappear when
                    // Utils.ReleaseComponentsWithoutModels is set, or in models-only mode when any
                    // library has SymbolIncluded cleared.
                    return !HasFootprintLibrary() && IsIncludedSymbolModels() && IsAllHasSymbolModel() && !Utils.ReleaseComponentsWithoutModels;

                case nameof(LibraryConfigurationViewModel.FootprintNamingScheme):
                case nameof(LibraryConfigurationViewModel.FootprintFolderPath):
                case nameof(LibraryConfigurationViewModel.FootprintRevisionNamingScheme):
                case nameof(LibraryConfigurationViewModel.FootprintLifeCycleDefinition):
                    // Unlike the symbol and simulation groups, footprint settings do not test
                    // HasFootprintLibrary, so they can stay visible when a Footprint-type library
                    // is selected.
                    return IsIncludedFootprintModels() && IsAllHasFootprintModel() && !Utils.ReleaseComponentsWithoutModels;

                case nameof(LibraryConfigurationViewModel.SimulationLifeCycleDefinition):
                case nameof(LibraryConfigurationViewModel.SimulationFolderPath):
                case nameof(LibraryConfigurationViewModel.SimulationNamingScheme):
                case nameof(LibraryConfigurationViewModel.SimulationRevisionNamingScheme):
                    return !HasFootprintLibrary() && IsIncludedSimulationModels() && IsAllHasSimulationModel() && !Utils.ReleaseComponentsWithoutModels;

                default:
                    // Any property not named above is visible by default, which leaves the final
                    // say to the allowance check.
                    return true;
            }
        }

        /// <summary>
        /// Returns a value which determines which features should be included
        /// </summary>
        /// <returns></returns>
        private FeatureAllowance GetFeatureAllowance()
        {
            // Without a typed view model there is nothing to ask, so the empty allowance is used.
            if (viewModel == null)
            {
                return FeatureAllowance.Empty;
            }
            return viewModel.GetFeatureAllowance();
        }

    }
}
