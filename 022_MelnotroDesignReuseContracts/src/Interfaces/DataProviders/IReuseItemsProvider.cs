/*
 * Contract for a source of reuse items. It exposes its items and folder tree as lists and loads
 * them asynchronously. A finished load is reported through a callback that receives the provider
 * itself, its success flag and an error message. It also covers folder selection, snippet
 * creation, saving and placement, reuse block placement, and editing and deleting items. Change
 * notices go out through two events: one per change with ReuseItemChangedEventArgs, and one plain
 * event for the whole set. The two Raise methods let outside code fire them.
 */
using System;
using System.Collections.Generic;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;

namespace Melnotro.DesignReuse.Contracts.Interfaces.DataProviders
{
    public interface IReuseItemsProvider
    {
        event EventHandler<ReuseItemChangedEventArgs> ReuseItemChanged;
        event EventHandler<EventArgs> ReuseItemsChanged;

        string Name { get; }
        ConnectionType ConnectionType { get; }
        List<IReuseItem> ReuseItems { get; }
        List<IReuseItemsFolder> ReuseItemsFolders { get; }
        bool IsLoaded { get; }
        void AsyncRefreshProviderData(ReuseItemsProviderDataLoadedCallback callback);
        void CancelRefreshProviderData();
        bool GetDefaultFolder(string contentTypeGuid, out string folderGuid, out string folderPath);
        bool ChooseFolder(ref string folderGuid, ref string folderPath);
        bool ConfigFolders();
        bool CreateSnippet(string name, string description, string folderGuid, string folderPath);
        bool SaveSnippetToServer(string name, string description, string dataFullFileName);
        bool ChangeSnippetProperties(string name, string description, string dataFullFileName, string newTargetPath);
        bool CanPlaceSnippet(string dataFullFileName);
        void PlaceSnippet(string dataFullFileName, string vaultGuid, string itemRevisionGuid, bool placeAsBlock);
        bool CanPlaceReuseBlock();
        void PlaceReuseBlock(string itemGuid, string itemRevisionGuid, bool placeAsBlock);
        void EditReuseItem(string itemRevisionGuid);
        bool DeleteReuseItem(string itemGuid, string name);
        void AsyncLoadReuseItemsModels();

        void RaiseReuseItemChanged(ReuseItemChangedEventArgs itemChangedEventArgs);
        void RaiseReuseItemsChanged(EventArgs args);
    }
}
