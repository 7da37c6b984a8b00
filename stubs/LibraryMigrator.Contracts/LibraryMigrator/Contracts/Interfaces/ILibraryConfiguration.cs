// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.ILibraryConfiguration: one source library and its migration settings.
using System.Collections.Generic;
using LibraryMigrator.Contracts.Violations;

namespace LibraryMigrator.Contracts.Interfaces
{
    public interface ILibraryConfiguration : ILibraryMigratorEntity
    {
        string Name { get; }

        TLibraryKind Kind { get; }

        RT_IntegratedLibrary.TLibraryType Type { get; }

        bool HasSymbolModel { get; }

        bool HasFootprintModel { get; }

        bool HasSimulationModel { get; }

        bool HasDatasheet { get; }

        string GroupParameterName { get; }

        List<string> ParameterNameList { get; }

        ValueSettingsString ComponentType { get; set; }

        ValueSettingsComponentTemplate ComponentTemplate { get; set; }

        ValueSettingsString ComponentNamingScheme { get; set; }

        ValueSettingsString ComponentFolderPath { get; set; }

        RevisionNamingScheme ComponentRevisionNamingScheme { get; set; }

        LifeCycleDefinition ComponentLifeCycleDefinition { get; set; }

        ValueSettingsString ComponentUniqueField { get; set; }

        ValueSettingsString ComponentTemplateNamingScheme { get; set; }

        ValueSettingsString ComponentTemplateFolderPath { get; set; }

        RevisionNamingScheme ComponentTemplateRevisionNamingScheme { get; set; }

        LifeCycleDefinition ComponentTemplateLifeCycleDefinition { get; set; }

        bool SymbolIncluded { get; set; }

        ValueSettingsString SymbolNamingScheme { get; set; }

        ValueSettingsString SymbolFolderPath { get; set; }

        RevisionNamingScheme SymbolRevisionNamingScheme { get; set; }

        LifeCycleDefinition SymbolLifeCycleDefinition { get; set; }

        bool FootprintIncluded { get; set; }

        ValueSettingsString FootprintNamingScheme { get; set; }

        ValueSettingsString FootprintFolderPath { get; set; }

        RevisionNamingScheme FootprintRevisionNamingScheme { get; set; }

        LifeCycleDefinition FootprintLifeCycleDefinition { get; set; }

        bool SimulationIncluded { get; set; }

        ValueSettingsString SimulationNamingScheme { get; set; }

        ValueSettingsString SimulationFolderPath { get; set; }

        RevisionNamingScheme SimulationRevisionNamingScheme { get; set; }

        LifeCycleDefinition SimulationLifeCycleDefinition { get; set; }

        bool IncludeDatasheets { get; set; }

        List<ParameterMapping> ParameterMappingList { get; }

        List<PartChoiceMapping> PartChoiceMappingList { get; }

        List<ViolationSettingsBase> ViolationConfigList { get; }

        IMigrationDirectoryService MigrationDirectoryService { get; }

        bool CanResetToDefault();

        void ResetToDefault();
    }
}
