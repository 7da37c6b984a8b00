/*
 * Checks the supply chain and issues sections of a schematic component's view. Each test uses a
 * Selection object that answers both as component data provider and as supply chain data source.
 * The supply chain test loads the part search plugin, reaches the view model's inner model and
 * inspects the descriptors it was asked to load. The issues test scripts the host's options and
 * vault GUID, serves health requests into a list, and counts which selections actually reach the
 * server. WaitFor polls because issues arrive in the background.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DXP;
using Host;
using Interop;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp.PartSearch.Views.SupplyChain.ViewModels;
using Melnotro.Edp.SupplyChain.Contracts;
using Xunit;

namespace Components.Tests
{
    /// <summary>The supply chain and health sections of the schematic component's view (115).</summary>
    public class SchComponentSectionsTests
    {
        /// <summary>The selected components as the sections ask about them.</summary>
        private class Selection : ISchComponentDataProvider, ISupplyChainDataSource
        {
            /// <summary>
            /// A default selection is a single component from the vault; tests change Count or
            /// Source to make it ineligible.
            /// </summary>
            public int Count { get; set; } = 1;
            public ComponentSource Source { get; set; } = ComponentSource.Vault;
            public SchParameterWrapperCollection Parameters => null;
            public string VaultGUID { get; set; }
            public string ItemGUID { get; set; }
            public string RevisionGUID { get; set; }
            public int GetDataObjectsCount() => Count;
            public string GetFirstComponentVaultGuid() => VaultGUID;
            public string GetFirstComponentItemGuid() => ItemGUID;
            public ComponentSource GetFirstComponentSource() => Source;
        }

        /// <summary>
        /// Polls up to 100 times, 50 ms apart, so it gives up after about five seconds without
        /// failing; the assertions that follow report any timeout.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
        }

        [Fact]
        public void SupplyChainLoadsTheVaultRevisionOnceAndThePartByParametersWhenUnmanaged()
        {
            var host = new PluginHost();
            // The supply chain view model needs the part search server that this plugin provides;
            // SupplyChainNeedsThePartSearchServer shows that construction fails without it.
            host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "033_MelnotroEdpPartSearchPlugin.dll"));
            var selection = new Selection { VaultGUID = "V1", ItemGUID = "I1", RevisionGUID = "R1" };
            var supplyChain = new SchSupplyChainViewModel(selection);
            var inner = (SupplyChainViewModel_IPP)supplyChain.InnerModel;

            supplyChain.ReloadAsync().Wait();
            // A second reload with the same vault, item and revision GUIDs must not load again, so
            // exactly one managed descriptor is expected.
            supplyChain.ReloadAsync().Wait();
            Assert.Equal(new ManagedDesignComponentDescriptor("V1", "I1", "R1"), Assert.Single(inner.LoadedDescriptors));

            // With no revision GUID the part counts as unmanaged, and the next reload adds a
            // descriptor built from parameters, which are empty here.
            selection.RevisionGUID = "";
            supplyChain.ReloadAsync().Wait();
            Assert.Equal(2, inner.LoadedDescriptors.Count);
            Assert.Empty(Assert.IsType<UnmanagedDesignComponentDescriptor>(inner.LoadedDescriptors[1]).Parameters);
        }

        [Fact]
        public void SupplyChainNeedsThePartSearchServer()
        {
            new PluginHost();
            // Assert.Throws matches the exact type, so a plain Exception is expected when no part
            // search server is loaded.
            Assert.Throws<Exception>(() => new SchSupplyChainViewModel(new Selection()));
        }

        [Fact]
        public void IssuesAreShownForOneVaultPartOnly()
        {
            new PluginHost();
            var options = GlobalVars.Client.GetInternalOptions();
            // Only the LibraryHealth option exists, and it reads as true; this turns the issues
            // section on.
            HostObject.Answer(options, "OptionExists", args => (string)args[0] == "LibraryHealth");
            HostObject.Answer(options, "ReadBoolean", true);
            HostObject.Answer(GlobalVars.Client.GetDXPServerManager().GetEnterpriseVault(), "GetVaultGUID", Guid.NewGuid().ToString());
            var requests = new List<string>();
            // The requests list collects what the health server receives while this block runs.
            using (ComponentHealthTests.Serve(requests))
            {
                var issues = new SchComponentIssuesViewModel(new Selection { ItemGUID = "C1" });
                issues.Reload();
                WaitFor(() => issues.HasIssues);
                var area = Assert.Single(issues.ComponentIssues);
                Assert.Equal("NoFootprint", Assert.Single(area.Issues).Name);

                // A library component and a two-component selection are both reloaded too, but
                // neither should reach the server, so only C1's two reloads are counted.
                new SchComponentIssuesViewModel(new Selection { ItemGUID = "C2", Source = ComponentSource.Library }).Reload();
                new SchComponentIssuesViewModel(new Selection { ItemGUID = "C3", Count = 2 }).Reload();
                issues.Reload();
                WaitFor(() => requests.Count == 2);
                // Checked again because WaitFor returns without failing when time runs out.
                Assert.Equal(2, requests.Count);
                Assert.All(requests, r => Assert.Contains("C1", r));
            }
        }
    }
}
