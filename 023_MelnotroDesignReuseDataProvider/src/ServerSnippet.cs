/*
 * Represents a snippet released to a server vault and resolves its data and preview files from the
 * local vault file cache. AsyncLoad asks the cache to fetch the revision's files, and the
 * completion handler then looks up the first cached data and thumbnail paths and reports to the
 * stored callback, clearing it afterwards. LoadCached does the same lookup without fetching,
 * succeeding only when the revision directory is already cached. CancelLoad drops the pending
 * request and callback.
 */
using System;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.DesignReuse.Contracts.Interfaces;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.DesignReuse.Contracts.Models;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using RT_ClientServerInterface;
using Rt_EDMS;

namespace Melnotro.DesignReuse.DataProvider
{
	public class ServerSnippet : Snippet, IServerObject
	{
		private const string PreviewFileExtension = "jpg";
		private readonly IEDMS_VaultFileCache fileCache;
		/// <summary>
		/// Set only while a fetch is still running; used by CancelLoad.
		/// </summary>
		private IEDM_AsyncFileResult asyncResult;
		private ServerObjectLoadedCallback<ISnippet> loadCallback;

		public ServerSnippet(string name, string description, TSnippetKind snippetKind, string vaultGuid,
			string itemGuid, string itemRevisionGuid,
			string revisionId, double lastModifiedDate, string createdByName)
			: base(name, description, snippetKind)
		{
			fileCache = EDP.Utils.GetEDMS_VaultFileCache();
			VaultGuid = vaultGuid;
			ItemGuid = itemGuid;
			ItemRevisionGuid = itemRevisionGuid;
			RevisionId = revisionId;
			LastModifiedDate = lastModifiedDate;
			CreatedByName = createdByName;
		}

		public bool IsLoaded { get; private set; }

		public string VaultGuid { get; }

		public string ItemGuid { get; }

		public string ItemRevisionGuid { get; }

		public string RevisionId { get; }

		public double LastModifiedDate { get; }

		public string CreatedByName { get; }

		public void AsyncLoad(ServerObjectLoadedCallback<ISnippet> callback)
		{
			loadCallback = callback ?? throw new ArgumentNullException(nameof(callback));

			// Snippets of this kind have no files to fetch, so they report success at once.
			if (Kind == TSnippetKind.ZSK_SNIPPET_SUPPLIER_APP_SPECIFIC)
			{
				RaiseCompleteSuccess();
				return;
			}

			var vault = GetVault();
			if (vault == null)
			{
				RaiseCompleteError("Server is not found");
				return;
			}

			var vaultFlags = new TEDMS_VaultFlags();
			var callbackDxp = new AsyncCallbackDxp(DataLoadedCallback);
			var asyncRes = fileCache.GetCachedFilesForItemRevision(vault, ItemRevisionGuid, vaultFlags,
				callbackDxp, null);
			// A request that finished at once is not kept, so CancelLoad has nothing to cancel for
			// it.
			if (!asyncRes.IsDone())
			{
				asyncResult = asyncRes;
			}
		}

		public void CancelLoad()
		{
			if (asyncResult == null)
			{
				return;
			}

			asyncResult.CancelCallback();
			asyncResult = null;
			loadCallback = null;
		}

		public bool LoadCached()
		{
			if (IsLoaded)
			{
				return true;
			}

			if (!fileCache.IsRevisionDirectoryExists(VaultGuid, ItemRevisionGuid))
			{
				return false;
			}

			SearchFiles();
			IsLoaded = true;
			return IsLoaded;
		}

		private string GetDataFileExtension()
		{
			// Kinds other than schematic and PCB get an empty extension for the data file lookup.
			switch (Kind)
			{
				case TSnippetKind.ZSK_SNIPPET_SCHEMATIC:
					return "SchDoc";
				case TSnippetKind.ZSK_SNIPPET_PCB:
					return "PcbDoc";
				default:
					return string.Empty;
			}
		}

		private void RaiseCompleteSuccess()
		{
			// IsLoaded marks the attempt as finished; RaiseCompleteError sets it as well, so it
			// does not by itself mean files were found.
			IsLoaded = true;
			loadCallback?.Invoke(this, true, string.Empty);
			loadCallback = null;
		}

		private void RaiseCompleteError(string errorMessage)
		{
			IsLoaded = true;
			loadCallback?.Invoke(this, false, errorMessage);
			loadCallback = null;
		}

		private IEDMS_Vault GetVault()
		{
			var activeVault = EDP.Utils.GetDXPServerManager().GetEnterpriseVault();
			// The active enterprise vault is preferred when its GUID matches, ignoring case;
			// otherwise the installed vault with that GUID is looked up.
			if (activeVault != null &&
			    string.Equals(activeVault.GetVaultGUID(), VaultGuid, StringComparison.OrdinalIgnoreCase))
			{
				return activeVault;
			}

			return EDP.Utils.GetVaultManager().GetInstalledVaultByGUID(VaultGuid);
		}

		private void DataLoadedCallback(object result)
		{
			if (!(result is IEDM_AsyncFileResult fileResult))
			{
				return;
			}

			if (!fileResult.GetResult().GetSuccess())
			{
				RaiseCompleteError(fileResult.GetResult().GetMessage());
				return;
			}
			
			asyncResult = null;
			SearchFiles();
			RaiseCompleteSuccess();
		}

		private string GetFirstCachedFile(TULB_ReleasedFileType fileType, string fileExtension)
		{
			var fileResult =
				fileCache.OfflineFindFirstFilePath(VaultGuid, ItemRevisionGuid, fileType, fileExtension);
			// A missing or failed lookup gives an empty string, which then becomes the snippet's
			// file path.
			if (fileResult == null || !fileResult.GetSuccess())
			{
				return string.Empty;
			}

			return fileResult.GetFilePath();
		}

		private void SearchFiles()
		{
			DataFullFileName = GetFirstCachedFile(TULB_ReleasedFileType.TULB_RFT_Data, GetDataFileExtension());
			PreviewFullFileName = GetFirstCachedFile(TULB_ReleasedFileType.TULB_RFT_Thumbnail, PreviewFileExtension);
		}
	}
}
