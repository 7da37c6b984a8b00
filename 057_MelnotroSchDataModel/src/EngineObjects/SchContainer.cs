using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	/// <summary>
	/// An engine object that holds child engine objects. The children live in the data object's
	/// list; each child's engine object is reached as the owner of its data object.
	/// </summary>
	public abstract class SchContainer : SchContainedObject
	{
		protected SchContainer(ISchDataObject dataObject) : base(dataObject)
		{
		}

		public new SchDataContainer DataObject => (SchDataContainer)GetDataObject();

		public SchDataContainer GetSchDataContainer()
		{
			return DataObject;
		}

		public int ObjectsCount()
		{
			return DataObject.Count();
		}

		public SchContainedObject GetObject(int index)
		{
			return GetOwnerByDataObject(DataObject.GetAt(index));
		}

		public SchBasicContainer GetOwnerByDataObject(ISchDataObject dataObject)
		{
			return dataObject?.GetOwner() as SchBasicContainer;
		}

		/// <summary>
		/// -1 when the object is not a direct child.
		/// </summary>
		public int IndexOfObject(SCHInterfaces.IBasicContainer container)
		{
			ISchDataObject dataObject = (container as IDataObjectOwner)?.GetDataObject();
			int count = DataObject.Count();
			for (int i = 0; i < count; i++)
			{
				if (DataObject.GetAt(i) == dataObject)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// An object still held by another container is taken out of it first.
		/// </summary>
		public void AddContainedObject(SCHInterfaces.IBasicContainer container)
		{
			ISchDataObject dataObject = (container as IDataObjectOwner)?.GetDataObject();
			if (dataObject == null)
			{
				return;
			}
			(dataObject.GetOwnerContainer() as SchDataContainer)?.Remove(dataObject);
			DataObject.Add(dataObject);
		}

		public void RemoveContainedObject(SCHInterfaces.IBasicContainer container)
		{
			(container as SchBasicContainer)?.BeforeRemoveAsContainedObject();
			RemoveObject(container);
		}

		/// <summary>
		/// Takes the object out and leaves it pointing at no container.
		/// </summary>
		public void RemoveContainedObjectAndClearOwnerContainer(SCHInterfaces.IBasicContainer container)
		{
			RemoveContainedObject(container);
			(container as SchContainer)?.SetOwnerContainerOnly(null);
		}

		public void RemoveObject(SCHInterfaces.IBasicContainer container)
		{
			ISchDataObject dataObject = (container as IDataObjectOwner)?.GetDataObject();
			if (dataObject != null)
			{
				DataObject.Remove(dataObject);
			}
		}

		public void MoveObjectToEnd(SCHInterfaces.IBasicContainer container)
		{
			RemoveObject(container);
			AddContainedObject(container);
		}

		public void MoveObjectToBeginning(SCHInterfaces.IBasicContainer container)
		{
			MoveObjectToIndex(container, 0);
		}

		/// <summary>
		/// Puts the object just before the reference in the list, so it is drawn behind it.
		/// </summary>
		public void MoveObjectBeforeReference(SCHInterfaces.IBasicContainer container, SCHInterfaces.IBasicContainer reference)
		{
			int index = IndexOfObject(reference);
			if (index < 0)
			{
				return;
			}
			MoveObjectToIndex(container, IndexOfObject(container) < index ? index - 1 : index);
		}

		/// <summary>
		/// Puts the object just after the reference in the list, so it is drawn in front of it.
		/// </summary>
		public void MoveObjectBehindReference(SCHInterfaces.IBasicContainer container, SCHInterfaces.IBasicContainer reference)
		{
			int index = IndexOfObject(reference);
			if (index < 0)
			{
				return;
			}
			MoveObjectToIndex(container, IndexOfObject(container) < index ? index : index + 1);
		}

		private void MoveObjectToIndex(SCHInterfaces.IBasicContainer container, int index)
		{
			ISchDataObject dataObject = (container as IDataObjectOwner)?.GetDataObject();
			if (dataObject != null)
			{
				DataObject.MoveObjectToIndex(dataObject, index);
			}
		}

		/// <summary>
		/// Removes and destroys the direct children whose kind is in the set, from the last one
		/// back.
		/// </summary>
		public void FreeContainedObjects(TObjectSet objectSet)
		{
			for (int i = DataObject.Count() - 1; i >= 0; i--)
			{
				ISchDataObject dataObject = DataObject.GetAt(i);
				if (objectSet.ContainsValue(dataObject.GetObjectID()))
				{
					FreeObject(dataObject);
				}
			}
		}

		public void FreeAllContainedObjects()
		{
			for (int i = DataObject.Count() - 1; i >= 0; i--)
			{
				FreeObject(DataObject.GetAt(i));
			}
		}

		private void FreeObject(ISchDataObject dataObject)
		{
			DataObject.Remove(dataObject);
			GetOwnerByDataObject(dataObject)?.DestroyObject();
		}

		/// <summary>
		/// Objects kept in fields rather than in the child list, such as a component's designator.
		/// </summary>
		public virtual void GetFieldObjects(ICollection<SchBasicContainer> fieldObjects)
		{
		}

		/// <summary>
		/// Points the data object at its container without adding it to the container's list.
		/// </summary>
		public void SetOwnerContainerOnly(ISchDataObject container)
		{
			DataObject.SetOwnerContainer(container);
		}

		public void SetState_UniqueId(string value)
		{
			DataObject.SetUniqueId(value);
		}

		public virtual string GetState_UniqueId()
		{
			return DataObject.GetUniqueId();
		}

		/// <summary>
		/// Clears the unique ids of all children, which take new ones when they are next added.
		/// </summary>
		public virtual void ResetUniqueIds()
		{
			for (int i = DataObject.Count() - 1; i >= 0; i--)
			{
				GetOwnerByDataObject(DataObject.GetAt(i))?.ResetUniqueIds();
			}
		}

		public virtual string GetState_IdentifierString()
		{
			return string.Empty;
		}

		public virtual string GetState_DescriptionString()
		{
			return GetState_IdentifierString();
		}
	}
}
