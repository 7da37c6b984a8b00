using System;
using System.Collections.Generic;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// Base of every object of the schematic data model: its owner links, the save-time indexes
	/// and its unique id and handle.
	/// </summary>
	public abstract class SchDataObject : ISchDataObject, Melnotro.Sch.DataModel.Interfaces.IUniqueIdOwner
	{
		private readonly TObjectId objectId;
		private ISch_BasicContainer owner;
		private ISchDataObject ownerContainer;
		private ISchDataObject originalContainer;
		private bool isAccessible = true;
		private int indexInSheetForSave = -1;
		private bool ignoreOnLoad;
		private bool inContainer;
		private bool ownerIndexForSaveAdditionalList;
		private int ownerIndexForSave = -1;
		private string uniqueId = string.Empty;
		private string handle = string.Empty;
		private int generalField;

		protected SchDataObject(ISch_BasicContainer owner, TObjectId objectId)
		{
			this.owner = owner;
			this.objectId = objectId;
		}

		/// <summary>
		/// A copy of the given object: the same owner and id, with its fields copied over.
		/// </summary>
		protected SchDataObject(SchDataObject source) : this(source.owner, source.objectId)
		{
			source.CopyFieldsTo(this);
		}

		public ISch_BasicContainer Owner => owner;

		public ISch_BasicContainer GetOwner() => owner;

		public void SetOwner(ISch_BasicContainer argValue) => owner = argValue;

		public ISchDataObject GetOwnerContainer() => ownerContainer;

		public void SetOwnerContainer(ISchDataObject argObj) => ownerContainer = argObj;

		public ISchDataObject GetOriginalContainer() => originalContainer;

		public void SetOriginalContainer(ISchDataObject argValue) => originalContainer = argValue;

		public bool GetIsAccessible() => isAccessible;

		public void SetIsAccessible(bool argValue) => isAccessible = argValue;

		public int GetIndexInSheetForSave() => indexInSheetForSave;

		public void SetIndexInSheetForSave(int argValue) => indexInSheetForSave = argValue;

		public bool GetIgnoreOnLoad() => ignoreOnLoad;

		public void SetIgnoreOnLoad(bool argValue) => ignoreOnLoad = argValue;

		public TObjectId GetObjectID() => objectId;

		public bool GetInContainer() => inContainer;

		public void SetInContainer(bool argValue) => inContainer = argValue;

		public bool GetOwnerIndexForSaveAdditionalList() => ownerIndexForSaveAdditionalList;

		public void SetOwnerIndexForSaveAdditionalList(bool argValue) => ownerIndexForSaveAdditionalList = argValue;

		public int GetOwnerIndexForSave() => ownerIndexForSave;

		public void SetOwnerIndexForSave(int argValue) => ownerIndexForSave = argValue;

		/// <summary>
		/// A scratch mark that the engine sets while it walks objects, e.g. to pair children on a
		/// restore; it is not stored in files.
		/// </summary>
		public int GetGeneralField() => generalField;

		public void SetGeneralField(int argValue) => generalField = argValue;

		public string GetUniqueId() => uniqueId;

		public virtual void SetUniqueId(string argValue) => UpdateUniqueId(argValue);

		/// <summary>
		/// Stores the id without the checks an override of SetUniqueId may add.
		/// </summary>
		public void UpdateUniqueId(string value) => uniqueId = value ?? string.Empty;

		public void ResetUniqueId() => uniqueId = string.Empty;

		/// <summary>
		/// Eight capital letters, the form unique ids have in stored files.
		/// </summary>
		public virtual string GenerateUniqueId()
		{
			char[] letters = new char[8];
			byte[] bytes = Guid.NewGuid().ToByteArray();
			for (int i = 0; i < letters.Length; i++)
			{
				letters[i] = (char)('A' + bytes[i] % 26);
			}
			return new string(letters);
		}

		/// <summary>
		/// The top-most container is reached by following the owner containers up.
		/// </summary>
		public ISchDataObject GetTopMostContainer()
		{
			ISchDataObject current = this;
			while (current.GetOwnerContainer() != null)
			{
				current = current.GetOwnerContainer();
			}
			return current;
		}

		public ISch_BasicContainer GetTopMostContainerOwner() => GetTopMostContainer().GetOwner();

		/// <summary>
		/// The document the object lies in, or null for an object outside any document.
		/// </summary>
		public SchDataDocument GetDocument() => GetTopMostContainer() as SchDataDocument;

		public ISch_BasicContainer GetOriginalTopMostContainerOwner()
		{
			ISchDataObject current = this;
			while (current.GetOriginalContainer() != null)
			{
				current = current.GetOriginalContainer();
			}
			return current.GetOwner();
		}

		public string GetHandle() => handle;

		public void SetHandle(string argValue) => handle = argValue ?? string.Empty;

		public ISch_BasicContainer GetOwnerDocumentOwner() => GetTopMostContainerOwner();

		public ISch_BasicContainer GetDocumentOwner() => owner?.GetState_OwnerSchDocument() as ISch_BasicContainer ?? GetTopMostContainerOwner();

		public ISch_BasicContainer GetOwnerContainerOwner() => ownerContainer?.GetOwner();

		/// <summary>
		/// After loading, the owner index read from the file points into the list of loaded
		/// objects; the object at that index becomes the owner container and holds this one as a
		/// child. An index of -1 stands for the document, the first object of the list.
		/// </summary>
		public virtual void UpdateOwner(ISchDataObjectList argList)
		{
			ISchDataObject ownerObject = GetOwnerFromList(argList);
			if (ownerObject == null && ownerIndexForSave < 0 && argList != null && argList.Count() > 0 && argList.Get(0) != this)
			{
				ownerObject = argList.Get(0);
			}
			if (ownerObject is SchDataContainer container)
			{
				container.Add(this);
			}
			else
			{
				SetOwnerContainer(ownerObject);
			}
		}

		/// <summary>
		/// The object the stored owner index points at in the list of loaded objects, or null.
		/// </summary>
		protected ISchDataObject GetOwnerFromList(ISchDataObjectList argList)
		{
			if (argList == null || ownerIndexForSave < 0 || ownerIndexForSave >= argList.Count())
			{
				return null;
			}
			return argList.Get(ownerIndexForSave);
		}

		/// <summary>
		/// A new object of the same class and id, with the fields copied over.
		/// </summary>
		public virtual ISchDataObject Replicate()
		{
			ISchDataObject copy = (ISchDataObject)Activator.CreateInstance(GetType(), owner, objectId);
			CopyFieldsTo(copy);
			return copy;
		}

		public virtual void CopyFieldsTo(ISchDataObject argDataObject)
		{
			argDataObject.SetIsAccessible(isAccessible);
			argDataObject.SetIgnoreOnLoad(ignoreOnLoad);
			argDataObject.SetInContainer(inContainer);
			argDataObject.SetUniqueId(uniqueId);
		}

		public virtual void SetDefault(TUnitSystem argUnit)
		{
			isAccessible = true;
		}

		public virtual bool IsGlobalObject() => false;

		public virtual bool HandleNeeded() => false;

		public void CreateHandle()
		{
			if (string.IsNullOrEmpty(handle))
			{
				handle = Guid.NewGuid().ToString("N");
			}
		}

		public void DestroyHandle() => handle = string.Empty;

		/// <summary>
		/// The objects a field of this one holds (for example a sheet symbol's name and file name),
		/// which are saved and iterated with it.
		/// </summary>
		/// <summary>
		/// Makes this object the owner container of each of its field objects.
		/// </summary>
		public void SetOwnerContainerForFieldObjects()
		{
			foreach (ISchDataObject fieldObject in GetFieldObjects())
			{
				fieldObject.SetOwnerContainer(this);
			}
		}

		public virtual IEnumerable<ISchDataObject> GetFieldObjects()
		{
			yield break;
		}

		/// <summary>
		/// Marks the fonts this object uses so that only those are written to the font table.
		/// </summary>
		public virtual void MarkFontEntryInFontTable()
		{
		}
	}
}
