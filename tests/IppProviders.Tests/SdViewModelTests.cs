/*
 * Checks the SD provider's view models. When several modules are selected, only the parameters
 * they share are shown, names are matched without regard to case, and one edit is written to every
 * module. It also checks that the module view model's add-entry command reaches the module. Each
 * test builds modules with ModuleWithParameters, turns them into data objects with
 * SdDataObjectFactory, and sets DataObjects through the IViewModel interface before reading the
 * view model.
 */
using System.Linq;
using Rt_SystemDesign;
using Interop;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Xunit;

namespace IppProviders.Tests
{
    public class SdViewModelTests
    {
        /// <summary>
        /// Builds a module whose GetParameters returns one parameter per name/value pair, in the
        /// given order. Passing no pairs gives a module with no parameters.
        /// </summary>
        private static IModuleDrawingObject ModuleWithParameters(params (string Name, string Value)[] values)
        {
            var module = HostObject.Create<IModuleDrawingObject>();
            HostObject.Answer(module, "GetParameters", values.Select(value =>
            {
                var parameter = HostObject.Create<IDrawingObjectParameter>();
                parameter.SetName(value.Name);
                parameter.SetValue(value.Value);
                return parameter;
            }).ToArray());
            return module;
        }

        [Fact]
        public void SelectedModulesShowOnlyTheirCommonParametersAndAnEditGoesToEach()
        {
            var first = ModuleWithParameters(("Voltage", "5V"), ("Current", "1A"));
            // Lower-case "voltage" is set against "Voltage", yet a single row appears below, so
            // names match without regard to case. Current exists only in the first module, so it
            // is left out.
            var second = ModuleWithParameters(("voltage", "5V"));
            var factory = new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>());
            var viewModel = new SdParametrizedViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { first, second }.Select(module => factory.CreateDataObjectFromExternalObject(module)).ToArray();

            // Shared parameters come back as an SdParameterWrapperGroup. Its Value is the common
            // "5V", and setting it writes to each member of the group.
            var row = Assert.IsType<SdParameterWrapperGroup>(Assert.Single(viewModel.Parameters));
            Assert.Equal("5V", row.Value);
            row.Value = "3V3";

            Assert.Equal("3V3", first.GetParameters()[0].GetValue());
            Assert.Equal("3V3", second.GetParameters()[0].GetValue());
            // The unshared Current parameter keeps "1A", so the edit reaches only the grouped
            // parameters.
            Assert.Equal("1A", first.GetParameters()[1].GetValue());
        }

        [Fact]
        public void ModuleAddEntryCommandAddsAnEntryToTheModule()
        {
            var module = ModuleWithParameters();
            int added = 0;
            // Counts calls to the module's AddEntry; one run of the command must call it exactly
            // once.
            HostObject.Answer(module, "AddEntry", args => added++);
            var viewModel = new SdModuleViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>()).CreateDataObjectFromExternalObject(module) };

            viewModel.AddEntryCommand.Execute(null);

            Assert.Equal(1, added);
        }
    }
}
