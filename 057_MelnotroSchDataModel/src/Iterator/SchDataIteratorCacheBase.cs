/*
 * Reuses iterators as a stack, so nested walks need not allocate new ones. nextIteratorIndex is
 * the current nesting depth. Each enter hands out the iterator at that depth, creating it and
 * registering its filters only the first time. Enter and leave calls must pair up in last-in,
 * first-out order.
 */
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Iterator
{
	public abstract class SchDataIteratorCacheBase
	{
		public SchDataIterator EnterIterator(ISchDataObject obj)
		{
			SchDataIterator iterator;
			// Only when the depth reaches a level never used before is a new iterator built;
			// deeper levels are then reused on later walks.
			if (nextIteratorIndex == iteratorList.Count)
			{
				iterator = CreateIterator(obj);
				iteratorList.Add(iterator);
			}
			else
			{
				iterator = iteratorList[nextIteratorIndex];
				// Reused iterators keep the filters registered at creation and only change
				// container.
				iterator.SetContainer(obj);
			}

			++nextIteratorIndex;

			return iterator;
		}

		/// <summary>
		/// The argument is not checked; leaving just pops one nesting level.
		/// </summary>
		public void LeaveIterator(SchDataIterator iterator)
		{
			--nextIteratorIndex;
		}

		protected abstract void RegisterFilters(SchDataIterator iterator);

		private SchDataIterator CreateIterator(ISchDataObject obj)
		{
			SchDataIterator iterator = new SchDataIterator(obj);
			RegisterFilters(iterator);

			return iterator;
		}

		private readonly List<SchDataIterator> iteratorList = new List<SchDataIterator>();
		private int nextIteratorIndex = 0;
	}
}
