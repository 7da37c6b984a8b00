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
	public class SchIterator : IEnumerable<ISch_BasicContainer>
	{
		private readonly SchDataIterator dataIterator;

		public SchIterator(IGraphicalObject container, TLookupDepth depth, TObjectSet objectSet)
		{
			dataIterator = new SchDataIterator((container as IDataObjectOwner)?.GetDataObject());
			dataIterator.SetDepth(depth);
			dataIterator.AddObjectIdFilter(objectSet);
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
