/*
 * Gathers schematic templates from local storage and, when the workspace preference allows, from
 * the server vault, then raises OnTemplatesLoaded with local descriptors plus the server
 * descriptors whose files were cached. GetSchematicTemplates starts a run, and isBusy blocks
 * re-entry until Complete clears it. Server descriptors are queued in filesForDownload, and each
 * gets an asynchronous cache request. Each callback removes its descriptor by revision GUID, and
 * the callback that empties the queue calls Complete. Failures also call Complete, which reports
 * whatever has been collected so far.
 */
using Melnotro.Dxp.Classes;
using Rt_EDMS;
using RT_Workspace;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace InteractiveProperties.Providers.SD.DataModel.Helpers;

public class TemplatesLoader
{
    public event TemplatesLoaded? OnTemplatesLoaded;

    private readonly ITemplateManager templateManager = EDP.GlobalVars.EDPWorkspace.DM_GetTemplateManager();

    /// <summary>
    /// Server descriptors still awaiting a cache callback; callbacks lock this list while they find
    /// and remove entries.
    /// </summary>
    private readonly List<FileDescriptor> filesForDownload = new List<FileDescriptor>();

    private readonly List<FileDescriptor> downloadedFiles = new List<FileDescriptor>();

    private readonly List<FileDescriptor> localFiles = new List<FileDescriptor>();

    private IEDMS_Vault? vault;

    private bool isBusy;

    private void Complete()
    {
        this.isBusy = false;

        // The busy flag is cleared before the event is raised, so a handler can start a new load
        // instead of being ignored.
        this.OnTemplatesLoaded?.Invoke(this.downloadedFiles.Union(this.localFiles));
    }

    private void LoadTemplates(TTemplateKind templateKind)
    {
        // Resets state left from any previous run.
        this.filesForDownload.Clear();
        this.downloadedFiles.Clear();
        this.localFiles.Clear();

        if (IsLocalTemplatesAvailable())
        {
            var localTemplates =
                this.templateManager.GetTemplateList(TTemplateSource.FS_SourceLocal, templateKind, false).GetEnumerable()
                    .ToList();

            this.localFiles.AddRange(localTemplates.Select(t => FileDescriptor.CreateLocal(t)));
        }

        // With server templates off, or with no vault below, only local descriptors are reported.
        if (!IsServerTemplatesAvailable())
        {
            Complete();

            return;
        }

        this.vault = EDP.Utils.GetDXPServerManager()?.GetEnterpriseVault();

        if (this.vault == null)
        {
            Complete();

            return;
        }

        var serverTemplates = this.templateManager.GetTemplateList(TTemplateSource.FS_SourceServer, templateKind, false).GetEnumerable().ToList();

        // The whole queue is filled before any request goes out; otherwise an early callback could
        // empty a partly filled list and finish the run too soon.
        this.filesForDownload.AddRange(serverTemplates.Select(t => FileDescriptor.CreateServer(t, this.vault.GetHRID())));

        // With nothing to download, no callback would ever call Complete, so it is called here.
        if (serverTemplates.Count == 0)
        {
            Complete();

            return;
        }

        foreach (var templateInfo in serverTemplates)
        {
            DownloadFileFromVault(templateInfo.ItemRevisionGUID());
        }
    }

    private void DownloadFileFromVault(string revisionGUID)
    {
        var cache = EDP.Utils.GetEDMS_VaultFileCache();

        if (cache == null)
        {
            DXP.Utils.ShowError("Error execute GetEDMS_VaultFileCache", "");
            Complete();

            return;
        }

        var context = this.vault.CreateAsyncContext();

        // The revision GUID travels in the async context so the callback can match the result to
        // its queued descriptor.
        context.SetParameter("RevisionGUID", revisionGUID);

        var callback = new AsyncFileCallback(HandleGetCachedFilesForItemRevision);

        cache.GetCachedFilesForItemRevision(this.vault, revisionGUID, default, callback, context);
    }

