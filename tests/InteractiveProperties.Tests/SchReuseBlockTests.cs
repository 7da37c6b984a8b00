/*
 * Checks reuse block updates against a vault built from host objects and from real files in a
 * per-test temporary folder. The vault answers the new revision with a block whose one child link,
 * marked by ReferenceLink in lower case, leads to a child revision holding a main sheet and a zip.
 * Downloads return the files written into the cache. The update copies the zip's sheet read-only
 * under the project's managed folder. Dispose therefore clears read-only flags before deleting.
 * The helper's file name rule is also checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Interop;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.Interfaces.SchematicInterfaces;
using Rt_EDMS;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Xunit;

namespace InteractiveProperties.Tests
{
    [Collection("SCH")]
    public class SchReuseBlockTests : IDisposable
    {
        private const string ReferenceLink = "A8173F12-90AC-4386-8F71-D0579B76094F";
        /// <summary>
        /// A fresh folder for each test, since xUnit makes a new class instance per test; Dispose
        /// removes it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "reuse-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // There is nothing to clean when a test never made the folder.
            if (!Directory.Exists(root))
                return;
            // Directory.Delete fails on read-only files, so their attributes are reset first.
            foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(root, true);
        }

        /// <summary>
        /// The remote name and the only version's UUID are both uuid. Whichever one the download
        /// passes, "main" gets the main sheet and anything else gets the archive.
        /// </summary>
        private static IULB_File VaultFile(string uuid)
        {
            var version = HostObject.Create<IULB_FileVersion>();
            HostObject.Answer(version, "GetUUID", uuid);
            var file = HostObject.Create<IULB_File>();
            HostObject.Answer(file, "GetRemoteFileName", uuid);
            HostObject.Answer(file, "GetFileVersions", new[] { version });
            return file;
        }

        /// <summary>
        /// A vault whose block revision links one reference revision with the block's main sheet
        /// and its SubDocuments.zip, which the test builds.
        /// </summary>
        private IEDMS_Vault Vault(string cache)
        {
            Directory.CreateDirectory(cache);
            var main = Path.Combine(cache, "Block.SchDoc");
            File.WriteAllText(main, "main");
            var archive = Path.Combine(cache, "SubDocuments.zip");
            // The zip holds one entry, Power.SchDoc, with known text that the test reads back
            // later.
            using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("Power.SchDoc").Open()))
                writer.Write("power sheet");

            var cached = HostObject.Create<IULB_ItemRevision>();
            HostObject.Answer(cached, "GetCachePath", cache);
            var link = HostObject.Create<IULB_ItemRevisionLink>();
            // The link type GUID is empty, and only LinkSubTypeGUID answers, with ReferenceLink in
            // lower case; every other parameter name gives null.
            HostObject.Answer(link, "GetLinkTypeGUID", "");
            HostObject.Answer(link, "GetParameterByName", a => (string)a[0] == "LinkSubTypeGUID" ? ReferenceLink.ToLowerInvariant() : null);
            HostObject.Answer(link, "GetChildItemRevisionGUID", "CHILD");
            HostObject.Answer(link, "get_LinkedRevision", cached);

            var block = HostObject.Create<IULB_ItemRevision>();
            // The async results are already-completed tasks, so awaiting them never waits.
            HostObject.Answer(block, "GetChildItemRevisionLinks", Task.FromResult(new EDM_TaskResult<IULB_ItemRevisionLink[]>(new[] { link })));
            var child = HostObject.Create<IULB_ItemRevision>();
            HostObject.Answer(child, "GetFiles", Task.FromResult(new EDM_TaskResult<IULB_File[]>(new[] { VaultFile("main"), VaultFile("zip") })));

            var vault = HostObject.Create<IEDMS_Vault>();
            HostObject.Answer(vault, "GetFileTypes", new IEDMS_FileType[0]);
            // Only "REV2" and "CHILD" resolve: REV2 is the revision the update asks for, and CHILD
            // is the revision the link points to.
            HostObject.Answer(vault, "GetULBItemRevision", a => (string)a[0] == "REV2" ? block : (string)a[0] == "CHILD" ? child : null);
            HostObject.Answer(vault, "DownloadAsync", a => Task.FromResult(new EDM_TaskResult<string>((string)a[0] == "main" ? main : archive)));
            return vault;
        }

        [Fact]
        public async Task UpdatingAReuseBlockUnzipsItsSubDocumentsIntoTheProjectsManagedFolder()
        {
            SchHost.Start();

            // The block placed on the sheet: the primitive the panel shows and the reuse block the update changes.
            var placed = HostObject.Create<ISch_SchematicBlock>(typeof(ISchematicReuseBlock), typeof(IBasicContainer));
            HostObject.Answer(placed, "GetState_ObjectId", (TObjectId)112);
            // The block starts on REV1, and the update moves it to REV2.
            HostObject.Answer(placed, "GetState_BlockItemRevisionGUID", "REV1");
            var sheet = HostObject.Create<ISch_Document>();
            HostObject.Answer(sheet, "GetState_DocumentName", Path.Combine(root, "Sheet1.SchDoc"));
            HostObject.Answer(placed, "GetState_OwnerSchDocument", sheet);

            var instances = HostObject.Create<IReuseBlockInstancesInfo>();
            // The instances info reports one reuse block, which is the placed block.
            HostObject.Answer(instances, "ReuseBlocksCount", 1);
            HostObject.Answer(instances, "ReuseBlock", placed);
            HostObject.Answer(SchHost.Server, "GetReuseBlocksInstancesInfo", instances);

            var project = HostObject.Create<IProject>();
            // The project file sits in root, and the test expects the managed folder beside it.
            HostObject.Answer(project, "DM_ProjectFullPath", Path.Combine(root, "Board.PrjPcb"));
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_Project", project);
            var workspace = HostObject.Create<RT_ClientServerInterface.IDXPWorkSpace>(typeof(IWorkspace));
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", document);
            HostObject.Answer(SchHost.Client, "GetDXPWorkspace", workspace);

            var vaults = HostObject.Create<IEDMS_VaultManager>();
            // Any vault GUID gets this same vault.
            HostObject.Answer(vaults, "GetInstalledVaultByGUID", Vault(Path.Combine(root, "cache")));
            var vaultHelper = HostObject.Create<IVaultHelperService>();
            HostObject.Answer(vaultHelper, "GetVaultManager", vaults);

            var dataObject = Assert.IsAssignableFrom<IReuseBlockVaultSourceDataObject>(SchParameterTests.Factory().CreateDataObjectFromExternalObject(placed));
            ((SchSchematicBlockDataObject)dataObject).Initialize();

            var update = new UpdateReuseBlockItemRevisionData { VaultGuid = "V", ItemGuid = "I", RevisionGuid = "REV2" };
            await dataObject.UpdateToVaultItemRevision(vaultHelper, update, 1);

            // The main sheet stays in the cache; the unzipped sheet is copied read-only under the revision.
            var copied = Path.Combine(root, @"Managed\ReuseBlocks", "REV2", "Power.SchDoc");
            Assert.Equal("power sheet", File.ReadAllText(copied));
            Assert.True(File.GetAttributes(copied).HasFlag(FileAttributes.ReadOnly));
            Assert.False(File.Exists(Path.Combine(root, @"Managed\ReuseBlocks", "REV2", "Block.SchDoc")));
            // MainFilePath points at the main sheet in the cache, not at a copy.
            Assert.Equal(Path.Combine(root, "cache", "Block.SchDoc"), ((ISchematicReuseBlock)placed).MainFilePath);
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, SchHost.Messages);

            // A second update to the same revision unzips again over the cached sub documents.
            await dataObject.UpdateToVaultItemRevision(vaultHelper, update, 1);
            // The extraction folder is SubDocuments, beside the zip in the cache.
            Assert.Equal("power sheet", File.ReadAllText(Path.Combine(root, "cache", "SubDocuments", "Power.SchDoc")));
        }

        [Fact]
        public void ABlockNameWithCharactersAFileNameCannotHoldIsNotValid()
        {
            // A name containing a path separator is rejected, and so is an empty name.
            Assert.True(SchReuseBlockHelper.IsValidFileName("PSU"));
            Assert.False(SchReuseBlockHelper.IsValidFileName("PSU/1"));
            Assert.False(SchReuseBlockHelper.IsValidFileName(""));
        }
    }
}
