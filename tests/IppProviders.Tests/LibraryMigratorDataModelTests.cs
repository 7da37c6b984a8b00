/*
 * Tests the library migrator data model: the plug-in's configurator and property provider, edits
 * made to several libraries at once, empty-field errors and the list of migration checks. Each
 * library configuration comes from the Library helper, whose lists are real List objects, so edits
 * and removals made through wrappers can be read back from them. Wrappers take the underlying
 * mapping objects and write to them directly.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using DevExpress.XtraEditors.DXErrorProvider;
using Interop;
using InteractiveProperties.LibraryMigrator.DataModel;
using InteractiveProperties.LibraryMigrator.DataModel.Interfaces;
using InteractiveProperties.LibraryMigrator.DataModel.Wrappers;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;
using LibraryMigrator.Contracts.Violations;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Xunit;
using LmConfigurator = InteractiveProperties.LibraryMigrator.DataModel.PluginDependencyContainerConfigurator;

namespace IppProviders.Tests
{
    public class LibraryMigratorDataModelTests
    {
        /// <summary>
        /// ParameterMappingList holds the given mappings, PartChoiceMappingList starts empty, and
        /// the directory service reports the given allowance or FeatureAllowance.Empty when none is
        /// passed.
        /// </summary>
        private static ILibraryConfiguration Library(FeatureAllowance allowance = null, params ParameterMapping[] mappings)
        {
            var library = HostObject.Create<ILibraryConfiguration>();
            HostObject.Answer(library, "ObjectId", LibraryMigratorEntityId.Library);
            HostObject.Answer(library, "ParameterMappingList", mappings.ToList());
            HostObject.Answer(library, "PartChoiceMappingList", new List<PartChoiceMapping>());
            var directory = HostObject.Create<IMigrationDirectoryService>();
            HostObject.Answer(directory, "GetFeatureAllowance", allowance ?? FeatureAllowance.Empty);
            HostObject.Answer(library, "MigrationDirectoryService", directory);
            return library;
        }

        [Fact]
        public void ConfiguratorRegistersProviderThatWrapsMigratorEntities()
        {
            var hostContainer = HostObject.Create<IDependencyContainer>();
            // The configurator gets a host container whose ResolveAll yields no data objects.
            HostObject.Answer(hostContainer, "ResolveAll", new IDataObject[0]);
            var builder = new ContainerBuilder();
            new LmConfigurator().Configure(hostContainer, builder);
            var container = builder.Build();
            // Building the container shows the configurator has registered an IPropertyProvider.
            Assert.True(container.IsRegistered<IPropertyProvider>());
            // The host's view representation service is a WPF service that cannot be stood in here.
            var provider = new LibraryMigratorPropertyProvider(container.Resolve<ILibraryMigratorDataObjectFactory>(),
                HostObject.Create<ILibraryMigratorViewProvider>(), null);

            Assert.Equal("LibraryMigrator", provider.Id);
            var library = Library();
            // A library entity, told apart by its ObjectId, becomes a
            // LibraryConfigurationDataObject that keeps the same library instance.
            var dataObject = Assert.IsType<LibraryConfigurationDataObject>(provider.CreateDataObjectFromExternalObject(library));
            Assert.Same(library, dataObject.Library);

            var empty = HostObject.Create<IEmptyConfiguration>();
            HostObject.Answer(empty, "ObjectId", LibraryMigratorEntityId.EmptyConfiguration);
            // The EmptyConfiguration ObjectId picks a different data-object class.
            Assert.IsType<EmptyConfigurationDataObject>(provider.CreateDataObjectFromExternalObject(empty));
            // Any other object yields null.
            Assert.Null(provider.CreateDataObjectFromExternalObject(new object()));
        }

        [Fact]
        public void ParameterMappingEditedOnSeveralLibrariesAtOnce()
        {
            var first = new ParameterMapping { ServerParameter = "Value", SourceParameter = "Val", Type = "Text" };
            // Both mappings agree on ServerParameter and SourceParameter but differ in Type.
            var second = new ParameterMapping { ServerParameter = "Value", SourceParameter = "Val", Type = "Number" };
            var dataObjects = new[] { Library(null, first), Library(null, second) }
                .Select(l => new LibraryConfigurationDataObject(l, null)).ToList();
            // One group edit spans the single mapping of each library and the data objects that
            // own them.
            var group = new ParameterMappingWrapperGroupEdit(
                dataObjects.Select(d => d.ParameterMappings.Single()), dataObjects, null);

            Assert.Equal("Value", group.ServerParameter);
            // A field whose values differ between the mappings reads as null, and IsDefinedType
            // turns false.
            Assert.Null(group.Type);
            Assert.False(group.IsDefinedType);

            // Setting the field writes the new value to every underlying mapping, after which the
            // values agree again.
            group.Type = "Text";
            Assert.Equal(new[] { "Text", "Text" }, new[] { first.Type, second.Type });
            Assert.True(group.IsDefinedType);

            ((IWrapperGroupEdit)group).Remove();
            // Remove takes the mapping out of each library's own list.
            Assert.All(dataObjects, d => Assert.Empty(d.Library.ParameterMappingList));
        }

        [Fact]
        public void EmptyMappingFieldsAreReportedAsErrors()
        {
            // ServerParameter is empty, while the other two fields hold values.
            var wrapper = new ParameterMappingWrapper(new ParameterMapping { ServerParameter = "", SourceParameter = "Val", Type = "Text" }, null, null);
            var info = new ErrorInfo();
            wrapper.GetPropertyError(nameof(IParameterMapping.SourceParameterWrapper), info);
            Assert.Equal(ErrorType.None, info.ErrorType);
            // The lowercase property name still reaches the ServerParameter check, which reports
            // the empty value as Critical.
            wrapper.GetPropertyError("serverparameter", info);
            Assert.Equal(ErrorType.Critical, info.ErrorType);

            // Only NameFieldName is filled, so PartNumberFieldName is the empty field.
            var partChoice = new PartChoiceMappingWrapper(new PartChoiceMapping { NameFieldName = "Mfr" }, null, null);
            info = new ErrorInfo();
            partChoice.GetPropertyError(nameof(IPartChoiceMapping.NameFieldNameWrapper), info);
            Assert.Equal(ErrorType.None, info.ErrorType);
            partChoice.GetPropertyError(nameof(IPartChoiceMapping.PartNumberFieldNameWrapper), info);
            // The same ErrorInfo is reused, and the check fills in its text for the empty field.
            Assert.Equal("Value cannot be empty", info.ErrorText);
        }

        /// <summary>
        /// With templates disallowed only the missing-parameter check is listed; allowing them adds
        /// the template-duplication check, for two.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public void MigrationChecksShowTemplateCheckOnlyWhenTemplatesAreAllowed(bool templatesAllowed, int shown)
        {
            var library = Library(new FeatureAllowance { ComponentTemplates = templatesAllowed });
            // Level differs from DefaultLevel, so the reset below has a visible effect.
            var missing = new ViolationSettingsBase { Kind = ViolationKind.ParameterIsMissing, Level = ViolationLevel.Warning, DefaultLevel = ViolationLevel.Error };
            HostObject.Answer(library, "ViolationConfigList", new List<ViolationSettingsBase>
            {
                new ViolationSettingsComponentTemplateIsDuplicated { Level = ViolationLevel.Error },
                missing
            });

            var checks = new LibraryConfigurationDataObject(library, null).MigrationChecks;

            Assert.Equal(shown, checks.Count);
            var check = checks.Single(c => c.Kind == ViolationKind.ParameterIsMissing);
            Assert.Equal(ViolationLevel.Warning, check.Level);
            // Resetting a check writes DefaultLevel back onto the settings object the library
            // holds.
            check.ResetToDefault();
            Assert.Equal(ViolationLevel.Error, missing.Level);
        }
    }
}
