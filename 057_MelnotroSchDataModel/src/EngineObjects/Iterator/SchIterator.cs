using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Iterator.Filters;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Iterator
{
	/// <summary>
	/// Iterates the engine objects below an engine object: a data-model iterator over the
	/// object's data object that yields the engine owners of the data objects it finds.
	/// </summary>
	public class SchIterator : IEnumerable<ISch_BasicContainer>, ISch_Iterator
	{
		private readonly SchDataIterator dataIterator;

		private ISchDataObject container;

		public SchIterator(IGraphicalObject container, TLookupDepth depth, TObjectSet objectSet)
			: this((container as IDataObjectOwner)?.GetDataObject(), depth, objectSet)
		{
		}

		public SchIterator(IGraphicalObject container, TLookupDepth depth, TObjectId objectId)
			: this(container, depth, new TObjectSet(new[] { objectId }))
		{
		}

		/// <summary>
		/// All kinds, to the depth set afterwards through Depth.
		/// </summary>
		public SchIterator(IGraphicalObject container)
			: this((container as IDataObjectOwner)?.GetDataObject(), TLookupDepth.TLookupDepth_AllChildren)
		{
		}

		/// <summary>
		/// Walks with the given data-model iterator, such as a library iterator.
		/// </summary>
		protected SchIterator(SchDataIterator dataIterator, ISchDataObject container)
		{
			this.container = container;
			this.dataIterator = dataIterator;
		}

		public SchIterator(ISchDataObject container, TLookupDepth depth)
		{
			this.container = container;
			dataIterator = new SchDataIterator(container);
			dataIterator.SetDepth(depth);
		}

		public SchIterator(ISchDataObject container, TLookupDepth depth, TObjectSet objectSet)
			: this(container, depth)
		{
			dataIterator.AddObjectIdFilter(objectSet);
		}

		public SchIterator(ISchDataObject container, TLookupDepth depth, TObjectId objectId)
			: this(container, depth, new TObjectSet(new[] { objectId }))
		{
		}

		public TLookupDepth Depth
		{
			get => dataIterator.Depth;
			set => dataIterator.SetDepth(value);
		}

		/// <summary>
		/// Walks the given object instead of the one the iterator was made for.
		/// </summary>
		public void SetContainer(ISch_BasicContainer container)
		{
			this.container = (container as IDataObjectOwner)?.GetDataObject();
			dataIterator.SetContainer(this.container);
		}

		/// <summary>
		/// Drops every filter, so all objects to the depth pass again.
		/// </summary>
		public void SetState_FilterAll() => dataIterator.ClearFilterList();

		public void AddFilter_PartPrimitives(int partId, byte displayMode) => dataIterator.AddPartPrimitivesFilter(partId, displayMode);

		public void AddFilter_CurrentDisplayModePrimitives() => dataIterator.AddCurrentDisplayModePrimitivesFilter();

		public ISch_BasicContainer FirstSchObject() => dataIterator.First(container);

		/// <summary>
		/// Null after the last object.
		/// </summary>
		public ISch_BasicContainer NextSchObject() => dataIterator.Next();

		public void AddFilter_ObjectSet(ref TObjectSet objectSet) => dataIterator.AddObjectIdFilter(ref objectSet);

		public void AddFilter_ObjectSet(TObjectSet objectSet) => dataIterator.AddObjectIdFilter(objectSet);

		/// <summary>
		/// The all-levels depths walk every level below the container; the others only its
		/// children.
		/// </summary>
		public void SetState_IterationDepth(TIterationDepth depth)
		{
			Depth = depth == TIterationDepth.eIterateAllLevels || depth == TIterationDepth.eProcessAllLevels
				? TLookupDepth.TLookupDepth_AllChildren
				: TLookupDepth.EDEPTH_SUBITEM;
		}

		public static IEnumerable<T> GetObjects<T>(ISchDataObject container, TLookupDepth depth, TObjectId objectId)
		{
			return new SchIterator(container, depth, objectId).GetObjects<T>();
		}

		public static IEnumerable<T> GetObjects<T>(IBasicContainer container, TLookupDepth depth, TObjectId objectId)
		{
			return GetObjects<T>((container as IDataObjectOwner)?.GetDataObject(), depth, objectId);
		}

		public static IEnumerable<T> GetObjects<T>(IBasicContainer container, TLookupDepth depth, TObjectSet objectSet)
		{
			return new SchIterator((container as IDataObjectOwner)?.GetDataObject(), depth, objectSet).GetObjects<T>();
		}

		public static IEnumerable<T> GetObjects<T>(IBasicContainer container, TLookupDepth depth, IEnumerable<TObjectId> objectIds)
		{
			return GetObjects<T>(container, depth, new TObjectSet(objectIds));
		}

		/// <summary>
		/// Every object below the container, of any kind.
		/// </summary>
		public static IEnumerable<T> GetObjects<T>(IBasicContainer container)
		{
			return new SchIterator((container as IDataObjectOwner)?.GetDataObject(), TLookupDepth.TLookupDepth_AllChildren).GetObjects<T>();
		}

		public void AddFilter_CurrentPartPrimitives() => dataIterator.AddCurrentPartPrimitivesFilter();

		public void AddFilter(SchDataIteratorFilterAbstract filter) => dataIterator.FilterList.Add(filter);

		public IEnumerable<T> GetObjects<T>() => this.OfType<T>();

		public IEnumerator<ISch_BasicContainer> GetEnumerator()
		{
			foreach (ISchDataObject dataObject in dataIterator)
			{
				yield return dataObject.GetOwner();
			}
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
