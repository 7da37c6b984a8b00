using System;
using System.Collections.Generic;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A data object that holds child data objects in order.
	/// </summary>
	public abstract class SchDataContainer : SchDataObject, Melnotro.Sch.Interfaces.Objects.ISchDataContainer
	{
		private readonly List<ISchDataObject> children = new List<ISchDataObject>();

		private readonly HashSet<string> uniqueIds = new HashSet<string>();

		protected SchDataContainer(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataContainer(SchDataContainer source) : base(source)
		{
		}

		public int Count() => children.Count;

		public ISchDataObject GetAt(int index) => children[index];

		/// <summary>
		/// The fonts of its children and field objects are saved with it.
		/// </summary>
		public override void MarkFontEntryInFontTable()
		{
			foreach (ISchDataObject child in children)
			{
				(child as SchDataObject)?.MarkFontEntryInFontTable();
			}
			foreach (ISchDataObject fieldObject in GetFieldObjects())
			{
				(fieldObject as SchDataObject)?.MarkFontEntryInFontTable();
			}
			base.MarkFontEntryInFontTable();
		}

		/// <summary>
		/// A copy holds copies of the children, in order.
		/// </summary>
		public override ISchDataObject Replicate()
		{
			var copy = (SchDataContainer)base.Replicate();
			foreach (var child in children)
			{
				copy.Add(child.Replicate());
			}
			return copy;
		}

		public IEnumerable<T> GetObjects<T>() => System.Linq.Enumerable.OfType<T>(children);

		/// <summary>
		/// Hands the children that pass the processor's filters to the processor, in order. All
		/// children are walked down for the all-children depths, passing ports for
		/// TLookupDepth_RootAndAllPorts; any other depth stays on this level.
		/// </summary>
		public void GetIteratedObjectList(ISchDataObjectProcessor processor)
		{
			ISchDataObjectFilter filter = processor as ISchDataObjectFilter;
			foreach (ISchDataObject child in children)
			{
				bool passed = filter == null || (child is SchDataObject dataObject
					&& filter.FilterList.ObjectPassCustomFilter(dataObject)
					&& filter.FilterList.ObjectPassFilters(dataObject));
				if (passed)
				{
					processor.ProcessObject(child, filter);
				}
				if (child is SchDataContainer childContainer && filter != null
					&& (filter.Depth == TLookupDepth.TLookupDepth_AllChildren || filter.Depth == TLookupDepth.EDEPTH_ALLDESCENDENTS
						|| (filter.Depth == TLookupDepth.TLookupDepth_RootAndAllPorts && passed && child.GetObjectID() == TObjectId.ePort)))
				{
					childContainer.GetIteratedObjectList(processor);
				}
			}
		}

		/// <summary>
		/// The child parameters in order.
		/// </summary>
		public IEnumerable<ISchDataParameter> GetParameters()
		{
			foreach (ISchDataObject child in children)
			{
				if (child is ISchDataParameter parameter)
				{
					yield return parameter;
				}
			}
		}

		/// <summary>
		/// The first child parameter with this name, compared ignoring case; null when there is
		/// none.
		/// </summary>
		public ISchDataParameter GetParameterByName(string name)
		{
			foreach (ISchDataObject child in children)
			{
				if (child is SchDataParameter parameter && string.Equals(parameter.GetName(), name, StringComparison.OrdinalIgnoreCase))
				{
					return parameter;
				}
			}
			return null;
		}

		/// <summary>
		/// The object itself and everything it holds, at every level.
		/// </summary>
		public int CountAllLevels()
		{
			int count = 1;
			foreach (ISchDataObject child in children)
			{
				count += child is Melnotro.Sch.Interfaces.Objects.ISchDataContainer container ? container.CountAllLevels() : 1;
			}
			return count;
		}

		/// <summary>
		/// Moves a child to the given position among the children; an index past the end puts it
		/// last. Objects that are not children stay where they are.
		/// </summary>
		public void MoveObjectToIndex(ISchDataObject child, int index)
		{
			if (!children.Remove(child))
			{
				return;
			}
			children.Insert(Math.Max(0, Math.Min(index, children.Count)), child);
		}

		public void Add(ISchDataObject child)
		{
			children.Add(child);
			child.SetOwnerContainer(this);
			child.SetInContainer(true);
			FixObjectUniqueIdIfRequired(child);
		}

		public void Remove(ISchDataObject child)
		{
			if (children.Remove(child))
			{
				child.SetOwnerContainer(null);
				child.SetInContainer(false);
				RemoveObject(child.GetUniqueId());
			}
		}

		/// <summary>
		/// A child added without a unique id, or with one another child already holds, gets a new
		/// id, and the change is recorded.
		/// </summary>
		protected virtual void FixObjectUniqueIdIfRequired(ISchDataObject obj)
		{
			string oldUniqueId = obj.GetUniqueId();
			if (oldUniqueId.Length != 0 && uniqueIds.Add(oldUniqueId))
			{
				return;
			}
			obj.SetUniqueId(GenerateUniqueId());
			uniqueIds.Add(obj.GetUniqueId());
			RecordObjectUniqueIdChange(obj, oldUniqueId);
		}

		protected virtual void RecordObjectUniqueIdChange(ISchDataObject obj, string oldUniqueId)
		{
		}

		/// <summary>
		/// Frees the unique id of a child that was removed.
		/// </summary>
		protected virtual void RemoveObject(string uniqueId)
		{
			uniqueIds.Remove(uniqueId);
		}
	}
}
