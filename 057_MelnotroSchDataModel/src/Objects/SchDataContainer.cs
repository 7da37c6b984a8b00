using System.Collections.Generic;
using Melnotro.Sch.DataModel.Interfaces;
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
					&& (filter.Depth == TLookupDepth.TLookupDepth_AllChildren
						|| (filter.Depth == TLookupDepth.TLookupDepth_RootAndAllPorts && passed && child.GetObjectID() == TObjectId.ePort)))
				{
					childContainer.GetIteratedObjectList(processor);
				}
			}
		}

		public void Add(ISchDataObject child)
		{
			children.Add(child);
			child.SetOwnerContainer(this);
			child.SetInContainer(true);
		}

		public void Remove(ISchDataObject child)
		{
			if (children.Remove(child))
			{
				child.SetOwnerContainer(null);
				child.SetInContainer(false);
			}
		}
	}
}
