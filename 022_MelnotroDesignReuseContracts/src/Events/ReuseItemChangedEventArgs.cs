/*
 * Event data for reuse-item changes that names either items by GUID or a folder path. The
 * constructor is private, so the four factories are the only way to build it. The GUID overloads
 * set an empty folder path, and the path overloads leave ItemsGuids null. A handler first checks
 * which of the two is set, then reads Action to decide between add-or-update and delete.
 */
using System;

namespace Melnotro.DesignReuse.Contracts.Events
{
    public class ReuseItemChangedEventArgs : EventArgs
    {
        private ReuseItemChangedEventArgs(string[] itemsGuids, string itemFolderPath, ChangeAction action)
        {
            ItemsGuids = itemsGuids;
            ItemFolderPath = itemFolderPath;
            Action = action;
        }

        public string[] ItemsGuids { get; }
        public string ItemFolderPath { get; }
        public ChangeAction Action { get; }

        public static ReuseItemChangedEventArgs CreateDeleteArgs(string[] itemsGuids)
        {
            return new ReuseItemChangedEventArgs(itemsGuids, string.Empty, ChangeAction.Delete);
        }

        public static ReuseItemChangedEventArgs CreateDeleteArgs(string itemFolderPath)
        {
            return new ReuseItemChangedEventArgs(null, itemFolderPath, ChangeAction.Delete);
        }

        public static ReuseItemChangedEventArgs CreateAddOrUpdateArgs(string[] itemsGuids)
        {
            return new ReuseItemChangedEventArgs(itemsGuids, string.Empty, ChangeAction.AddOrUpdate);
        }

        public static ReuseItemChangedEventArgs CreateAddOrUpdateArgs(string itemFolderPath)
        {
            return new ReuseItemChangedEventArgs(null, itemFolderPath, ChangeAction.AddOrUpdate);
        }
    }
}
