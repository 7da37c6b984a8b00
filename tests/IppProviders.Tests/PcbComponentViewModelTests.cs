/*
 * Checks that the PCB component panel writes designator, lock-strings, parameter and unique ID
 * edits to every selected host component, and that it shows only what the selection shares.
 * Components builds the host side: a global client hands out the PCB server, and that server's
 * parameter factory returns, for each component, a parameter set over in-memory user and footprint
 * lists. Those lists are live, and the returned user lists are the same instances. So each test
 * can read the host's state straight after an edit made through the view models.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbComponentViewModelTests
    {
        /// <summary>
        /// Host components, each with its user and footprint parameters ("Name=Value") kept in
        /// lists that the host's parameter factory hands out for the component.
        /// </summary>
        private static (PcbComponentDataObject[] components, List<IPCB_Parameter>[] userParameters) Components(params (string[] user, string[] footprint)[] parameters)
        {
            // The server also implements IPCB_ServerInterface, so the cast to that interface below
            // works.
            var server = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface));
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            // Only a request for the "PCB" module gets the server; any other name gets null.
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PCB" ? server : null);
            var factory = ((IPCB_ServerInterface)server).GetParametersFactory();
            // Parameters that the code under test creates are built by Parameter, so they hold the
            // name and value it passes.
            HostObject.Answer(factory, "CreateParameter", a => Parameter((string)a[0], (string)a[1]));
            var byComponent = new Dictionary<object, IPCB_PrimitiveParameters>();
            // Looks up the set registered for the component passed in. A component not yet in
            // byComponent makes this lookup throw KeyNotFoundException, so each component is
            // registered before its data object is built and initialized.
            HostObject.Answer(factory, "CreatePrimitiveParameters", a => byComponent[a[0]]);

            var userLists = new List<IPCB_Parameter>[parameters.Length];
            var components = new PcbComponentDataObject[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                // Each entry is split at '=': "Value=10k" gives the name "Value" and the value
                // "10k". An entry without '=' throws IndexOutOfRangeException, and any text after
                // a second '=' is dropped. NONE holds the user parameters and KIND2 the footprint
                // ones.
                var lists = new Dictionary<TParameterAppurtenance, List<IPCB_Parameter>>
                {
                    [TParameterAppurtenance.NONE] = parameters[i].user.Select(p => Parameter(p.Split('=')[0], p.Split('=')[1])).ToList(),
                    [TParameterAppurtenance.KIND2] = parameters[i].footprint.Select(p => Parameter(p.Split('=')[0], p.Split('=')[1])).ToList(),
                };
                // This is the same list instance the host set uses, so edits made through the
                // panel show up in the returned userParameters.
                userLists[i] = lists[TParameterAppurtenance.NONE];
                // Captured by the answers below: SwitchAppurtenance changes which list
                // ExportToList and RemoveByName act on, and until the first switch that is the
                // user list.
                var current = TParameterAppurtenance.NONE;
                var primitiveParameters = HostObject.Create<IPCB_PrimitiveParameters>();
                HostObject.Answer(primitiveParameters, "SwitchAppurtenance", a => current = (TParameterAppurtenance)a[0]);
                // Each export is a fresh wrapper over the live list, so anything added to an
                // exported list lands in the component's own list.
                HostObject.Answer(primitiveParameters, "ExportToList", a => List(lists[current]));
                // Removes every parameter of the given name, but only from the current list, not
                // from both.
                HostObject.Answer(primitiveParameters, "RemoveByName", a => lists[current].RemoveAll(p => p.GetName() == (string)a[0]));

                // The component also implements IPCB_Primitive2.
                var component = HostObject.Create<IPCB_Component>(typeof(IPCB_Primitive2));
                byComponent[component] = primitiveParameters;
                components[i] = new PcbComponentDataObject(component, HostObject.Create<IPcbDataObjectHelper>());
                components[i].Initialize();
            }
            return (components, userLists);
        }

        private static IPCB_Parameter Parameter(string name, string value)
        {
            var parameter = HostObject.Create<IPCB_Parameter>();
            // The test relies on the host object returning the name and value these setters store,
            // because GetName and GetValue are read later.
            parameter.SetName(name);
            parameter.SetValue(value);
            return parameter;
        }

        // An exported list that is the component's own, so an import of it changes nothing more.
        private static IPCB_ParameterList List(List<IPCB_Parameter> parameters)
        {
            var list = HostObject.Create<IPCB_ParameterList>();
            // Count and index lookups read the list as it is at each call, so additions made
            // through Add are seen at once.
            HostObject.Answer(list, "GetCount", a => parameters.Count);
            HostObject.Answer(list, "GetByIndex", a => parameters[(int)a[0]]);
            HostObject.Answer(list, "Add", a => { parameters.Add((IPCB_Parameter)a[0]); return null; });
            return list;
        }

        /// <summary>
        /// Reads the component's designator text from the host, which is where DesignatorText edits
        /// must land.
        /// </summary>
        private static string Text(PcbComponentDataObject component) => ((IPCB_Component)component.WrappedPcbObject).GetState_Name().GetState_Text();

        [Fact]
        public void PanelEditsAndTheParameterGridReachEverySelectedHostComponent()
        {
            var (components, userParameters) = Components(
                (new[] { "Value=10k", "Tolerance=1%" }, new string[0]),
                (new[] { "Value=22k", "Tolerance=1%", "Power=0.1W" }, new string[0]));
            // The view representation service's signatures hold WPF types, which Mono can't load.
            var viewModel = new PcbComponentViewModel(HostObject.Create<INavigationPcbService>(), null, null, null, null)
            {
                DataObjects = components
            };

            // Setting the designator and lock strings once must write them to both host
            // components.
            viewModel.DesignatorText = "U7";
            viewModel.LockStrings = true;
            Assert.All(components, c => Assert.Equal("U7", Text(c)));
            Assert.All(components, c => Assert.True(((IPCB_Component)c.WrappedPcbObject).GetState_LockStrings()));

            // The grid shows the names both hold; a value that differs shows empty.
            var grid = viewModel.ParametersViewModel;
            // Power is held only by the second component, so it is left out; the order follows the
            // first component's list.
            Assert.Equal(new[] { "Value", "Tolerance" }, grid.Items.Select(p => p.Name));
            // The two Value entries differ (10k and 22k), so the row shows null. Tolerance is 1%
            // in both, so it is a shared row.
            Assert.Null(grid.Items[0].Value);
            grid.Items[1].Value = "5%";
            // Tolerance sits at index 1 in both user lists, so that is where the new value must
            // appear.
            Assert.All(userParameters, list => Assert.Equal("5%", list[1].GetValue()));

            // Deleting the Value row, at grid index 0, must remove Value from every component.
            // Power, which the grid never showed, stays in place.
            grid.DeleteItemCommand.Execute(new List<SelectedGridItem> { new SelectedGridItem(0, grid.Items[0]) });
            Assert.Equal(new[] { "Tolerance" }, userParameters[0].Select(p => p.GetName()));
            Assert.Equal(new[] { "Tolerance", "Power" }, userParameters[1].Select(p => p.GetName()));
            Assert.Equal(new[] { "Tolerance" }, grid.Items.Select(p => p.Name));
        }

        [Fact]
        public void ParametersRowListsWhatEveryComponentHoldsAndTheUniqueIdRowWritesThemAll()
        {
            var (components, _) = Components(
                (new[] { "Value=10k", "Tolerance=1%" }, new[] { "Height=2mm" }),
                (new[] { "Value=10k" }, new[] { "Height=3mm" }));

            var parameters = new ComponentParametersViewModel(components);
            // Height appears because both components hold it among their footprint parameters,
            // while Tolerance is held only by the first. Value is 10k in both, so it is defined;
            // Height is 2mm against 3mm, so it is not.
            Assert.Equal(new[] { "Value", "Height" }, parameters.Parameters.Select(p => p.Name));
            Assert.True(parameters.Parameters[0].IsDefinedValue);
            Assert.False(parameters.Parameters[1].IsDefinedValue);

            // Shared data for the unique ID row, built with the "PCB" id and an analytics host
            // object.
            var sharedData = new PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, null);
            var uniqueId = new ComponentUniqueIdViewModel(components, sharedData);
            uniqueId.ValueString = "ABCDEFGH";
            // A unique ID typed once must reach every host component's source unique ID.
            Assert.All(components, c => Assert.Equal("ABCDEFGH", ((IPCB_Component)c.WrappedPcbObject).GetState_SourceUniqueId()));
            Assert.True(uniqueId.ValueIsDefined);
            // Shown only while the host's internal option is on.
            Assert.False(uniqueId.IsVisible);
        }
    }
}
