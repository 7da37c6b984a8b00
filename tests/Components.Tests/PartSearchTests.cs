/*
 * Tests the part search plug-in as the host loads it. They cover editing the supplier links of a
 * database component, finding a part by supplier part number, batch reading supplier parameters of
 * schematic components, acquisition requests and the search panel. The constructor loads the
 * plug-in, registers a Dialogs object as the modal dialog service and puts a two-part catalogue
 * into the static PartSearchViewModel.PartManager. Each test therefore runs against known parts
 * and can inspect the dialog that was opened. Host interfaces such as ISch_Component are built
 * with HostObject.Create and given scripted answers.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using Host;
using Interop;
using Melnotro.Edp.PartSearch.Interfaces;
using Melnotro.Edp.PartSearch.Plugin;
using Melnotro.Edp.PartSearch.Views.Common.Infrastructure;
using Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels;
using Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels;
using Melnotro.Edp.SupplyChain.Contracts;
using Melnotro.Edp.SupplyChain.Contracts.Dto;
using Rt_Schematic;
using RT_SafeInterfaceList;
using Xunit;

namespace Components.Tests
{
    public class PartSearchTests
    {
        /// <summary>Answers each dialog as told and keeps the last view model it was shown.</summary>
        private class Dialogs : IModalDialogService
        {
            /// <summary>
            /// Set to false to make every dialog count as cancelled.
            /// </summary>
            public bool Accept = true;
            /// <summary>
            /// Tests read this to inspect the view model of the last dialog.
            /// </summary>
            public object Shown;

            public bool Open(object viewModel)
            {
                Shown = viewModel;
                return Accept;
            }
        }

        private readonly PluginHost host = new PluginHost();
        private readonly Dialogs dialogs = new Dialogs();
        private readonly PluginServerModule module;

        public PartSearchTests()
        {
            // The plug-in is loaded from the test's base directory; the cast exposes PartSearch
            // and Panel.
            module = (PluginServerModule)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "033_MelnotroEdpPartSearchPlugin.dll"));
            // Registered in ServiceContainer.Default so the plug-in's modal dialogs reach this
            // object.
            ServiceContainer.Default.RegisterService(dialogs);
            var catalogue = new PartCatalogue();
            catalogue.Parts.Add(Part("Yageo", "RC0603-10K", "Res 10k 0603", ("Digi", "311-10K"), ("Mouser", "603-10K")));
            catalogue.Parts.Add(Part("Murata", "GRM-1U", "Cap 1u 0603", ("Digi", "490-1U")));
            // PartManager is static, so each test instance sets it again.
            PartSearchViewModel.PartManager = catalogue;
        }

        /// <summary>
        /// Builds a manufacturer part with one SupplierLink for each (supplier, number) pair.
        /// </summary>
        private static ManufacturerPart Part(string manufacturer, string number, string description, params (string Supplier, string Number)[] links) =>
            new ManufacturerPart
            {
                Manufacturer = manufacturer, PartNumber = number, Description = description,
                SupplierLinks = links.Select(l => new SupplierLink { SupplierName = l.Supplier, SupplierPartNumber = l.Number }).ToList()
            };

        /// <summary>
        /// Reads one named value from a pipe-separated parameter string; the tests expect null for
        /// a name that is not present.
        /// </summary>
        private static string Value(string parameters, string name)
        {
            var value = (string)null;
            DXP.Utils.GetParamterValue(parameters, name, ref value);
            return value;
        }

        [Fact]
        public void SupplierLinksOfADatabaseComponentAreLookedUpEditedAndRenumbered()
        {
            // Links 1 and 3 are filled, link 2 has an empty supplier, index 4 is missing, and link
            // 5 names the other catalogue part.
            var ok = module.PartSearch.EditSupplierLinksDB(
                "Name=R1|Supplier 1=Digi|Supplier Part Number 1=311-10K|Supplier 2=|Supplier Part Number 2=X|Supplier 3=Mouser|Supplier Part Number 3=603-10K" +
                "|Supplier 5=Digi|Supplier Part Number 5=490-1U", out var output);

            Assert.True(ok);
            var dialog = (EditSupplierLinksDialogViewModel)dialogs.Shown;
            Assert.Equal("Supplier Links for R1", dialog.Caption);
            // Only one part is expected, so link 5, after the gap at index 4, is not looked up.
            var part = Assert.Single(dialog.Editor.Parts);
            Assert.Equal("RC0603-10K", part.PartNumber);
            // The output is renumbered without gaps: the empty link 2 is dropped, link 3 becomes
            // link 2, and no Supplier 3 remains.
            Assert.Equal("Mouser", Value(output, "Supplier 2"));
            Assert.Equal("603-10K", Value(output, "Supplier Part Number 2"));
            Assert.Null(Value(output, "Supplier 3"));
        }

        [Fact]
        public void ACancelledSupplierLinksDialogGivesNothing()
        {
            // From here on the dialog service cancels.
            dialogs.Accept = false;

            Assert.False(module.PartSearch.EditSupplierLinksDB("Name=R1|Supplier 1=Digi|Supplier Part Number 1=UNKNOWN", out var output));
            // A cancelled dialog leaves output as an empty string, not null.
            Assert.Equal(string.Empty, output);
            // The unknown number matches no catalogue part, so the editor's single part has no
            // part number.
            Assert.Null(((EditSupplierLinksDialogViewModel)dialogs.Shown).Editor.Parts.Single().PartNumber);
        }

        [Fact]
        public void SearchBySupplierPartNumberFindsTheLinkOrNothing()
        {
            // Matching ignores case in both the supplier name and the number.
            Assert.Equal("490-1U", module.PartSearch.SearchBySupplierPartNumber("digi", "490-1u").GetSupplierPartNumber());
            Assert.Null(module.PartSearch.SearchBySupplierPartNumber("Digi", "NOPE"));
        }

        [Fact]
        public void BatchLookUpReadsTheSupplierParametersOfManagedComponentsOnly()
        {
            // Builds a schematic component whose iterator yields three parameters, two of which
            // form supplier link 1, with the given item GUID and unique id.
            ISch_Component Component(string itemGuid, string uniqueId)
            {
                var parameters = new[] { ("Supplier 1", "Digi"), ("Supplier Part Number 1", "490-1U"), ("Comment", "1u") }.Select(p =>
                {
                    var parameter = HostObject.Create<ISch_Parameter>();
                    HostObject.Answer(parameter, "GetState_Name", p.Item1);
                    HostObject.Answer(parameter, "GetState_Text", p.Item2);
                    return parameter;
                }).ToArray();
                var iterator = HostObject.Create<ISch_Iterator>();
                var next = 0;
                // FirstSchObject resets the shared index, so the parameters can be walked more
                // than once.
                HostObject.Answer(iterator, "FirstSchObject", a => parameters[next = 0]);
                // NextSchObject returns null past the last parameter, which ends a walk.
                HostObject.Answer(iterator, "NextSchObject", a => ++next < parameters.Length ? parameters[next] : null);
                var component = HostObject.Create<ISch_Component>();
                HostObject.Answer(component, "SchIterator_Create", iterator);
                HostObject.Answer(component, "GetState_ItemGUID", itemGuid);
                HostObject.Answer(component, "GetState_UniqueId", uniqueId);
                return component;
            }

            // The second component has an empty item GUID, so it does not count as managed.
            var components = new object[] { Component("I1", "U1"), Component("", "U2") };
            var list = HostObject.Create<ISafeInterfaceList>();
            HostObject.Answer(list, "GetCount", components.Length);
            // GetItem reads its index from the first argument.
            HostObject.Answer(list, "GetItem", a => components[(int)a[0]]);

            var links = module.PartSearch.BatchGetSupplierLinksForManagedComponents(list);

            Assert.Equal("490-1U", links.GetSupplierParts("U1").GetSupplierPart(0).GetSupplierPartNumber());
            // The unmanaged component's parameters are not read, so it has no supplier parts.
            Assert.Equal(0, links.GetSupplierParts("U2").GetCount());
        }

        [Fact]
        public void AnAcquisitionRequestIsRedeemedOnce()
        {
            var manager = (IPartSearchManager)module.PartSearch;
            // The request stores the part and returns an id for redeeming it later.
            var requestId = manager.PutAcquisitionRequest(new ManufacturerPart { PartNumber = "GRM-1U" });

            Assert.Equal("GRM-1U", manager.GetPartByAcquisitionRequest(requestId).SelectedPart.PartNumber);
            // Redeeming the same id a second time fails.
            Assert.False(manager.GetPartByAcquisitionRequest(requestId).IsSuccess);
        }

        [Fact]
        public void TheHostsPartSearchShowsThePanelWithTheFoundParts()
        {
            module.PartSearch.Search("0603");

            // Both catalogue parts mention 0603, and the panel lists them in catalogue order.
            Assert.Equal(new[] { "RC0603-10K", "GRM-1U" }, module.Panel.FoundParts.Select(p => p.Data.PartNumber));
        }
    }
}
