/*
 * Holds the change record for one compared object pair, a base object and a current one, with its
 * changed properties and the child changes beneath it, forming a tree through Owner and Items.
 * Property changes are keyed by property id. Child items keep insertion order and, when they have
 * a unique id path, are also indexed by that path so the same path is added only once. New
 * children are built from an object pair by AddItem, which fills in id path, handle and display
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;
using RT_Workspace;

namespace Melnotro.Comparison.LogicalChangesReport
{
    public abstract class ChangesContainer<TObj> : IChangesContainer where TObj : IDMObject
    {
        /// <summary>
        /// Created on the first add, so a container with no property changes holds no dictionary
        /// and readers fall back to an empty sequence.
        /// </summary>
        private Dictionary<DmObjectProperty, ChangedProperty> changedProperties;
        private List<ObjectChanges> items;
        /// <summary>
        /// Lookup of children by unique id path; children with an empty path are kept only in
        /// items.
        /// </summary>
        private Dictionary<string, ObjectChanges> itemsByUniqueIdPath;

        public ChangesContainer(
            TObj baseObject,
            TObj obj,
            ChangesKind changesKind,
            IChangesContainer owner,
            string uniqueIdPath,
            string handle,
            string displayText)
        {
            BaseObject = baseObject;
            Object = obj;
            ChangesKind = changesKind;

            Owner = owner;

            UniqueIdPath = uniqueIdPath;
            Handle = handle;
            DisplayText = displayText;
        }

        public TObj BaseObject { get; }
        public TObj Object { get; }
        /// <summary>
        /// The current object when present, otherwise the base one, e.g. for a removed object whose
        /// Object is null.
        /// </summary>
        public TObj AnyObject => Object ?? BaseObject;
        public ChangesKind ChangesKind { get; set; }
        public ChangesKind? GraphicalChangesKind { get; set; }

        public TWorkspaceObjectId ObjectKind => AnyObject.DM_ObjectKind();
        public virtual string ObjectKindStr => AnyObject.DM_ObjectKindString();
        public IChangesContainer Owner { get; }
        public IChangesGroup ChangesGroup { get; set; }
        public string UniqueIdPath { get; }
        public string Handle { get; }
        public string DisplayText { get; }
        object IChangesContainer.BaseObject => BaseObject;
        object IChangesContainer.Object => Object;

        protected DocumentChanges DocumentChanges
        {
            get
            {
                // The walk starts at Owner, so the container itself is skipped; it returns the
                // nearest DocumentChanges ancestor, or null once the root is passed.
                for (var owner = Owner; owner != null; owner = owner.Owner)
                {
                    if (owner is DocumentChanges documentChanges)
                        return documentChanges;
                }
                return null;
            }
        }

        public IEnumerable<ChangedProperty> ChangedProperties =>
            changedProperties?.Values ?? Enumerable.Empty<ChangedProperty>();

        public void AddChangedProperty(ChangedProperty property)
        {
            if (changedProperties == null)
                changedProperties = new Dictionary<DmObjectProperty, ChangedProperty>();
            // Dictionary.Add throws if a property with the same id was already added.
            changedProperties.Add(property.PropertyId, property);
        }

        public void RemoveChangedProperty(DmObjectProperty propertyId)
        {
            changedProperties.Remove(propertyId);
        }

        public ChangedProperty FindChangedProperty(DmObjectProperty propertyId)
        {
            return changedProperties != null && changedProperties.TryGetValue(propertyId, out var changedProperty)
                       ? changedProperty
                       : null;
        }

        public IEnumerable<ObjectChanges> Items => items ?? Enumerable.Empty<ObjectChanges>();
        IEnumerable<IChangesContainer> IChangesContainer.Items => Items;

        public virtual void AddItem(ObjectChanges item)
        {
            if (!string.IsNullOrEmpty(item.UniqueIdPath))
            {
                if (itemsByUniqueIdPath == null)
                    itemsByUniqueIdPath = new Dictionary<string, ObjectChanges>();
                // A child whose path is already indexed is dropped without notice, so the first
                // one added wins; children without a path are always appended.
                if (itemsByUniqueIdPath.ContainsKey(item.UniqueIdPath)) return;
                itemsByUniqueIdPath.Add(item.UniqueIdPath, item);
            }
            if (items == null)
                items = new List<ObjectChanges>();
            items.Add(item);
        }

        public ObjectChanges AddItem(IDMObject baseObject, IDMObject obj, DocumentChanges document, ChangesKind changesKind)
        {
            // Id path, handle and display text come from the current object, or from the base
            // object when the current one is null.
            var anyObject = obj ?? baseObject;
            var uniqueIdPath = anyObject.GetUniqueId();
            document.GetObjectHandle(anyObject, out var handle);
            var displayText = anyObject.GetDisplayText();

            var item = new ObjectChanges(baseObject, obj, changesKind, this, uniqueIdPath, handle, displayText);
            AddItem(item);
            return item;
        }

        public ObjectChanges AddItem(IDMObject baseObject, IDMObject obj)
        {
            // CommonHelper.AssumeChangesKind picks the kind from the pair, and the handle is
            // looked up in the nearest DocumentChanges ancestor.
            var changesKind = CommonHelper.AssumeChangesKind(baseObject, obj);
            return AddItem(baseObject, obj, DocumentChanges, changesKind);
        }

        public ObjectChanges FindItemByUniqueIdPath(string uniqueIdPath)
        {
            if (string.IsNullOrEmpty(uniqueIdPath)) return null;
            if (itemsByUniqueIdPath == null) return null;
            return itemsByUniqueIdPath.TryGetValue(uniqueIdPath, out var item) ? item : null;
        }

        /// <summary>
        /// Lazy depth-first pre-order walk: each child comes before its own descendants, e.g. A,
        /// then A's children, then B.
        /// </summary>
        public IEnumerable<ObjectChanges> GetItemsRecursively()
        {
            foreach (var item in Items)
            {
                yield return item;
                foreach (var childItem in item.GetItemsRecursively())
                    yield return childItem;
            }
        }
    }
}
