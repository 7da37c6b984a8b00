/*
 * Moves every reuse-block instance of a schematic project that is not yet on a chosen vault item
 * revision onto that revision, and builds and applies the name maps for a block's power objects.
 * The two public update overloads get instance info from either a schematic block or a reuse sheet
 * symbol and pass it to one private worker. The worker asks for confirmation and collects earlier
 * file-name mappings. It then downloads the revision's linked files, unpacking any bundled
 * sub-document archive, and copies them read-only into a per-revision folder under the project.
 * Finally, inside a domain method call, it writes the new mappings and vault identifiers onto each
 * out-of-date instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.Interfaces.SchematicInterfaces;
using DXP;
using RT_Workspace;
using Rt_EDMS;
using Rt_Schematic;
using SCHInterfaces;
using static Rt_EDMS.EDMS_TYPES;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers
{
    /// <summary>
    /// Holds no instance state; every member is static.
    /// </summary>
    public class SchReuseBlockHelper
    {
        /// <summary>
        /// Computed once; IsValidFileName checks each character of a name against this set.
        /// </summary>
        private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();
        /// <summary>
        /// Among a link's downloaded files, the first whose name ends with this is unpacked into
        /// the SubDocuments folder beside it.
        /// </summary>
        private const string ReuseModelSubDocumentsArchiveFileName = "SubDocuments.zip";
        private const string ReuseModelSubDocumentsFolderName = "SubDocuments";
        /// <summary>
        /// Compared case-insensitively with vault file type descriptions to find the file type that
        /// downloaded files are assigned to.
        /// </summary>
        private const string ReleasedFileTypeFolderName = "Released";
        /// <summary>
        /// Combined with the project directory and the revision GUID, so each revision gets its own
        /// folder, e.g. &lt;project dir&gt;\Managed\ReuseBlocks\&lt;revision guid&gt;.
        /// </summary>
        private const string ReuseSheetsFolderPattern = @"Managed\ReuseBlocks";

        /// <summary>
        /// If SchHelper returns no data-model utils, the info is null and the worker returns
        /// without changing anything.
        /// </summary>
        public static async Task UpdateToVaultItemRevision(IVaultHelperService vaultHelperService, UpdateReuseBlockItemRevisionData updateData,
            ISch_SchematicBlock schematicBlock, SchGraphicalObjectDataObject dataObject, int selectedObjectsCount)
        {
            var reuseBlockInstancesInfo = SchHelper.GetSchDataModelUtils()?.GetReuseBlocksInstancesInfo(schematicBlock, updateData.RevisionGuid);
            await UpdateToVaultItemRevision(vaultHelperService, updateData, reuseBlockInstancesInfo, dataObject, selectedObjectsCount);
        }

        public static async Task UpdateToVaultItemRevision(IVaultHelperService vaultHelperService, UpdateReuseBlockItemRevisionData updateData,
            ISch_ReuseSheetSymbol reuseSheetSymbol, SchGraphicalObjectDataObject dataObject, int selectedObjectsCount)
        {
            var reuseBlockInstancesInfo = SchHelper.GetSchDataModelUtils()?.GetReuseBlocksInstancesInfo(reuseSheetSymbol, updateData.RevisionGuid);
            await UpdateToVaultItemRevision(vaultHelperService, updateData, reuseBlockInstancesInfo, dataObject, selectedObjectsCount);
        }

        /// <summary>
        /// The whole update ends early, with nothing changed, when there are no instances, the user
        /// declines, every instance already has the revision, the vault is not installed, or
        /// nothing is downloaded.
        /// </summary>
        private static async Task UpdateToVaultItemRevision(IVaultHelperService vaultHelperService, UpdateReuseBlockItemRevisionData updateData,
            IReuseBlockInstancesInfo reuseBlockInstancesInfo, SchGraphicalObjectDataObject dataObject, int selectedObjectsCount)
        {
            // Null info counts as zero instances.
            var sameBlockInstancesCount = reuseBlockInstancesInfo?.ReuseBlocksCount() ?? 0;
            if (sameBlockInstancesCount == 0)
            {
                return;
            }
            var blockName = (dataObject as IReuseBlockDataObject)?.ReuseBlockName;
            // The prompt appears only when the project holds more instances than were selected,
            // e.g. 3 instances with 1 selected; answering No cancels before anything is written.
            if (sameBlockInstancesCount > selectedObjectsCount &&
                !Utils.ConfirmNoYes($"There are other instances of the Reuse Block(s) {blockName} in your project that will be updated automatically. Do you want to continue?"))
            {
                return;
            }

            //collect valid mapping from previously downloaded files
            var existingMappings = new Dictionary<string, string>();
            // The text holds newline-separated "original=new" lines; each line is split on '='
            // into a key and a value.
            var fileMappingContent = reuseBlockInstancesInfo.GetLatestRevisionFileMappings();
            if (!string.IsNullOrEmpty(fileMappingContent))
            {
                var fileMappingLines = fileMappingContent.Split('\n');
                foreach (var fileMapping in fileMappingLines)
                {
                    var mappingItems = fileMapping.Split('=');
                    existingMappings.Add(mappingItems[0], mappingItems[1]);
                }
            }

            //update block instances that does not share latest revision yet 
            var reuseBlocks = new List<ISch_GraphicalObject>(sameBlockInstancesCount);
            // Instances whose item revision GUID already equals the target, ignoring case, are
            // skipped; each remaining one receives the latest mapping text and is collected.
            for (var i = 0; i < sameBlockInstancesCount; i++)
            {
                var reuseBlock = reuseBlockInstancesInfo.ReuseBlock(i);
                if (reuseBlock.GetState_BlockItemRevisionGUID().Equals(updateData.RevisionGuid, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                reuseBlock.SetRevisionFileMappings(fileMappingContent);
                reuseBlocks.Add(reuseBlock as ISch_GraphicalObject);
            }
            if (reuseBlocks.Count == 0)
            {
                return;
            }

            //collect reuse sheets of the block instances
            var reuseSheetCount = reuseBlockInstancesInfo.ReuseBlockSheetsCount();
            // Each reuse sheet file name is mapped to itself unless a mapping already exists, so
            // the copier keeps those sheets under their own names instead of choosing new ones.
            for (var i = 0; i < reuseSheetCount; i++)
            {
                var reuseSheet = Path.GetFileName(reuseBlockInstancesInfo.ReuseBlockSheet(i));
                existingMappings.TryAdd(reuseSheet, reuseSheet);
            }

            //connect to vault and get existing files
            var vault = vaultHelperService.GetVaultManager().GetInstalledVaultByGUID(updateData.VaultGuid);
            if (vault == null)
            {
                return;
            }

            // The first path in this list later becomes the main file of every updated instance.
            var downloadedFiles = await GetDocumentsFromVault(vault, updateData.RevisionGuid);
            if (downloadedFiles.Count == 0)
            {
                return;
            }

            Dictionary<string, string> fileMappings = null;
            // The project comes from the first collected instance; without a project no files are
            // copied, fileMappings stays null, and the instances only lose their old mappings
            // while still getting the new main file and identifiers.
            var project = SchHelper.GetProject((reuseBlocks.First() as IBasicContainer)!);
            if (project != null)
            {
                // The last argument makes the copier skip index 0, the main file, unless the
                // instance info asks for the main file to be copied as well.
                fileMappings = CopySheetFilesAndCollectFileNamesMappings(project, downloadedFiles,
                    existingMappings, updateData.RevisionGuid, blockName, !reuseBlockInstancesInfo.CopyMainFileToReuseFolder());
            }
            // All writes to the instances happen inside this callback, which is passed to
            // InvokeDomainMethod together with the affected objects.
            dataObject.InvokeDomainMethod(reuseBlocks, () =>
            {
                foreach (ISchematicReuseBlock reuseBlock in reuseBlocks.Cast<ISchematicReuseBlock>())
                {
                    // Clearing first ensures that mappings from the previous revision do not
                    // survive alongside the new ones.
                    reuseBlock.ClearDocumentFileNameMapping();
                    if (fileMappings != null)
                    {
                        foreach (var fileMapping in fileMappings)
                        {
                            reuseBlock.AddDocumentFileNameMapping(fileMapping.Key, fileMapping.Value);
                        }
                    }

                    // Points at the downloaded location of the first file, not at a copy in the
                    // reuse folder.
                    reuseBlock.MainFilePath = downloadedFiles[0];
                    reuseBlock.SetState_DesignItemId(updateData.RevisionHrid);
                    reuseBlock.SetState_BlockVaultGUID(updateData.VaultGuid);
                    reuseBlock.SetState_BlockItemGUID(updateData.ItemGuid);
                    reuseBlock.SetState_RevisionGUID(updateData.RevisionGuid);
                    reuseBlock.SetState_SchSnippetItemGUID(updateData.SchSnippetItemGuid);
                    reuseBlock.SetState_SchSnippetItemRevisionGUID(updateData.SchSnippetRevisionGuid);
                    reuseBlock.SetState_PcbSnippetItemGUID(updateData.PcbSnippetItemGuid);
                    reuseBlock.SetState_PcbSnippetItemRevisionGUID(updateData.PcbSnippetRevisionGuid);
                }
            });
        }

        /// <summary>
        /// Finds the block revision, walks its primary child links in link-index order, and
        /// downloads each supported link's files into that linked revision's cache path; it returns
        /// those paths in order, each link's followed by its extracted sub-documents, or an empty
        /// list when the revision is not found.
        /// </summary>
        private static async Task<List<string>> GetDocumentsFromVault(IEDMS_Vault vault, string blockRevisionGuid)
        {
            // May be null; in that case downloaded files are not assigned to any file type.
            var releasedFileType = vault.GetFileTypes()?.FirstOrDefault(x => ReleasedFileTypeFolderName.Equals(x.GetFileTypeDescription(), StringComparison.OrdinalIgnoreCase));
            var releasedFileTypeId = releasedFileType?.GetFileTypeId();
            if (vault.GetULBItemRevision(blockRevisionGuid) is not IULB_ItemRevision itemRevision)
            {
                return new List<string>();
            }

            //reference link
            var getLinksResult = await itemRevision.GetChildItemRevisionLinks(EDMD_ULB_SUBITEMS_API_LEVEL.EDMD_ULB_SUBITEMS_API_LEVEL_PRIMARY);
            var topLevelLinks = getLinksResult?.OutputData != null ? new List<IULB_ItemRevisionLink>(getLinksResult.OutputData) : [];
            // Sorting by link index fixes the download order, which decides which file comes first
            // and therefore becomes the main file.
            topLevelLinks.Sort((a, b) => a.GetLinkIndex().CompareTo(b.GetLinkIndex()));

            var fileList = new List<string>();
            foreach (var revisionLink in topLevelLinks)
            {
                if (!IsSupportedLinkType(revisionLink))
                {
                    continue;
                }

                // Taken before the download starts and later passed to GetFilesFileType together
                // with the released type id.
                DateTimeOffset downloadFileCheckTime = DateTimeOffset.UtcNow;
                var files = await DownloadFromVault(vault, revisionLink.GetChildItemRevisionGUID(), revisionLink.LinkedRevision.GetCachePath());

                //DownloadAsync call EnsureCachedFilesAreDownloadedAsync API which does not have knowledge about which document is downloaded
                //in directory file type specification
                var filesFileType = releasedFileTypeId != null ? vault.GetFilesFileType(releasedFileTypeId, downloadFileCheckTime) : null;
                if (filesFileType != null)
                {
                    // Files are assigned to the file type in parallel.
                    files?.AsParallel().ForAll(fileName => filesFileType.AssignFileToFileType(fileName));
                }

                if (files != null)
                {
                    // Null or empty download results are dropped here.
                    fileList.AddRange(files.Where(x => !string.IsNullOrEmpty(x)).ToList());

                    //add up zipped sub documents
                    ExtractFromArchive(files.FirstOrDefault(x => x != null && x.EndsWith(ReuseModelSubDocumentsArchiveFileName, StringComparison.OrdinalIgnoreCase)), fileList);
                }
            }

            return fileList;
        }

        /// <summary>
        /// Returns null when the child revision is missing and an empty array when it has no files;
        /// otherwise it returns one DownloadAsync result for each file that has a remote name and
        /// at least one version.
        /// </summary>
        private static async Task<string[]> DownloadFromVault(IEDMS_Vault vault, string childItemRevisionGuid, string tempDirectory)
        {
            if (vault.GetULBItemRevision(childItemRevisionGuid) is not IULB_ItemRevision childItemRevision)
            {
                return null;
            }

            var files = new List<string>();
            // get all revision files
            var files_Result = await childItemRevision.GetFiles(EDMD_ULB_VIEWTYPE.EDMD_ULB_VIEWTYPE_NORMAL);
            if (files_Result == null || files_Result.OutputData == null)
            {
                return files.ToArray();
            }

            var masterfiles = files_Result.OutputData;
            if (masterfiles.Length == 0)
            {
                return files.ToArray();
            }

            foreach (var masterfile in masterfiles)
            {
                if (masterfile == null || string.IsNullOrEmpty(masterfile.GetRemoteFileName()))
                    continue;
                // For each file, get the locations where it is stored.
                var fileVersions = masterfile.GetFileVersions();
                if (fileVersions == null || fileVersions.Length == 0)
                {
                    continue;
                }

                // The last entry of the version array is the one that is downloaded.
                var fileVersion = fileVersions.Last();
                if (fileVersion == null)
                {
                    continue;
                }
                var result = await vault.DownloadAsync(fileVersion.GetUUID(), tempDirectory, null, true, false);
                // OutputData is added as returned; the caller filters out empty entries.
                files.Add(result.OutputData);
            }

            return files.ToArray();
        }

        /// <summary>
        /// Accepts only links that have no link type GUID and whose LinkSubTypeGUID parameter
        /// equals the fixed GUID below, ignoring case.
        /// </summary>
        private static bool IsSupportedLinkType(IULB_ItemRevisionLink revisionLink)
        {
            if (revisionLink == null || !string.IsNullOrEmpty(revisionLink.GetLinkTypeGUID()))
            {
                return false;
            }

            //using Reference link at the moment
            return "A8173F12-90AC-4386-8F71-D0579B76094F".Equals(revisionLink.GetParameterByName("LinkSubTypeGUID"), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unpacks into a SubDocuments folder beside the archive, e.g. ...\cache\SubDocuments.zip
        /// into ...\cache\SubDocuments, then appends the folder's files to fileList.
        /// </summary>
        private static void ExtractFromArchive(string archiveFilePath, List<string> fileList)
        {
            if (string.IsNullOrEmpty(archiveFilePath) || fileList == null)
            {
                return;
            }
            var extractedTempPath = Path.Combine(Path.GetDirectoryName(archiveFilePath), ReuseModelSubDocumentsFolderName);
            Directory.CreateDirectory(extractedTempPath);
            using (var archive = ZipFile.OpenRead(archiveFilePath))
            {
                // Extraction does not overwrite files, so an entry already present in the
                // SubDocuments folder is removed first.
                foreach (var entry in archive.Entries)
                {
                    var entryPath = Path.Combine(extractedTempPath, entry.FullName);
                    if (File.Exists(entryPath))
                    {
                        File.Delete(entryPath);
                    }
                }
                archive.ExtractToDirectory(extractedTempPath);
            }
            // This lists only top-level files, so files left there by earlier extractions are
            // added as well, while entries in subfolders are not.
            fileList.AddRange(Directory.GetFiles(extractedTempPath));
        }

        /// <returns> mapping from original document name to updated document name </returns>
        private static Dictionary<string, string> CopySheetFilesAndCollectFileNamesMappings(IProject project, List<string> fileList,
            Dictionary<string, string> existingMapping, string blockRevisionGuid, string blockName, bool ignoreFirstFile)
        {
            // E.g. with ignoreFirstFile set and a one-file list, startIndex is 1 and the method
            // returns null.
            var startIndex = ignoreFirstFile ? 1 : 0; //main file should be the first file in the collection
            if (project == null || fileList.Count <= startIndex)
            {
                return null;
            }

            var projectDirectory = Path.GetDirectoryName(project.DM_ProjectFullPath());
            if (string.IsNullOrEmpty(projectDirectory))
            {
                return null;
            }

            var reuseSheetsDirectory = Path.Combine(projectDirectory, ReuseSheetsFolderPattern, blockRevisionGuid);
            if (!Directory.Exists(reuseSheetsDirectory))
            {
                Directory.CreateDirectory(reuseSheetsDirectory);
            }

            var fileNamesMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // A block name that is empty or contains invalid characters is dropped, so only
            // numbered names are used.
            if (!IsValidFileName(blockName))
            {
                blockName = null;
            }

            for (var i = startIndex; i < fileList.Count; i++)
            {
                var sptFile = fileList[i];
                var sptFileName = Path.GetFileName(sptFile);
                var sptFileExt = Path.GetExtension(sptFileName);
                var desFile = Path.Combine(reuseSheetsDirectory, sptFileName);
                string newFileName = null;
                //has registered name mapping in previous download
                if (existingMapping?.TryGetValue(sptFileName, out newFileName) != true)
                {
                    var document = project.DM_GetDocumentFromName(sptFileName);
                    // A rename happens only when the project already has a document of that name
                    // at a path other than the target; otherwise the original name is kept and no
                    // mapping is recorded.
                    if (document != null && !desFile.Equals(document.DM_FullPath(), StringComparison.OrdinalIgnoreCase))
                    {
                        // preferred name of sch file was Name_[BlockName].SchDoc, otherwise default sequence based file names
                        if (!string.IsNullOrEmpty(blockName))
                        {
                            // E.g. Power.SchDoc with block name Sensor becomes
                            // Power_Sensor.SchDoc.
                            newFileName = Path.GetFileNameWithoutExtension(sptFileName) + '_' + blockName + sptFileExt;
                            document = project.DM_GetDocumentFromName(newFileName);
                            desFile = Path.Combine(reuseSheetsDirectory, newFileName);
                        }
                        var j = 0;
                        var newFileWithoutExt = Path.GetFileNameWithoutExtension(newFileName ?? sptFileName);
                        // E.g. if Power_Sensor.SchDoc is taken elsewhere, Power_Sensor_1.SchDoc,
                        // Power_Sensor_2.SchDoc and so on are tried until a name is free or
                        // already sits at its target path; without a block name the sequence
                        // starts from Power_1.SchDoc.
                        while (document != null && !desFile.Equals(document.DM_FullPath(), StringComparison.OrdinalIgnoreCase))
                        {
                            newFileName = $"{newFileWithoutExt}_{++j}{sptFileExt}";
                            document = project.DM_GetDocumentFromName(newFileName);
                            desFile = Path.Combine(reuseSheetsDirectory, newFileName);
                        }

                        fileNamesMapping.Add(sptFileName, newFileName);
                    }
                }
                //have to unregister name mapping in previous download
                else if (!string.Equals(sptFileName, newFileName, StringComparison.OrdinalIgnoreCase))
                {
                    desFile = Path.Combine(reuseSheetsDirectory, newFileName);
                    fileNamesMapping.Add(sptFileName, newFileName);
                }

                // A file already at the target is not replaced; only new copies are made and
                // marked read-only.
                if (!File.Exists(desFile))
                {
                    File.Copy(sptFile, desFile, overwrite: true);
                    File.SetAttributes(desFile, FileAttributes.ReadOnly);
                }
            }

            return fileNamesMapping;
        }

        /// <summary>
        /// Returns false for null or empty input, and true only when no character is in the
        /// platform's invalid file-name set.
        /// </summary>
        public static bool IsValidFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            return fileName.All(c => !InvalidFileNameChars.Contains(c));
        }

        /// <summary>
        /// Builds one model per distinct power object text, sorted with the default string
        /// comparer, each holding the current mapped name and subscribed to the caller's handler;
        /// it returns an empty array when the block has no power objects.
        /// </summary>
        public static IReadOnlyList<SchPowerObjectNameMap> GetPowerObjectNameMaps(ISchematicReuseBlock reuseBlock, PropertyChangedEventHandler powerObjectNameMapOnPropertyChanged)
        {
            if (reuseBlock.PowerObjectsBelongingTo == null || reuseBlock.PowerObjectsBelongingTo.Count == 0)
            {
                return  Array.Empty<SchPowerObjectNameMap>();
            }
            var power= new List<SchPowerObjectNameMap>();
            foreach (var name in reuseBlock.PowerObjectsBelongingTo.Select(item => item.GetState_Text()).Distinct().OrderBy(item => item))
            {
                // When no mapping exists, text stays null and the model starts without a new name.
                reuseBlock.PowerObjectsNameMappings.TryGetValue(name, out var text);
                var mappingModel = new SchPowerObjectNameMap(name, text);
                mappingModel.PropertyChanged += powerObjectNameMapOnPropertyChanged;
                power.Add(mappingModel);
            }
            return power;
        }

        public static void UpdatePowerObjectNameMap(ISchematicReuseBlock reuseBlock, SchPowerObjectNameMap powerObjectNameMap)
        {
            // The value returned by SetPowerObjectName is written back, so the model shows the
            // name the block actually accepted rather than the one that was requested.
            powerObjectNameMap.NewName = reuseBlock.SetPowerObjectName(powerObjectNameMap.OriginalName, powerObjectNameMap.NewName);
        }
    }
}
