/*
 * Builds an in-memory tree of reuse folders from the local snippet manager and hands it to a
 * callback. The loader refreshes the manager's folder structure, converts each top-level folder
 * recursively into folders holding local reuse items, and then reports the list with success set.
 * A cancel flag, reset at the start of each load, suppresses the callback when cancellation is
 * requested before the walk ends.
 */
using System.Collections.Generic;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.DesignReuse.Contracts.Models;
using RT_ClientServerInterface;

namespace Melnotro.DesignReuse.DataProvider.DataProviders
{
	internal class LocalReuseItemsDataLoader : IReuseItemsDataLoader
	{
		private readonly ILocalSnippetManager localSnippetManager;		
		private bool isCancelled;

		public LocalReuseItemsDataLoader(ILocalSnippetManager localSnippetManager)
		{
			this.localSnippetManager = localSnippetManager;			
		}

		public void AsyncLoadFoldersStructure(ReuseItemsFoldersStructureLoadedCallback callback)
		{			
			// Reset first so a cancel from an earlier load cannot silence this one; the flag only
			// has effect if it is set while the loop below runs.
			isCancelled = false;
			localSnippetManager.RefreshFoldersStructure();			
			var localFolders = new List<IReuseItemsFolder>();
			var folderCount = localSnippetManager.GetFolderCount();		
			for (var i = 0; i < folderCount; i++)			
			{
				var folder = localSnippetManager.GetFolder(i);
				var itemsFolder = ToReuseItemFolder(folder);
				localFolders.Add(itemsFolder);
			}

			if (!isCancelled)
			{
				callback?.Invoke(localFolders, true, string.Empty);
			}			
		}
		
		/// <summary>
		/// Recursion mirrors the manager's nesting: each folder gets its own snippets first, then
		/// one converted child per subfolder.
		/// </summary>
		private IReuseItemsFolder ToReuseItemFolder(ILocalSnippetFolder folder)
		{
			var reuseItemsFolder = new ReuseItemsFolder(folder.GetName(), folder.GetPath());
			var reuseItems = GetFolderReuseItems(folder);
			reuseItemsFolder.ReuseItems.AddRange(reuseItems);

			var subFolderCount = folder.GetSubFolderCount();
			for (var i = 0; i < subFolderCount; i++)
			{
				var folderItem = folder.GetSubFolder(i);
				var subFolder = ToReuseItemFolder(folderItem);
				reuseItemsFolder.SubFolders.Add(subFolder);
			}

			return reuseItemsFolder;
		}

		private IEnumerable<IReuseItem> GetFolderReuseItems(ILocalSnippetFolder folder)
		{
			var items = new List<IReuseItem>();
			var snippetCount = folder.GetSnippetCount();
			for (var i = 0; i < snippetCount; i++)
			{
				var snippet = folder.GetSnippet(i);
				var reuseSnippet = ReuseItemFactory.CreateLocalSnippet(snippet);
				items.Add(reuseSnippet);
			}

			return items;
		}

		public void CancelRefreshFoldersStructure()
		{
			isCancelled = true;
		}
	}
}
