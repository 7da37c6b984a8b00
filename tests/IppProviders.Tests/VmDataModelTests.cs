/*
 * Checks the VM provider's data model. The dependency configurator must yield a factory that turns
 * variant and group entities into data objects. The parameter wrappers compare values, raise
 * change notifications and skip missing entries. LoadVmFactory wires the configurator into an
 * Autofac container alongside a host container; the other tests build wrappers and data objects
 * directly over host objects made with HostObject.Create and given return values with
 * HostObject.Answer.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Interop;
using InteractiveProperties.Providers.VM.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel.Contracts;
using Melnotro.VariantManager.Contracts.Integration;
using Xunit;
using VmConfigurator = InteractiveProperties.Providers.VM.DataModel.PluginDependencyContainerConfigurator;

namespace IppProviders.Tests
{
    public class VmDataModelTests
    {
        /// <summary>Runs the part's configurator as part 119's plug-in loader does and resolves its factory.</summary>
        private static IVmDataObjectFactory LoadVmFactory()
        {
            // The host container returns a data-object helper from Resolve and an empty list from
            // ResolveAll; this is the host the configurator receives.
            var hostContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(hostContainer, "Resolve", HostObject.Create<IDataObjectHelper>());
            HostObject.Answer(hostContainer, "ResolveAll", new IDataObject[0]);

            var builder = new ContainerBuilder();
            new VmConfigurator().Configure(hostContainer, builder);
            // container is declared before the lambda and assigned only after Build, so the
            // plug-in container's ResolveAll reaches the built container lazily. Calling
            // ResolveAll before Build has run would dereference null.
            IContainer container = null;
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(pluginContainer, "ResolveAll", a => container.Resolve<IEnumerable<IDataObject>>().ToArray());
            // Registering pluginContainer as IDependencyContainer lets anything in the built
            // container that asks for that interface enumerate every registered IDataObject
            // through it.
            builder.RegisterInstance(pluginContainer).As<IDependencyContainer>();
            container = builder.Build();
            return container.Resolve<IVmDataObjectFactory>();
        }

        /// <summary>
        /// Name and original value are fixed return values, but the current value goes through the
        /// setter, so a wrapper that writes the value and then reads it sees its own write.
        /// </summary>
        private static IComponentParameter Parameter(string name, string original, string value)
        {
            var parameter = HostObject.Create<IComponentParameter>();
            HostObject.Answer(parameter, "GetState_Name", name);
            HostObject.Answer(parameter, "GetState_OriginalValue", original);
            parameter.SetState_Value(value);
            return parameter;
        }

        [Fact]
        public void FactoryBuildsVariantAndGroupDataObjectsFromTheEntityType()
        {
            var factory = LoadVmFactory();
            var variant = HostObject.Create<IVariantsEntity>();
            // GetEntityType decides which data object the factory builds: Variant gives
            // VariantsDataObject and Group gives GroupsDataObject.
            HostObject.Answer(variant, "GetEntityType", ObjectType.Variant);
            HostObject.Answer(variant, "GetComponentParametersCount", 1);
            // One component parameter, originally "10k" and now "22k", so the wrapped parameter
            // reports a difference from its origin.
            HostObject.Answer(variant, "GetComponentParameter", Parameter("Value", "10k", "22k"));
            variant.SetVariantName("Lite");

            var dataObject = Assert.IsType<VariantsDataObject>(factory.CreateDataObjectFromExternalObject(variant));
            Assert.Equal("Lite", dataObject.VariantName);
            var value = Assert.Single(dataObject.ComponentParameters);
            Assert.Equal("22k", value.Value);
            Assert.True(value.IsValueDifferentFromOrigin);

            var group = HostObject.Create<IGroupsEntity>();
            HostObject.Answer(group, "GetEntityType", ObjectType.Group);
            Assert.IsType<GroupsDataObject>(factory.CreateDataObjectFromExternalObject(group));
            // An object that is not an entity yields null rather than an exception.
            Assert.Null(factory.CreateDataObjectFromExternalObject("not an entity"));
        }

        [Fact]
        public void ComponentValueComparesWithoutCaseAndNeverDiffersInANotFittedVariant()
        {
            // Original "10k" and value "10K" differ only in case, so no difference is reported.
            var parameter = Parameter("Value", "10k", "10K");
            var wrapper = new ComponentParameterWrapper(parameter);
            Assert.False(wrapper.IsValueDifferentFromOrigin);

            var changed = new List<string>();
            wrapper.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Setting a value equal to the current one raises nothing. A real change raises Value
            // and then IsValueDifferentFromOrigin, in that order.
            wrapper.Value = "10K";
            Assert.Empty(changed);
            wrapper.Value = "22k";
            Assert.Equal(new[] { "Value", "IsValueDifferentFromOrigin" }, changed);
            Assert.True(wrapper.IsValueDifferentFromOrigin);

            // Once the parameter reports a not-fitted variant, the difference mark is false even
            // though "22k" still differs from "10k".
            HostObject.Answer(parameter, "GetState_IsNotFittedVariant", true);
            Assert.False(wrapper.IsValueDifferentFromOrigin);
        }

        [Fact]
        public void AValueChangedOutsideThePanelRefreshesTheDifferenceMark()
        {
            var parameter = Parameter("Value", "10k", "10k");
            var wrapper = new ComponentParameterWrapper(parameter);
            var changed = new List<string>();
            wrapper.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The value changes on the parameter itself, not through the wrapper, so the wrapper
            // learns of it only when NotifyPropertiesChanged is called.
            parameter.SetState_Value("22k");
            wrapper.NotifyPropertiesChanged();

            Assert.Contains(nameof(wrapper.IsValueDifferentFromOrigin), changed);
        }

        [Fact]
        public void VariantParameterKeepsItsNameWhenGivenABlankOne()
        {
            var parameter = HostObject.Create<IVariantParameter>();
            var wrapper = new VariantParameterWrapper(parameter) { Name = "Assembly" };
            // A whitespace-only name is not written to the parameter, while an empty value is, as
            // the steps below show.
            wrapper.Name = "  ";
            Assert.Equal("Assembly", parameter.GetState_Name());
            wrapper.Value = "A1";
            wrapper.Value = "";
            Assert.Equal("", parameter.GetState_Value());
        }

        [Fact]
        public void ProjectParametersSkipMissingEntries()
        {
            var variant = HostObject.Create<IVariantsEntity>();
            var parameter = HostObject.Create<IProjectParameter>();
            parameter.SetState_Name("Revision");
            HostObject.Answer(variant, "GetState_ProjectParametersCount", 2);
            // Index 0 returns null, so of the two counted project parameters only the one at index
            // 1 becomes a wrapper.
            HostObject.Answer(variant, "GetState_ProjectParameter", a => (int)a[0] == 0 ? null : parameter);

            var dataObject = new VariantsDataObject(variant, HostObject.Create<IDataObjectHelper>());
            Assert.Equal("Revision", Assert.Single(dataObject.ProjectParameters).Name);
        }
    }
}
