/*
 * Walks the objects of one data container under a lookup depth, a list of filters and an optional
 * custom filter. It offers two ways to walk: First/Next, which returns each object's owner, and a
 * standard enumerator over the data objects. Both build a fresh snapshot. The list of gathered
 * objects is cleared, and then the container's GetIteratedObjectList is called with this iterator.
 * Objects handed to ProcessObject are appended to that list. Depth, filter and container changes
 * call Reset first. Because one list is reused, each new enumeration regathers and replaces the
 * earlier snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Iterator.Filters;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchBase;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Iterator
{
	public class SchDataIterator : ISchDataIterator, IEnumerable<ISchDataObject>, ISchDataObjectFilter, ISchDataObjectProcessor
	{
		/// <summary>
		/// Shared empty list used whenever nothing has been gathered; nothing ever adds to it.
		/// </summary>
		private static readonly List<ISchDataObject> emptyList = new List<ISchDataObject>();

		protected ISchDataContainer Container => container;

		public TLookupDepth Depth { get; private set; } = TLookupDepth.TLookupDepth_AllChildren;

		public SchDataIteratorFilterList FilterList { get; }

		/// <summary>
		/// Starts on the empty list, so Next before First returns null.
		/// </summary>
		private List<ISchDataObject>.Enumerator enumerator = emptyList.GetEnumerator();

		private SchDataContainer container;

		/// <summary>
		/// Created lazily by the first ProcessObject call; it stays null while no object has been
		/// gathered.
		/// </summary>
		private List<ISchDataObject> iteratedObjectList =
			null;

		public SchDataIterator()
		{
			FilterList = new SchDataIteratorFilterList();
		}

		/// <summary>
		/// Accepts an engine-side container and iterates its data object. If the container is not
		/// an IDataObjectOwner, the iterator has no container and yields nothing.
		/// </summary>
		public SchDataIterator(ISch_BasicContainer container)
			: this((container as IDataObjectOwner)?.GetDataObject()) { }

		public SchDataIterator(ISchDataObject container)
		{
			SetContainerToIterate(container);
			FilterList = new SchDataIteratorFilterList();
		}

		#region ISchDataIterator

		/// <summary>
		/// Takes effect at the next gathering, which happens in First or GetEnumerator.
		/// </summary>
		public void SetDepth(TLookupDepth argDepth)
		{
			Reset();

			Depth = argDepth;
		}

		public void SetContainer(ISchDataObject argContainer)
		{
			Reset();

			SetContainerToIterate(argContainer);
		}

		public void AddFilter(ISchDataIteratorFilter argFilter)
		{
			SchDataIteratorFilterAbstract filter = new SchDataIteratorFilterExternal(argFilter);
			AddFilterToList(filter);
		}

		/// <summary>
		/// Reference overload that forwards to the value overload; the set is not modified.
		/// </summary>
		public void AddObjectIdFilter(ref TObjectSet argObjectSet)
		{
			AddObjectIdFilter(argObjectSet);
		}

		public void AddObjectIdFilter(TObjectSet argObjectSet)
		{
			SchDataIteratorFilterObjectSet filter = new SchDataIteratorFilterObjectSet(argObjectSet);
			AddFilterToList(filter);
		}

		public void AddPartPrimitivesFilter(int argPartId, byte argDisplayMode)
		{
			SchDataIteratorFilterPartPrimitives filter = new SchDataIteratorFilterPartPrimitives(argPartId, argDisplayMode);
			AddFilterToList(filter);
		}

		public void AddCurrentPartPrimitivesFilter()
		{
			SchDataIteratorFilterCurrentPartPrimitives filter = new SchDataIteratorFilterCurrentPartPrimitives();
			AddFilterToList(filter);
		}

		public void AddCurrentPartPrimitivesWithHiddenPinsFilter()
		{
			SchDataIteratorFilterCurrentPartPrimitives filter = new SchDataIteratorFilterCurrentPartPrimitives(inOverrideShowHiddenPins: true);
			AddFilterToList(filter);
		}

		public void AddCurrentDisplayModePrimitivesFilter()
		{
			SchDataIteratorFilterCurrentDisplayModePrimitives filter = new SchDataIteratorFilterCurrentDisplayModePrimitives();
			AddFilterToList(filter);
		}

		public void AddCurrentDisplayModePrimitivesHiddenParametersFilter()
		{
			SchDataIteratorFilterCurrentDisplayModePrimitivesHiddenParameters filter =
				new SchDataIteratorFilterCurrentDisplayModePrimitivesHiddenParameters();
			AddFilterToList(filter);
		}

		public void AddAreaFilter(int x1, int y1, int x2, int y2)
		{
			SchDataIteratorFilterArea filter = new SchDataIteratorFilterArea(x1, y1, x2, y2);
			AddFilterToList(filter);
		}

		public void ClearFilterList()
		{
			Reset();

			FilterList.Clear();
		}

		public void SetCustomFilter(ISchDataIteratorFilter argFilter)
		{
			Reset();

			FilterList.SetCustom(argFilter);
		}

		/// <summary>
		/// Booleans become ordinals 1 or 0, so they are compared the same way as integer
		/// attributes.
		/// </summary>
		public void AddFilter(TObjectAttribute attribute, bool value)
		{
			SchDataIteratorFilterOrdinal filter = new SchDataIteratorFilterOrdinal(attribute, SchDataIteratorFilterAbstract.BoolToInt(value));
			AddFilterToList(filter);
		}

		public void AddFilter(TObjectAttribute attribute, int value)
		{
			SchDataIteratorFilterOrdinal filter = new SchDataIteratorFilterOrdinal(attribute, value);
			AddFilterToList(filter);
		}

		public void AddFilter(TObjectAttribute attribute, string value)
		{
			SchDataIteratorFilterString filter = new SchDataIteratorFilterString(attribute, value);
			AddFilterToList(filter);
		}

		/// <summary>
		/// Retargets the iterator and gathers a new snapshot, then returns the first object's
		/// owner. Filters and depth set earlier stay in force.
		/// </summary>
		public ISch_BasicContainer First(ISchDataObject container)
		{
			SetContainerToIterate(container);

			enumerator = CreateEnumerator();

			return Next();
		}

		/// <summary>
		/// Returns the engine owner of the next gathered data object, or null when the snapshot is
		/// exhausted.
		/// </summary>
		public ISch_BasicContainer Next()
		{
			if (enumerator.MoveNext())
			{
				return ((SchDataObject)enumerator.Current)?.Owner;
			}

			return null;
		}

		#endregion ISchDataIterator

		#region IEnumerable

		public IEnumerator<ISchDataObject> GetEnumerator()
		{
			return CreateEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return CreateEnumerator();
		}

		#endregion IEnumerable

		#region ISchDataObjectProcessor

		/// <summary>
		/// The filter argument is ignored; every object passed in is recorded in order.
		/// </summary>
		public void ProcessObject(ISchDataObject obj, ISchDataObjectFilter filter)
		{
			if (iteratedObjectList == null)
			{
				iteratedObjectList = new List<ISchDataObject>();
			}

			iteratedObjectList.Add(obj);
		}

		#endregion ISchDataObjectProcessor

		/// <summary>
		/// With no container, nothing is gathered. When the container is a component that is the
		/// current component of its top-most library, the library's own objects are gathered after
		/// the component's.
		/// </summary>
		protected virtual void GatherIteratedObjects()
		{
			if (container == null)
			{
				return;
			}

			container.GetIteratedObjectList(this);

			if (container is ISchDataComponent symbol)
			{
				ISchDataLibrary symbolLibrary = symbol.GetTopMostContainer() as ISchDataLibrary;
				if (symbolLibrary != null && symbolLibrary.GetCurrentComponent() != null && symbolLibrary.GetCurrentComponent() == symbol)
				{
					((SchDataLibrary)symbolLibrary).GetIteratedObjectList(this);
				}
			}
		}

		private void PrepareObjectsToIterate()
		{
			// Clearing before gathering keeps objects from an earlier snapshot out of the new one.
			iteratedObjectList?.Clear();
			GatherIteratedObjects();
		}

		private void Reset() => ((IEnumerator)enumerator).Reset();

		private List<ISchDataObject>.Enumerator CreateEnumerator()
		{
			PrepareObjectsToIterate();
			// Falls back to the empty list when nothing was ever gathered.
			return iteratedObjectList?.GetEnumerator() ?? emptyList.GetEnumerator();
		}

		private void AddFilterToList(SchDataIteratorFilterAbstract filter)
		{
			Reset();

			FilterList.Add(filter);
		}

		/// <summary>
		/// Any object that is not a SchDataContainer clears the container, so later gathering
		/// yields nothing.
		/// </summary>
		public void SetContainerToIterate(ISchDataObject container)
		{
			this.container = container as SchDataContainer;
		}
	}
}
