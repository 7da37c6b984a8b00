/*
 * Collects the differences between a base project and a changed project into one DocumentChanges
 * per document pair and a set of NetChanges keyed by full net name. Callers feed differences
 * through AddAddedObject, AddRemovedObject, AddPropertyDifference and AddExtraMember. Each object
 * is routed to the DocumentChanges whose document id matches the object's owner document name.
 * Build runs after that input: it completes each document, assigns groups, then fills every
 * registered net with its matched lines and net items and sets drawing kinds on the documents.
 * Nets registered after Build get no members filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.Matching;
using RT_LoggerInterfaces;
using RT_Workspace;

namespace Melnotro.Comparison.LogicalChangesReport
{
	internal class ChangesReport
	{
		private readonly ILogger logger;
		/// <summary>
		/// One entry per full net name. The first caller of GetOrAddNetChanges fixes the entry's
		/// initial changes kind.
		/// </summary>
		private readonly Dictionary<string, NetChanges> nets = new Dictionary<string, NetChanges>();
		/// <summary>
		/// Kept in document-pair order. Lookups scan it linearly and return the first match.
		/// </summary>
		private readonly List<DocumentChanges> documents = new List<DocumentChanges>();

		public ChangesReport(ProjectDocumentPairs documentPairs, ILogger logger)
		{
			this.logger = logger;
			FillDocumentList(documentPairs);
		}

		public IEnumerable<NetChanges> Nets => nets.Values;

		public IEnumerable<DocumentChanges> Documents => documents;

		/// <summary>
		/// Each net counts as one difference however many items it has, while documents add only
		/// their indexed items. Example: 2 nets plus documents with DifferenceCount 3 and 0 gives
		/// 5.
		/// </summary>
		public int GetDifferenceCount() => nets.Count + documents.Sum(d => d.DifferenceCount);

		/// <summary>
		/// A document outside a project, or in the free-documents project, uses its own folder as
		/// the project path. A null document gives null.
		/// </summary>
		private string GetProjectPathFromDocument(IDocument document)
		{
			if (document == null)
				return null;
			var project = document?.DM_Project();
			if (project == null || project.IsFreeDocumentsProject())
				return System.IO.Path.GetDirectoryName(document.DM_FullPath());
			return project.DM_ProjectFullPath();
		}

		/// <summary>
		/// Looks only at the first document pair, so it returns null when there are no pairs or
		/// that pair has no base side.
		/// </summary>
		public string GetBaseProjectPath() => GetProjectPathFromDocument(documents.FirstOrDefault()?.BaseDocument);

		public string GetProjectPath() => GetProjectPathFromDocument(documents.FirstOrDefault()?.Document);

		private void FillDocumentList(ProjectDocumentPairs documentPairs)
		{
			foreach (var documentPair in documentPairs.Documents)
			{
				IDocument baseDocument = documentPair.BaseDocument;
				IDocument document = documentPair.Document;
				// Uses the base side when both sides exist, so id, path and file name come from
				// the base document.
				IDocument actualDocument = documentPair.BaseDocument ?? documentPair.Document;
				ChangesKind changesKind = CommonHelper.AssumeChangesKind(baseDocument, document);
				this.documents.Add(new DocumentChanges(baseDocument, document, changesKind, actualDocument.GetId(), actualDocument.DM_FullPath(), actualDocument.DM_FileName()));
			}
		}

		/// <summary>
		/// Matches the id against either side of each pair with SameText and returns the first hit,
		/// or null when none matches.
		/// </summary>
		private DocumentChanges GetDocumentChangesById(string id)
		{
			foreach (var documentChanges in this.documents)
			{
				if (!id.SameText(documentChanges.BaseDocument?.GetId()) && !id.SameText(documentChanges.Document?.GetId()))
					continue;
				return documentChanges;
			}
			return null;
		}

		public DocumentChanges GetDocumentChanges(IDocument document)
		{
			return GetDocumentChangesById(document.GetId());
		}

		/// <summary>
		/// The owner document name is compared against document ids, not paths.
		/// </summary>
		private DocumentChanges GetDocumentChanges(IDMObject obj)
		{
			string id = obj.DM_OwnerDocumentName();
			return GetDocumentChangesById(id);
		}

		/// <summary>
		/// BuildReport must run first so item trees are complete before grouping and before the pin
		/// dictionary is taken from them. The dictionary keeps the first item for each full pin
		/// name, so duplicates across documents collapse to one.
		/// </summary>
		public void Build()
		{
			foreach (var document in this.Documents)
				document.BuildReport();
			var groupAssigner = new GroupAssigner();
			foreach (var document in this.documents)
				document.BuildGroups(groupAssigner);
			Dictionary<string, ObjectChanges> throughProjectPinList = Documents.SelectMany(d => d.GetItemsRecursively())
				.Where(i => i.ObjectKind == TWorkspaceObjectId.eWS_PIN)
				.GroupBy(i => ((INetItem)i.AnyObject).DM_FullPinName())
				.ToDictionary(g => g.Key, g => g.First());
			foreach (var net in this.Nets)
				AddNetItemsToIndex(net, throughProjectPinList);
		}

		/// <summary>
		/// Lines come before net items. A null net, from an added or removed net, yields no
		/// members, so the matcher pairs every member of the other side with null.
		/// </summary>
		private IEnumerable<IDMObject> GetNetMembers(INet net)
		{
			if (net == null)
				return Enumerable.Empty<IDMObject>();
			return net.GetLines().Concat(net.GetNetItems());
		}

		private void AddNetItemsToIndex(NetChanges netChanges, Dictionary<string, ObjectChanges> throughProjectPinList)
		{
			// Graphical nets are matched by display text and all other objects by document handle.
			// The handle lookup's bool result is not checked here, so the key is whatever the out
			// parameter holds.
			var matchingMethodsProvider = new MatchingMethodsProvider<IDMObject>(m =>
			{
				if (m.DM_ObjectKind() == TWorkspaceObjectId.eWS_GRAPHICAL_NET)
					return m.GetDisplayText();
				this.GetDocumentChanges(m).GetObjectHandle(m, out var handle);
				return handle;
			});

			var netMatcher = new ObjectGroupsMatcher<IDMObject, TWorkspaceObjectId>(m => m.DM_ObjectKind(), _ => matchingMethodsProvider, logger);
			// Each pair's kind comes from which side exists: only the new side gives Added, only
			// the base side gives Removed, and both sides give NotChanged.
			foreach (var objectPair in netMatcher.Match(GetNetMembers(netChanges.BaseNet), GetNetMembers(netChanges.Net)))
			{
				IDMObject baseObj = objectPair.Obj1;
				IDMObject obj = objectPair.Obj2;
				IDMObject anyObject = obj ?? baseObj;
				TWorkspaceObjectId objectKind = anyObject.DM_ObjectKind();
				DocumentChanges documentChanges = GetDocumentChanges(anyObject);
				// Members that have no handle in their document are left out of the net entirely.
				if (!documentChanges.GetObjectHandle(anyObject, out var handle))
					continue;
				ObjectChanges changes = documentChanges.FindItemByHandle(handle);
				if (changes == null)
				{
					if (objectKind == TWorkspaceObjectId.eWS_PIN)
					{
						// A pin the document cannot find by handle falls back to the project-wide
						// pin item with the same full pin name.
						throughProjectPinList.TryGetValue(((INetItem)anyObject).DM_FullPinName(), out changes);
					}
				}
				ChangesKind changesKind;
				if (baseObj == null && obj != null)
					changesKind = ChangesKind.Added;
				else if (baseObj != null && obj == null)
					changesKind = ChangesKind.Removed;
				else
					changesKind = ChangesKind.NotChanged;

				if (changes == null)
				{
					ChangesKind drawingChangesKind = changesKind;
					if (objectKind == TWorkspaceObjectId.eWS_GRAPHICAL_NET)
					{
						// A graphical net missing on the new side is skipped entirely unless the
						// whole net was removed. Other graphical nets take the net's graphical
						// kind or, if that is null, the net's kind.
						if (changesKind == ChangesKind.Removed && netChanges.ChangesKind != ChangesKind.Removed)
							continue;
						drawingChangesKind = netChanges.GraphicalChangesKind ?? netChanges.ChangesKind;
					}
					documentChanges.MarkObjectForDrawing(handle, drawingChangesKind);
				}
				else
				{
					if (objectKind == TWorkspaceObjectId.eWS_PIN)
					{
						// A pin that already exists as NotChanged but was added to or removed from
						// this net gets only a drawing mark. The item's own kind is left as it is.
						if (changes.ChangesKind == ChangesKind.NotChanged && changes.ChangesKind != changesKind)
							documentChanges.MarkObjectForDrawing(handle, changesKind);
					}
				}
				string uniqueIdPath = anyObject.GetUniqueId();
				//если такой элемент в цепи уже есть - не дублируем его
				if (netChanges.FindItemByUniqueIdPath(uniqueIdPath) != null)
					continue;


				if (changes == null)
				{
					// The new item is added only to the net, not to documentChanges, so it does
					// not count in DifferenceCount.
					changes = new ObjectChanges(baseObj, obj, changesKind, documentChanges, uniqueIdPath, handle,
						anyObject.GetDisplayText());
				}

				netChanges.AddItem(changes);
			}
		}

		public NetChanges FindNetChanges(string netId)
		{
			return nets.TryGetValue(netId, out NetChanges netChanges) ? netChanges : null;
		}

		/// <summary>
		/// Later calls for the same name return the existing entry and ignore the kind passed in.
		/// Example: a property difference registers a net as Updated, then AddAddedObject for that
		/// name leaves it Updated.
		/// </summary>
		private NetChanges GetOrAddNetChanges(INet baseNet, INet net, ChangesKind changesKind)
		{
			var anyNet = net ?? baseNet;
			string netFullName = anyNet.DM_FullNetName();
			NetChanges netChanges = FindNetChanges(netFullName);
			if (netChanges != null)
				return netChanges;

			string netDisplayText = anyNet.DM_ShortDescriptorString();
			netChanges = new NetChanges(baseNet, net, changesKind, null,
				netFullName, null, netDisplayText);
			nets.Add(netFullName, netChanges);
			return netChanges;
		}

		/// <summary>
		/// With findExisting, the lookup uses the unique id when there is one and the handle
		/// otherwise. New items go through DocumentChanges.AddItem, which indexes them by handle
		/// unless their kind is NotChanged.
		/// </summary>
		private ObjectChanges AddObjectChanges(IDMObject baseObject, IDMObject obj, ChangesKind changesKind, bool findExisting)
		{
			IDMObject anyObject = obj ?? baseObject;
			var documentChanges = GetDocumentChanges(anyObject);
			if (!documentChanges.GetObjectHandle(anyObject, out var handle))
				return null;

			string uniqueId = anyObject.GetUniqueId();

			ObjectChanges objectChanges = null;
			if (findExisting)
			{
				if (!string.IsNullOrEmpty(uniqueId))
					objectChanges = documentChanges.FindItemByUniqueIdPath(uniqueId);
				else
					objectChanges = documentChanges.FindItemByHandle(handle);
			}

			if (objectChanges != null)
				return objectChanges;

			objectChanges = new ObjectChanges(baseObject, obj, changesKind, documentChanges,
				uniqueId, handle, anyObject.GetDisplayText());
			documentChanges.AddItem(objectChanges);
			return objectChanges;
		}

		public ObjectChanges GetOrAddObjectChanges(IDMObject baseObject, IDMObject obj)
		{
			ChangesKind changesKind = CommonHelper.AssumeChangesKind(baseObject, obj);
			return AddObjectChanges(baseObject, obj, changesKind, findExisting: true);
		}

		/// <summary>
		/// Only nets are handled. The net is registered as Updated with graphical kind NotChanged
		/// on every call. The member is added as NotChanged and carries its own net-item kind.
		/// </summary>
		public void AddExtraMember(IDMObject baseObject, IDMObject obj, IDMObject baseMember, IDMObject member)
		{
			var anyObject = obj ?? baseObject;
			if (anyObject is INet net)
			{
				var netChanges = GetOrAddNetChanges((INet)baseObject, (INet)obj, ChangesKind.Updated);
				netChanges.GraphicalChangesKind = ChangesKind.NotChanged;
				DocumentChanges documentChanges = GetDocumentChanges(anyObject);
				var objectChanges = netChanges.AddItem(baseMember, member, documentChanges, ChangesKind.NotChanged);
				objectChanges.NetItemChangesKind = CommonHelper.AssumeNetItemChangesKind(baseMember, member);
			}
		}

		/// <summary>
		/// Kinds not listed are ignored. Pins are only queued on their document and attached to
		/// their part during BuildReport.
		/// </summary>
		public void AddAddedObject(IDMObject obj)
		{
			switch (obj.DM_ObjectKind())
			{
				case TWorkspaceObjectId.eWS_NET:
					GetOrAddNetChanges(null, (INet)obj, ChangesKind.Added);
					break;
				case TWorkspaceObjectId.eWS_REGION:
				case TWorkspaceObjectId.eWS_PAD:
				{
					AddObjectChanges(baseObject: null, obj, ChangesKind.Added, findExisting: false);
					break;
				}
				case TWorkspaceObjectId.eWS_PIN:
				{
					var documentChanges = GetDocumentChanges(obj);
					documentChanges.AddAddedObject(obj);
					break;
				}
			}
		}

		/// <summary>
		/// Regions are recorded only when added, so a removed region falls through this switch.
		/// </summary>
		public void AddRemovedObject(IDMObject obj)
		{
			switch (obj.DM_ObjectKind())
			{
				case TWorkspaceObjectId.eWS_NET:
					GetOrAddNetChanges((INet)obj, null, ChangesKind.Removed);
					break;
				case TWorkspaceObjectId.eWS_PAD:
					AddObjectChanges(obj, null, ChangesKind.Removed, findExisting: false);
					break;
				case TWorkspaceObjectId.eWS_PIN:
				{
					var documentChanges = GetDocumentChanges(obj);
					documentChanges.AddRemovedObject(obj);
					break;
				}
			}
		}

		private void AddChangedProperty<TObj>(string oldValue, string newValue, DmObjectProperty property, ChangesContainer<TObj> container, string variantName) where TObj : IDMObject
		{
			var changedProperty = new ChangedProperty(property, property.GetName(), oldValue, newValue, variantName);
			container.AddChangedProperty(changedProperty);
		}

		private void AddChangedProperty<TObj>(IDMObject baseObject, IDMObject obj, DmObjectProperty property, ChangesContainer<TObj> container) where TObj : IDMObject
		{
			string oldValue = baseObject.GetPropertyValue(property);
			string newValue = obj.GetPropertyValue(property);
			AddChangedProperty(oldValue, newValue, property, container, variantName: null);
		}

		/// <summary>
		/// The kind is read from the new-side object. Only nets and pads are handled, and an
		/// existing NotChanged net is promoted to Updated.
		/// </summary>
		public void AddPropertyDifference(IDMObject baseObject, IDMObject obj, DmObjectProperty property)
		{
			var kind = obj.DM_ObjectKind();
			switch (kind)
			{
				case TWorkspaceObjectId.eWS_NET:
					{
						var netChanges = GetOrAddNetChanges((INet)baseObject, (INet)obj, ChangesKind.Updated);
						if (netChanges.ChangesKind == ChangesKind.NotChanged)
							netChanges.ChangesKind = ChangesKind.Updated;
						AddChangedProperty(baseObject, obj, property, netChanges);
						break;
					}
				case TWorkspaceObjectId.eWS_PAD:
					{
						var objectChanges = AddObjectChanges(baseObject, obj, ChangesKind.Updated, findExisting: true);
						AddChangedProperty(baseObject, obj, property, objectChanges);
						break;
					}
			}
		}

		/// <summary>
		/// The owner is found or created at document level, and the changed object is recorded as a
		/// child of the owner.
		/// </summary>
		public void AddPropertyDifference(IDMObject baseObject, IDMObject obj, IDMObject baseOwner, IDMObject owner, DmObjectProperty property)
		{
			var owningObjectChanges = this.GetOrAddObjectChanges(baseOwner, owner);
			var objectChanges = owningObjectChanges.AddItem(baseObject, obj);
			AddChangedProperty(baseObject, obj, property, objectChanges);
		}

		/// <summary>
		/// The caller supplies the variant's old and new values directly instead of having them
		/// read from the objects.
		/// </summary>
		public void AddPropertyDifference(IDMObject baseObject, IDMObject obj, IDMObject baseOwner, IDMObject owner, DmObjectProperty property, string variantName, string baseValue, string value)
		{
			var owningObjectChanges = this.GetOrAddObjectChanges(baseOwner, owner);
			var objectChanges = owningObjectChanges.AddItem(baseObject, obj);
			AddChangedProperty(baseValue, value, property, objectChanges, variantName);
		}
	}
}
