/*
 * Tests two vault views: the reusable-block section, which looks up a block's revision through the
 * vault helper service, and the Source row, which names where the selected components come from.
 * Both run against host objects set up with HostObject.Answer, so each test states exactly which
 * vault, manager and revision exist. SourceOf creates the Source row's view model by reflection
 * from its full type name, so renaming or moving that type breaks the tests at run time rather
 * than at compile time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Interop;
using InteractiveProperties.Providers.SCH.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.ReusableBlockInfos;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.Interfaces.VaultService;
using Rt_EDMS;
using Xunit;

namespace InteractiveProperties.Tests
{
    [Collection("SCH")]
    public class SchVaultSourceTests
    {
        /// <summary>
        /// Minimal placed block: only VaultGUID and IsValid vary per test, and the item, revision,
        /// library name and read-only flag are fixed.
        /// </summary>
        private class PlacedBlock : BaseDataObject, IVaultSourceDataObject
        {
            public string VaultGUID { get; set; }
            public string ItemGUID => "{ITEM}";
            public string RevisionGUID => "{REV}";
            public string DesignItemId { get; set; }
            public string SourceLibraryName => "Filters.SchLib";
            public bool VaultSourceReadOnly => false;
            public bool IsValid { get; set; } = true;
            /// <summary>
            /// Reports the IsValid flag, so a test can make one block in the selection invalid.
            /// </summary>
            public bool IsValidObject() => IsValid;
        }

        /// <summary>The "Source" row for the selection, with one installed vault, {V1}.</summary>
        private static string SourceOf(params PlacedBlock[] selection)
        {
            // Only vault {V1} is installed: the manager answers null for any other GUID, which is
            // how {V2} counts as not installed.
            var vault = HostObject.Create<IEDMS_Vault>();
            HostObject.Answer(vault, "GetVaultGUID", "{V1}");
            HostObject.Answer(vault, "GetHRID", "Company Vault");
            var manager = HostObject.Create<IEDMS_VaultManager>();
            HostObject.Answer(manager, "GetInstalledVaultByGUID", args => (string)args[0] == "{V1}" ? vault : null);
            var vaultHelperService = HostObject.Create<IVaultHelperService>();
            HostObject.Answer(vaultHelperService, "GetVaultManager", manager);

            var type = typeof(SchPropertiesSharedData).Assembly.GetType("InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels.VaultSourceViewModel");
            // The arguments follow the view model's constructor order: the selection as a
            // read-only list, shared data for the SCH kind, then the vault helper.
            var row = Activator.CreateInstance(type, (IReadOnlyList<IVaultSourceDataObject>)selection, new SchPropertiesSharedData("SCH"), vaultHelperService);
            return ((IComponentSource)type.GetProperty("SelectedSource").GetValue(row)).Name;
        }

        /// <summary>
        /// Supplies the revisions the section reads on each load; the test swaps ItemRevisions
        /// between loads.
        /// </summary>
        private class PlacedComponents : IReuseBlockSource
        {
            public IEnumerable<IVaultItemRevision> ItemRevisions { get; set; }
        }

        [Fact]
        public async Task AComponentsReuseBlockSectionIsAvailableOnlyOnceTheVaultHoldsTheBlocksRevision()
        {
            var vault = HostObject.Create<IEDMS_Vault>();
            var manager = HostObject.Create<IEDMS_VaultManager>();
            HostObject.Answer(manager, "GetInstalledVaultByGUID", args => (string)args[0] == "{V1}" ? vault : null);
            var revision = HostObject.Create<IULB_ItemRevision>();
            HostObject.Answer(revision, "GetHRID", "BLOCK-001");
            var vaultHelperService = HostObject.Create<IVaultHelperService>();
            HostObject.Answer(vaultHelperService, "GetVaultManager", manager);
            // The revision GUID is the second argument; only {R1} resolves, to a revision whose
            // HRID is BLOCK-001.
            HostObject.Answer(vaultHelperService, "GetItemRevisionByGuid", args => (string)args[1] == "{R1}" ? revision : null);
            var components = new PlacedComponents();
            var section = new ReusableBlockViewModel(components, null, vaultHelperService);

            // The component view model marks the section loading from the start of its reload.
            section.IsLoading = true;
            components.ItemRevisions = new[] { new ReusableBlockInfo(null, null) { VaultGUID = "{V1}", ItemGUID = "{I1}", RevisionGUID = "{R1}" } };
            await section.LoadDataAsync();
            // LoadDataAsync leaves IsLoading as it found it, so this pins that the section never
            // clears the flag itself.
            Assert.True(section.IsLoading);
            Assert.True(section.IsReusableBlockInfoAvailable);
            Assert.Equal("BLOCK-001", section.RevisionHrid);

            // A revision the vault no longer holds leaves the section unavailable.
            components.ItemRevisions = new[] { new ReusableBlockInfo(null, null) { VaultGUID = "{V1}", ItemGUID = "{I1}", RevisionGUID = "{R2}" } };
            // Same vault and item, but revision {R2}, which the helper answers with null.
            await section.LoadDataAsync();
            Assert.False(section.IsReusableBlockInfoAvailable);
        }

        [Fact]
        public void TheSourceRowNamesTheInstalledVaultElseTheLibraryElseUnknown()
        {
            // Both blocks are in the installed {V1}, so the row shows the vault's HRID.
            Assert.Equal("Company Vault", SourceOf(new PlacedBlock { VaultGUID = "{V1}" }, new PlacedBlock { VaultGUID = "{V1}" }));
            // The blocks are split between {V1} and {V2}, so the row falls back to
            // SourceLibraryName.
            Assert.Equal("Filters.SchLib", SourceOf(new PlacedBlock { VaultGUID = "{V1}" }, new PlacedBlock { VaultGUID = "{V2}" }));
            // A lone block in the uninstalled {V2} also falls back to the library name.
            Assert.Equal("Filters.SchLib", SourceOf(new PlacedBlock { VaultGUID = "{V2}" }));
            // One invalid block gives <Unknown Library>, even though every block shares an
            // installed vault.
            Assert.Equal("<Unknown Library>", SourceOf(new PlacedBlock { VaultGUID = "{V1}" }, new PlacedBlock { VaultGUID = "{V1}", IsValid = false }));
        }
    }
}