    private void HandleGetCachedFilesForItemRevision(IEDM_AsyncFileResult fileResult)
    {
        var result = fileResult.GetResult();

        if (!result.GetSuccess())
        {
            DXP.Utils.ShowError(result.GetMessage(), "");
            Complete();

            return;
        }

        var revisionGUID = fileResult.GetContext().GetParameter("RevisionGUID", string.Empty);

        // The cached files are looked for in a Released subfolder, and the first file at its top
        // level is taken as the template.
        var dir = System.IO.Path.Combine(result.GetFilePath(), "Released");

        if (!System.IO.Directory.Exists(dir))
        {
            DXP.Utils.ShowError("Can not get cache directory: " + dir, "");
            Complete();

            return;
        }

        var filePath = System.IO.Directory.EnumerateFiles(dir, "*.*", System.IO.SearchOption.TopDirectoryOnly)
            .FirstOrDefault();

        bool isLast;

        lock (this.filesForDownload)
        {
            var descriptor = ExtractFileDescriptor(revisionGUID, this.filesForDownload);

            // A matched descriptor with no file found is still removed from the queue but is not
            // reported.
            if (descriptor != null && string.IsNullOrEmpty(filePath) == false)
            {
                descriptor.SetFileName(filePath);
                this.downloadedFiles.Add(descriptor);
            }

            // Set only when this callback removed a descriptor and left the queue empty. For
            // example, with three queued templates the third removal sets it, while a callback for
            // an unknown GUID never ends the run.
            isLast = descriptor != null && this.filesForDownload.Any() == false;
        }

        // Complete runs outside the lock, so event handlers do not execute while the queue is
        // held.
        if (isLast)
        {
            Complete();
        }
    }

    /// <summary>
    /// Removes and returns the first descriptor with a matching revision GUID, or returns null if
    /// none matches. The nested lock on the caller's already-locked list is reentrant and does not
    /// deadlock.
    /// </summary>
    private FileDescriptor? ExtractFileDescriptor(string revisionGUID, List<FileDescriptor> list)
    {
        lock (list)
        {
            var index = list.FindIndex(r => string.Equals(r.RevisionGUID, revisionGUID));

            if (index == -1)
            {
                return null;
            }

            var fileDescriptor = list[index];

            list.RemoveAt(index);

            return fileDescriptor;
        }
    }

    private bool IsServerTemplatesAvailable()
    {
        // A missing client, workspace or preferences yields null, which compares unequal to both
        // sources, so server templates are treated as unavailable.
        var templateSource = (DXP.GlobalVars.Client?.GetDXPWorkspace() as IWorkspace)?.DM_Preferences()
            ?.GetTemplateSource();

        return templateSource == TTemplateSource.FS_SourceBoth ||
               templateSource == TTemplateSource.FS_SourceServer;
    }

    private bool IsLocalTemplatesAvailable()
    {
        var templateSource = (DXP.GlobalVars.Client?.GetDXPWorkspace() as IWorkspace)?.DM_Preferences()
            ?.GetTemplateSource();

        return templateSource == TTemplateSource.FS_SourceBoth ||
               templateSource == TTemplateSource.FS_SourceLocal;
    }

    /// <summary>
    /// Calls made while a run is in progress are ignored. Otherwise the method runs synchronously
    /// up to the point where the async cache requests are issued.
    /// </summary>
    public void GetSchematicTemplates()
    {
        if (this.isBusy)
        {
            return;
        }

        this.isBusy = true;

        LoadTemplates(TTemplateKind.TK_Schematic);
    }
}

/// <summary>
/// Adapts the cache's callback interface to a delegate; AutoDispatch exposes a dispatch-only class
/// interface for COM callers.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class AsyncFileCallback : IEDM_AsyncCallback
{
    private readonly Action<IEDM_AsyncFileResult> resultHandler;

    public AsyncFileCallback(Action<IEDM_AsyncFileResult> resultHandler)
    {
        this.resultHandler = resultHandler;
    }

    public void HandleResult([MarshalAs(UnmanagedType.Interface)] IEDM_AsyncResult argResult)
    {
        // Throws InvalidCastException if the result is not a file result.
        this.resultHandler((IEDM_AsyncFileResult)argResult);
    }
}
