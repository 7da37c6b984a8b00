/*
 * Checks the SCH component data object made by the SCH provider's factory. The tests cover edits
 * to the designator, comment and library link, the hidden parameter pairs that hold component
 * links, and item parameters read from a vault. Every test instance first points the global client
 * at the shared SCH server through its field and gets back the list of robot messages, so edit
 * counts can be checked. Component loads the plug-in container and wraps a fresh component double.
 * The tests then answer further host calls on that double before using the data object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;
using Rt_EDMS;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace IppProviders.Tests
{
    public class SchComponentDataObjectTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so this runs before each test and clears the shared
        /// message list.
        /// </summary>
        private readonly List<ushort> messages = SchDataModelTests.UseSchServer();

        /// <summary>A component as the SCH provider's factory wraps it.</summary>
        private static SchComponentDataObject Component(out ISch_Component component)
        {
            var factory = SchDataModelTests.LoadSchPlugin().Resolve<ISchDataObjectFactory>();

            component = HostObject.Create<ISch_Component>(typeof(ISchComponent));
            HostObject.Answer(component, "GetState_ObjectId", TObjectId.eSchComponent);
            // IsType demands this exact type, not a subclass.
            var dataObject = Assert.IsType<SchComponentDataObject>(factory.CreateDataObjectFromExternalObject(component));
            dataObject.Initialize();
            return dataObject;
        }

        [Fact]
        public void DesignatorCommentAndLibraryLinkEditsGoToTheComponentAndItsTexts()
        {
            var dataObject = Component(out var component);
            var designator = HostObject.Create<ISch_Designator>(typeof(IGraphicalObject));
            var comment = HostObject.Create<ISch_Parameter>(typeof(IGraphicalObject));
            // These answers are added after Initialize, so the edits below reach the texts only by
            // asking the component at the time of each edit.
            HostObject.Answer(component, "GetState_SchDesignator", designator);
            HostObject.Answer(component, "GetState_SchComment", comment);
            // Cleared so only the edits below are counted: six assignments with two messages each
            // make the 12 asserted.
            messages.Clear();

            dataObject.Designator = "R7";
            dataObject.DesignatorVisible = false;
            dataObject.Comment = "10k";
            dataObject.DesignItemId = "RES-0603";
            dataObject.SourceLibraryName = "Passives.SchLib";
            dataObject.DesignatorLocked = true;

            Assert.Equal("R7", designator.GetState_Text());
            Assert.True(designator.GetState_IsHidden());
            Assert.Equal("10k", comment.GetState_Text());
            Assert.Equal("RES-0603", component.GetState_DesignItemId());
            Assert.Equal("Passives.SchLib", component.GetState_SourceLibraryName());
            // A locked designator keeps its value too.
            Assert.True(component.GetState_DesignatorLocked());
            Assert.Equal(TParameter_ReadOnlyState.eParameter_ReadOnly_ParamAndValue, designator.GetState_ReadOnlyState());
            // With the item id and library name set, the component reads its source as Library.
            Assert.Equal(ComponentSource.Library, dataObject.Source);
            // Each edit is one modification of the component.
            Assert.Equal(12, messages.Count);

            // An unchanged design item id is not written again.
            messages.Clear();
            dataObject.DesignItemId = "RES-0603";
            Assert.Empty(messages);
        }

        [Fact]
        public void AnAddedLinkIsTheNextComponentLinkParameterPairAndRemovingItDropsBoth()
        {
            var dataObject = Component(out var component);
            // The list stands for the component's parameters: adding appends, removing deletes,
            // and each iterator walks a copy.
            var parameters = new List<ISch_Parameter>();
            HostObject.Answer(component, "AddSchParameter", a =>
            {
                var parameter = HostObject.Create<ISch_Parameter>();
                parameters.Add(parameter);
                return parameter;
            });
            HostObject.Answer(component, "Remove_Parameter", a => { parameters.Remove((ISch_Parameter)a[0]); return null; });
            HostObject.Answer(component, "SchIterator_Create", a =>
            {
                // The queue is filled when the iterator is made, so an iteration sees the
                // parameters as they were at that moment.
                var queue = new Queue<ISch_BasicContainer>(parameters);
                var iterator = HostObject.Create<ISch_Iterator>();
                HostObject.Answer(iterator, "FirstSchObject", b => queue.Count > 0 ? queue.Dequeue() : null);
                HostObject.Answer(iterator, "NextSchObject", b => queue.Count > 0 ? queue.Dequeue() : null);
                return iterator;
            });
            // This first link adds two parameters, its description and then its URL.
            dataObject.AddLink("Datasheet", "http://127.0.0.1/r.pdf");
            // A gap in the numbers is filled first.
            parameters[0].SetState_Name("ComponentLink2Description");
            parameters[1].SetState_Name("ComponentLink2URL");

            // With number 1 free, the new pair is named ComponentLink1 and appended after the pair
            // renamed to 2.
            var added = dataObject.AddLink("Supplier", "http://127.0.0.1/buy");

            Assert.Equal(new[] { "ComponentLink2Description", "ComponentLink2URL", "ComponentLink1Description", "ComponentLink1URL" }, parameters.Select(p => p.GetState_Name()));
            Assert.All(parameters, p => Assert.True(p.GetState_IsHidden()));
            // Links lists Supplier first, although its parameters come last in the store.
            Assert.Equal(new[] { "Supplier", "Datasheet" }, dataObject.Links.Select(l => l.Name));
            Assert.Equal("http://127.0.0.1/buy", added.Link);

            added.Link = "http://127.0.0.1/shop";
            // Index 3 is the ComponentLink1URL parameter, so the link edit goes to that
            // parameter's text.
            Assert.Equal("http://127.0.0.1/shop", parameters[3].GetState_Text());

            // The first link is Supplier, so both ComponentLink1 parameters go and the pair
            // numbered 2 stays.
            dataObject.RemoveLink(dataObject.Links.First());
            Assert.Equal(new[] { "ComponentLink2Description", "ComponentLink2URL" }, parameters.Select(p => p.GetState_Name()));
        }

        [Fact]
        public async Task AVaultComponentShowsItsItemsParametersOnceLoadedAndReadsThemAgainOnlyAfterARefresh()
        {
            var dataObject = Component(out var component);
            // The component's vault and item GUIDs lead through the vault manager to the item
            // double below.
            HostObject.Answer(component, "GetState_VaultGUID", "{DYN-V}");
            HostObject.Answer(component, "GetState_ItemGUID", "{DYN-I}");
            var values = new Dictionary<string, string> { ["Lifecycle"] = "Active", ["Stock"] = "120" };
            var item = HostObject.Create<IULB_Item>();
            HostObject.Answer(item, "GetParameterCount", values.Count);
            // Names are asked for by index and read here in the dictionary's order.
            HostObject.Answer(item, "GetParameterName", a => values.Keys.ElementAt((int)a[0]));
            HostObject.Answer(item, "GetParameterByName", a => values[(string)a[0]]);
            var vault = HostObject.Create<IEDMS_Vault>();
            HostObject.Answer(vault, "ItemByGUID", a => (string)a[0] == "{DYN-I}" ? item : null);
            var vaults = HostObject.Create<IEDMS_VaultManager>();
            HostObject.Answer(vaults, "GetInstalledVaultByGUID", a => (string)a[0] == "{DYN-V}" ? vault : null);
            // This is answered on the shared SCH client, so later tests using that client also see
            // this vault manager.
            HostObject.Answer(DXP.GlobalVars.Client, "GetVaultManager", vaults);
            string Shown() => string.Join(", ", dataObject.DynamicParameters.Select(p => p.Name + "=" + p.Value));

            Assert.Empty(dataObject.DynamicParameters);
            // The first load returns true and shows both item parameters; each call gets its own
            // empty dictionary.
            Assert.True(await dataObject.LoadDynamicParametersAsync(new Dictionary<(string, string), TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>>>()));
            Assert.Equal("Lifecycle=Active, Stock=120", Shown());

            // The vault's value changes, but without a refresh a second load reads nothing.
            values["Stock"] = "80";
            // The loaded values are kept and the call returns false, so Stock still reads 120.
            Assert.False(await dataObject.LoadDynamicParametersAsync(new Dictionary<(string, string), TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>>>()));
            Assert.Equal("Lifecycle=Active, Stock=120", Shown());

            // Marking a refresh lets the next load read the vault again, which now gives Stock=80.
            dataObject.SetNeedsDynamicParametersRefresh();
            Assert.True(await dataObject.LoadDynamicParametersAsync(new Dictionary<(string, string), TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>>>()));
            Assert.Equal("Lifecycle=Active, Stock=80", Shown());
        }
    }
}
