/*
 * Exposes the local snippet store as a reuse-item provider named "Local". Refreshing delegates to
 * the loader, whose completion replaces both the folder list and the flattened item list and then
 * forwards the outcome to the caller's stored callback. Create, delete and edit operations go
 * straight to the snippet manager and, on success, raise ReuseItemChanged keyed by folder path or
 * snippet file name. Reuse blocks, model loading and editing of reuse items are not supported and
 * throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using RT_ClientServerInterface;

namespace Melnotro.DesignReuse.DataProvider.DataProviders
{
    public class LocalReuseItemsDataProvider : IReuseItemsProvider
    {
        private readonly ILocalSnippetManager localSnippetManager;
        private readonly IReuseItemsDataLoader loader;
        /// <summary>
        /// Held between a refresh request and the loader's completion; cleared on cancel so a late
        /// completion reaches no caller.
        /// </summary>
        private ReuseItemsProviderDataLoadedCallback dataLoadedCallback;

        public event EventHandler<ReuseItemChangedEventArgs> ReuseItemChanged;
        public event EventHandler<EventArgs> ReuseItemsChanged;

        /// <summary>
        /// Flattened view of every item under ReuseItemsFolders, rebuilt on each completed load.
        /// </summary>
        public List<IReuseItem> ReuseItems { get; } = new List<IReuseItem>();
        public List<IReuseItemsFolder> ReuseItemsFolders { get; } = new List<IReuseItemsFolder>();

        public LocalReuseItemsDataProvider(ILocalSnippetManager localSnippetManager, IReuseItemsDataLoader loader)
        {
			Name = "Local";
            this.localSnippetManager = localSnippetManager;
            this.loader = loader;
        }

		public string Name { get; }

        public ConnectionType ConnectionType => ConnectionType.Local;

        public bool IsLoaded { get; private set; }

        public void AsyncRefreshProviderData(ReuseItemsProviderDataLoadedCallback callback)
        {
            // The callback must be stored before the loader starts, because the local loader may
            // complete before this call returns.
            dataLoadedCallback = callback;
            IsLoaded = false;
            loader.AsyncLoadFoldersStructure(OnFolderStructureLoaded);
        }
        
	    public void CancelRefreshProviderData()
        {
            dataLoadedCallback = null;
            // Cancelling counts as loaded so consumers stop waiting, even though the lists keep
            // whatever the last completed load left.
            IsLoaded = true;
            loader.CancelRefreshFoldersStructure();
        }

        public bool ChooseFolder(ref string folderGuid, ref string folderPath)
        {
            // The current path serves as the starting folder for the picker; the chosen path
            // replaces it, and an empty result means nothing was chosen. folderGuid is left
            // unchanged.
            var rootFolder = folderPath;
            folderPath = localSnippetManager.ChooseFolder(rootFolder);
            return !string.IsNullOrEmpty(folderPath);
        }

        public bool ConfigFolders()
        {
            return localSnippetManager.ConfigFolders();
        }

        public bool CreateSnippet(string name, string description, string folderGuid, string folderPath)
        {
            if (!localSnippetManager.CreateSnippet(name, description, folderPath))
            {
                return false;
            }

            RaiseReuseItemChanged(ReuseItemChangedEventArgs.CreateAddOrUpdateArgs(folderPath));
            return true;
        }

        public bool DeleteReuseItem(string itemGuid, string dataFullFileName)
        {
            if (!localSnippetManager.DeleteSnippet(dataFullFileName))
            {
                return false;
            }

            RaiseReuseItemChanged(ReuseItemChangedEventArgs.CreateDeleteArgs(dataFullFileName));
            return true;
        }

        public bool GetDefaultFolder(string contentTypeGuid, out string folderGuid, out string folderPath)
        {
            // Local folders are identified by path alone, so folderGuid is always null here.
            folderGuid = null;
            folderPath = localSnippetManager.GetDefaultPath();
            return !string.IsNullOrEmpty(folderPath);
        }

        public bool CanPlaceSnippet(string dataFullFileName)
        {
            return localSnippetManager.CanPlaceSnippet(dataFullFileName);
        }

        public void PlaceSnippet(string dataFullFileName, string vaultGuid, string itemRevisionGuid,
            bool placeAsBlock)
        {
            // Placement is silently skipped when the manager reports the file cannot be placed.
            if (CanPlaceSnippet(dataFullFileName))
            {
                localSnippetManager.PlaceSnippet(dataFullFileName, placeAsBlock);
            }
        }
        
		private void OnFolderStructureLoaded(IEnumerable<IReuseItemsFolder> folderList,
			bool isSuccess, string errorMessage)
        {
            // Both lists are cleared even on failure, so a failed load leaves the provider empty
            // rather than stale. Example: two folders holding 3 and 2 items recursively give
            // ReuseItemsFolders a count of 2 and ReuseItems a count of 5.
            IsLoaded = true;
			ReuseItems.Clear();
			ReuseItemsFolders.Clear();
			if (isSuccess)
			{
				ReuseItemsFolders.AddRange(folderList);
				ReuseItems.AddRange(ReuseItemsFolders.SelectMany(f => f.GetReuseItemsRecursively()));
			}

			dataLoadedCallback?.Invoke(this, isSuccess, errorMessage);
        }
		
        public void EditReuseItem(string itemRevisionGuid)
        {
            throw new NotImplementedException("Local snippet manager does not support edit Snippets");
        }

	    public bool SaveSnippetToServer(string name, string description, string dataFullFileName)
        {
            // Null and empty both raise ArgumentNullException before any release is attempted.
            if (string.IsNullOrEmpty(dataFullFileName))
            {
                throw new ArgumentNullException(nameof(dataFullFileName));
            }

            return Utils.ReleaseSnippet(name, description, dataFullFileName, string.Empty, false, true);
        }

        public bool CanPlaceReuseBlock()
        {
            return false;
        }

        public void PlaceReuseBlock(string itemGuid, string itemRevisionGuid, bool placeAsBlock)
        {
            throw new NotImplementedException("Local snippet manager does not support Reuse Blocks");
        }
        
        public void AsyncLoadReuseItemsModels()
        {
            throw new NotImplementedException("Local snippet manager does not support Reuse Blocks");
        }

        public void RaiseReuseItemChanged(ReuseItemChangedEventArgs itemChangedEventArgs)
        {
            ReuseItemChanged?.Invoke(this, itemChangedEventArgs);
        }

        public void RaiseReuseItemsChanged(EventArgs args)
        {
            ReuseItemsChanged?.Invoke(this, args);
        }
		
	    public bool ChangeSnippetProperties(string name, string description, string dataFullFileName,
		    string newTargetPath)
	    {
		    // The event fires only when the manager reports the edit succeeded.
		    var edited = localSnippetManager.EditSnippet(dataFullFileName, name, description, newTargetPath);
		    if (edited)
		    {
			    RaiseReuseItemChanged(ReuseItemChangedEventArgs.CreateDeleteArgs(dataFullFileName));
		    }

		    return edited;
	    }
	}
}
