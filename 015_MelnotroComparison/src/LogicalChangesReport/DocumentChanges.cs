/*
 * Holds the change tree of one document pair, together with an index of changed items by handle
 * and per-handle drawing overrides. Items arrive through AddItem, and pins are queued through
 * AddAddedObject and AddRemovedObject. BuildReport adds the unchanged components with their parts,
 * pins and parameters, attaches the queued pins to their parts, runs ChangesInterpreter on each
 * top-level item and re-indexes. Only Added, Removed and Updated items are indexed, so
 * DifferenceCount counts those. The drawing kind falls back to the item kind and then to
 * NotChanged.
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
	public class DocumentChanges : ChangesContainer<IDocument>, IDocumentChanges
	{
		/// <summary>
		/// The first item for a handle wins. It covers items passed to AddItem plus the top-level
		/// items and their direct children indexed by BuildIndex.
		/// </summary>
		private readonly Dictionary<string, ObjectChanges> itemsByHandle = new Dictionary<string, ObjectChanges>();
		/// <summary>
		/// Set while nets are filled in. The first mark for a handle is kept.
		/// </summary>
		private readonly Dictionary<string, ChangesKind> drawingChanges = new Dictionary<string, ChangesKind>();
		private readonly List<Tuple<FileFormat, string>> outputs = new List<Tuple<FileFormat, string>>();
		private readonly List<IDMObject> addedObjects = new List<IDMObject>();
		private readonly List<IDMObject> removedObjects = new List<IDMObject>();

		public DocumentChanges(IDocument baseDocument, IDocument document, ChangesKind changesKind, string uniqueIdPath, string handle, string caption)
			: base(baseDocument, document, changesKind, null, uniqueIdPath, handle, caption)
		{
			DocumentKind = AnyObject.DM_DocumentKind();
			DocumentId = document?.DM_DocumentID();
			BaseDocumentId = baseDocument?.DM_DocumentID();
		}

		public IDocument BaseDocument => BaseObject;
		public IDocument Document => Object;

		public string DocumentKind { get; }
		public string BaseDocumentId { get; }
		public string DocumentId { get; }

		public string BaseDocumentPath => BaseDocument?.DM_FullPath();
		public string DocumentPath => Document?.DM_FullPath();

		public IEnumerable<Tuple<FileFormat, string>> Outputs => outputs;

		public void AddOutputFile(FileFormat format, string fileName)
		{
			outputs.Add(Tuple.Create(format, fileName));
		}

		/// <summary>
		/// Counts distinct indexed handles, so NotChanged items and items without a handle are
		/// excluded.
		/// </summary>
		public int DifferenceCount => itemsByHandle.Count;

		public ChangesKind GetChangesKind(string objectHandle)
		{
			return FindItemByHandle(objectHandle)?.ChangesKind ?? ChangesKind.NotChanged;
		}

		/// <summary>
		/// Example: a handle marked Added by a net whose item is NotChanged draws as Added.
		/// </summary>
		public ChangesKind GetDrawingChangesKind(string objectHandle)
		{
			if (drawingChanges.TryGetValue(objectHandle, out var changesKind))
				return changesKind;
			return GetChangesKind(objectHandle);
		}

		public ObjectChanges FindItemByHandle(string objectHandle)
		{
			if (string.IsNullOrEmpty(objectHandle))
				return null;
			return itemsByHandle.TryGetValue(objectHandle, out var objectChanges) ? objectChanges : null;
		}

		/// <summary>
		/// When the object has a unique id but no item matches it, the result is null without
		/// trying the handle.
		/// </summary>
		public ObjectChanges FindItem(IDMObject obj)
		{
			string uniqueId = obj.GetUniqueId();
			if (!string.IsNullOrEmpty(uniqueId))
				return FindItemByUniqueIdPath(uniqueId);
			if (GetObjectHandle(obj, out var objectHandle))
				return FindItemByHandle(objectHandle);
			return null;
		}

		public bool GetObjectHandle(IDMObject obj, out string handle)
		{
			return EdpHelper.GetObjectHandle(obj, DocumentKind, out handle);
		}

		/// <summary>
		/// Indexing here and again in BuildIndex is harmless because an existing handle is never
		/// replaced.
		/// </summary>
		public override void AddItem(ObjectChanges item)
		{
			base.AddItem(item);
			AddObjectToIndex(item);
		}

		public void MarkObjectForDrawing(string objectHandle, ChangesKind changesKind)
		{
			if(!drawingChanges.ContainsKey(objectHandle))
				drawingChanges.Add(objectHandle, changesKind);
		}

		private void AddObjectToIndex(ObjectChanges objectChanges)
		{
			var handle = objectChanges.Handle;
			if (string.IsNullOrEmpty(handle))
				return;

			// Any kind outside the four handled ones throws instead of being silently left out.
			switch (objectChanges.ChangesKind)
			{
				case ChangesKind.Added:
				case ChangesKind.Removed:
				case ChangesKind.Updated:
					{
						if (!itemsByHandle.ContainsKey(handle))
							itemsByHandle.Add(handle, objectChanges);
						break;
					}
				case ChangesKind.NotChanged:
					break;

				default:
					throw new NotImplementedException($"Not Implemented ChangesKind: {objectChanges.ChangesKind}");
			}
		}

		public void AddAddedObject(IDMObject obj)
		{
			addedObjects.Add(obj);
		}

		public void AddRemovedObject(IDMObject obj)
		{
			removedObjects.Add(obj);
		}

		/// <summary>
		/// Only pins are handled. They are filed under the item of their part, and a pin whose part
		/// has no item is dropped. An added pin already present as NotChanged, for example from
		/// AddRemainingItems, is upgraded to Added, while removed pins are always appended. The
		/// part is then promoted to Updated.
		/// </summary>
		private void ProcessNestedObject(IDMObject obj, ChangesKind changesKind)
		{
			if (!(obj is IPin pin))
				return;
			var part = pin.DM_Part();
			var owningObjectChanges = FindItem(part);
			if (owningObjectChanges == null)
				return;

			switch (changesKind)
			{
				case ChangesKind.Added:
				{
					ObjectChanges changes = owningObjectChanges.FindItemByUniqueIdPath(obj.GetUniqueId());
					if (changes == null)
						owningObjectChanges.AddItem(null, obj);
					else if (changes.ChangesKind == ChangesKind.NotChanged)
						changes.ChangesKind = ChangesKind.Added;
					break;
				}
				case ChangesKind.Removed:
					owningObjectChanges.AddItem(obj, null);
					break;
				default:
					throw new ArgumentOutOfRangeException(changesKind.ToString());
			}

			if (owningObjectChanges.ChangesKind == ChangesKind.NotChanged)
				owningObjectChanges.ChangesKind = ChangesKind.Updated;
		}

		/// <summary>
		/// Removed pins go first. Clearing the queues keeps a second BuildReport from applying them
		/// again.
		/// </summary>
		private void ProcessNestedObjects()
		{
			foreach (var dmObj in removedObjects)
				ProcessNestedObject(dmObj, ChangesKind.Removed);
			removedObjects.Clear();
			foreach (var dmObj in addedObjects)
				ProcessNestedObject(dmObj, ChangesKind.Added);
			addedObjects.Clear();
		}

		/// <summary>
		/// Only two levels deep, so grandchildren are not indexed.
		/// </summary>
		private void BuildIndex()
		{
			foreach (var item in Items)
			{
				AddObjectToIndex(item);
				foreach (var child in item.Items)
					AddObjectToIndex(child);
			}
		}

		private void InterpretChanges()
		{
			foreach (var item in Items)
				ChangesInterpreter.Perform(item);
		}

		/// <summary>
		/// A part, pin or parameter is skipped when a child with its unique id or handle already
		/// exists. Anything else is added as NotChanged with no base side. A child with neither a
		/// unique id nor a handle is always added.
		/// </summary>
		private void AddRemainingItems(IDMObject obj, ObjectChanges changes)
		{
			var sameParameters = new HashSet<string>(changes.Items.Select(i => i.Handle)
				.Where(h => !string.IsNullOrEmpty(h)));

			if (obj is IComponent component)
			{
				foreach (var part in component.GetParts())
				{
					string uniqueId = part.GetUniqueId();
					if (!string.IsNullOrEmpty(uniqueId) && changes.FindItemByUniqueIdPath(uniqueId) != null)
						continue;
					GetObjectHandle(part, out string handle);
					if (!string.IsNullOrEmpty(handle) && sameParameters.Contains(handle))
						continue;
					var partChanges = new ObjectChanges(null, part, ChangesKind.NotChanged, this, uniqueId, handle, part.GetDisplayText());
					changes.AddItem(partChanges);
				}
				foreach (var pin in component.GetPins())
				{
					string uniqueId = pin.GetUniqueId();
					if (!string.IsNullOrEmpty(uniqueId) && changes.FindItemByUniqueIdPath(uniqueId) != null)
						continue;
					GetObjectHandle(pin, out string handle);
					if (!string.IsNullOrEmpty(handle) && sameParameters.Contains(handle))
						continue;
					var partChanges = new ObjectChanges(null, pin, ChangesKind.NotChanged, this, uniqueId, handle, pin.GetDisplayText());
					changes.AddItem(partChanges);
				}
			}

			foreach (var parameter in obj.GetParameters(includeSystemParameters: true))
			{
				string uniqueId = parameter.GetUniqueId();
				if (!string.IsNullOrEmpty(uniqueId) && changes.FindItemByUniqueIdPath(uniqueId) != null)
					continue;
				GetObjectHandle(parameter, out string handle);
				if (!string.IsNullOrEmpty(handle) && sameParameters.Contains(handle))
					continue;
				var parameterChanges = new ObjectChanges(null, parameter, ChangesKind.NotChanged, this, uniqueId, handle, parameter.GetDisplayText());
				changes.AddItem(parameterChanges);
			}
		}

		/// <summary>
		/// Only the new-side document is walked, so a document with no new side adds nothing.
		/// Components without a handle are skipped. A component with a unique id is looked up only
		/// by that id, and a component without one only by handle.
		/// </summary>
		private void AddRemainingComponents()
		{
			if (Document == null)
				return;
			ObjectChanges component = null;
			foreach (var comp in Document.GetComponents())
			{
				if(!GetObjectHandle(comp, out var handle))
					continue;
				string uniqueId = comp.GetUniqueId();
				if (!string.IsNullOrEmpty(uniqueId))
				{
					component = FindItemByUniqueIdPath(uniqueId);
					if (component != null)
					{
						AddRemainingItems(comp, component);
						continue;
					}
				}
				else
				{
					component = FindItemByHandle(handle);
					if (component != null)
					{
						AddRemainingItems(comp, component);
						continue;
					}
				}

				component = new ObjectChanges(null, comp, ChangesKind.NotChanged, this, uniqueId, handle, comp.GetDisplayText());
				AddItem(component);
				AddRemainingItems(comp, component);
			}

		}

		/// <summary>
		/// Components go first so queued pins can find their part items. Indexing goes last so it
		/// sees the kinds left by the earlier steps, including promotions to Updated.
		/// </summary>
		public void BuildReport()
		{
			AddRemainingComponents();
			ProcessNestedObjects();
			InterpretChanges();
			BuildIndex();
		}

		/// <summary>
		/// Only top-level items are passed to the assigner.
		/// </summary>
		public void BuildGroups(GroupAssigner groupAssigner)
		{
			foreach (var item in Items)
				groupAssigner.AssignGroup(item);
		}
	}
}
