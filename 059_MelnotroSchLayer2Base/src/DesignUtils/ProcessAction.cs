/*
 * Collects a batch of data-object changes (added, updated and deleted) together with the project
 * and document paths they belong to. AddObject and UpdateObject share one set, so an object lands
 * in at most one of Added and Updated and the first call wins. Deleted has no such check and
 * accepts duplicates, and the data-sheet constructor fills Added directly without the set.
 * SetContext switches context by returning a fresh instance for a different path pair, or null
 * when the paths already match case-insensitively.
 */
using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.Layer2Base.DesignUtils
{
    public class ProcessAction
    {
        public static readonly ProcessAction Empty = new ProcessAction();

        public ProcessAction(string projectPath = null, string documentFullPath = null)
        {
            ProjectPath = projectPath;
            DocumentFullPath = documentFullPath;
        }

        public ProcessAction(ISchDataContainer dataSheet)
        {
            // Capacity is set first so the list grows only once; objects are copied in container
            // index order. Both paths stay null here, so IsEmpty reports true even though Added
            // holds objects.
            Added.Capacity = dataSheet.Count();
            for (int i = 0, n = dataSheet.Count(); i < n; i++)
            {
                Added.Add(dataSheet.GetAt(i));
            }
        }

        public string ProjectPath { get; }

        public string DocumentFullPath { get; private set; }

        public List<ISchDataObject> Updated { get; } = new List<ISchDataObject>();

        public List<ISchDataObject> Deleted { get; } = new List<ISchDataObject>();

        public List<ISchDataObject> Added { get; } = new List<ISchDataObject>();

        /// <summary>
        /// Membership in this set, under the objects' own equality, decides whether AddObject or
        /// UpdateObject records an object at all.
        /// </summary>
        private readonly HashSet<ISchDataObject> addedUpdatedObjects = new HashSet<ISchDataObject>();

        public bool IsEmpty()
        {
            // Emptiness depends only on ProjectPath: an action with a null project path counts as
            // empty whatever its lists hold.
            return ProjectPath == null;
        }

        public bool HasChanges()
        {
            return Updated.Count != 0 || Added.Count != 0 || Deleted.Count != 0;
        }

        public ProcessAction SetContext(string projectPath, string documentFullPath)
        {
            // Null means the context is unchanged and the caller keeps this instance. Otherwise a
            // new action for the new paths comes from CreateProcessAction, and this one's lists
            // are left as they are.
            return CheckContext(projectPath, documentFullPath) ? null : CreateProcessAction(projectPath, documentFullPath);
        }

        protected virtual ProcessAction CreateProcessAction(string projectPath, string documentFullPath)
        {
            return new ProcessAction(projectPath, documentFullPath);
        }

        public bool CheckContext(string projectPath, string documentFullPath)
        {
            // Both paths compare case-insensitively, and two nulls are equal, so Empty matches a
            // null/null context.
            return string.Equals(ProjectPath, projectPath, System.StringComparison.OrdinalIgnoreCase)
                   && string.Equals(DocumentFullPath, documentFullPath, System.StringComparison.OrdinalIgnoreCase);
        }

        public void UpdateContext(string oldDocumentFullPath, string newDocumentFullPath)
        {
            // The document path is renamed only when it currently matches the old path;
            // ProjectPath is never changed.
            if (string.Equals(DocumentFullPath, oldDocumentFullPath, System.StringComparison.OrdinalIgnoreCase))
            {
                DocumentFullPath = newDocumentFullPath;
            }
        }

        public void AddObject(ISchDataObject schDataObject)
        {
            // An object that was already added or updated is ignored, so a later AddObject cannot
            // move it from Updated to Added.
            if (addedUpdatedObjects.Add(schDataObject))
            {
                Added.Add(schDataObject);
            }
        }

        public void UpdateObject(ISchDataObject schDataObject)
        {
            if (addedUpdatedObjects.Add(schDataObject))
            {
                Updated.Add(schDataObject);
            }
        }

        public void DeleteObject(ISchDataObject schDataObject)
        {
            // Deletions are checked neither against the shared set nor for duplicates.
            Deleted.Add(schDataObject);
        }

        public void DeleteObjects(IEnumerable<ISchDataObject> schDataObjects)
        {
            Deleted.AddRange(schDataObjects);
        }

        public void ExcludeObjectFromUpdate(ISchDataObject schDataObject)
        {
            // If the object sits in Added rather than Updated, it leaves the set but stays in
            // Added, so a later AddObject or UpdateObject would list it again.
            if (addedUpdatedObjects.Remove(schDataObject))
            {
                Updated.Remove(schDataObject);
            }
        }
    }
}
