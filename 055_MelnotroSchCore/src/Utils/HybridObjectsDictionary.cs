/*
 * Holds CoreObjects keyed by their Id, using a linearly searched list for up to nine items. When a
 * tenth item is added, it switches once to a dictionary keyed by Id.ToString(). A requested
 * initial size above nine starts in dictionary mode directly. Exactly one of list and dictionary
 * is set at any time, and every member branches on whether list is null. The switch is one-way:
 * Remove and Clear never go back to the list.
 */
using System.Collections;
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Utils
{
    public class HybridObjectsDictionary<T> : IEnumerable<T> where T : CoreObject
    {
        /// <summary>
        /// Nine items fit in the list; the tenth Add triggers the switch.
        /// </summary>
        private const int CutoverPoint = 9; // This is the initial size of the larger of the lists, so we don't reallocate until we need to

        /// <summary>
        /// A null list means dictionary mode; the constructors and Add keep exactly one of these
        /// two fields set.
        /// </summary>
        private Dictionary<string, T> dictionary;
        private List<T> list;

        public HybridObjectsDictionary()
        {
            list = new List<T>();
        }

        public HybridObjectsDictionary(int initialSize)
        {
            // For example, 20 gives a dictionary with capacity 20 and leaves list null, while 9 or
            // fewer gives a list.
            if (initialSize > CutoverPoint)
            {
                dictionary = new Dictionary<string, T>(initialSize);
            }
            else
            {
                list = new List<T>(initialSize);
            }
        }

        public int Count => list?.Count ?? dictionary.Count;

        /// <summary>Add object to underlying collection list or dictionary.</summary>
        public void Add(T obj)
        {
            if (list != null)
            {
                // List mode does no duplicate check, so one Id can be stored twice until the
                // switch.
                if (list.Count < CutoverPoint)
                {
                    list.Add(obj);
                    return;
                }

                // too many objects, switch over to dictionary
                dictionary = new Dictionary<string, T>(10);
                foreach (T o in list)
                {
                    // Indexer assignment rather than Add, so duplicate ids from the list collapse
                    // to the last one instead of throwing.
                    dictionary[o.Id.ToString()] = o;
                }

                // Setting list to null moves every other member into its dictionary branch.
                list = null;
            }

            // Runs for the tenth object right after the switch and for every later one; an object
            // with an existing Id replaces the stored one.
            dictionary[obj.Id.ToString()] = obj;
        }

        public void Clear()
        {
            if (list != null)
            {
                list.Clear();
            }
            else
            {
                dictionary.Clear();
            }
        }

        public bool Contains(Layer2Id id)
        {
            if (list != null)
            {
                return FindInList(id) != null;
            }

            // Dictionary mode compares ids by their string form, while list mode uses
            // Layer2Id.Equals.
            return dictionary.ContainsKey(id.ToString());
        }

        public bool Remove(Layer2Id id)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    // Removes only the first match, so a duplicate added in list mode remains.
                    if (list[i].Id.Equals(id))
                    {
                        list.RemoveAt(i);
                        return true;
                    }
                }

                return false;
            }

            return dictionary.Remove(id.ToString());
        }

        // Assumes list != null
        private T FindInList(Layer2Id id)
        {
            foreach (T obj in list)
            {
                if (obj.Id.Equals(id))
                {
                    return obj;
                }
            }

            return null;
        }

        public bool TryGetValue(Layer2Id id, out T value)
        {
            if (list != null)
            {
                value = FindInList(id);
                return value != null;
            }

            return dictionary.TryGetValue(id.ToString(), out value);
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            if (list != null)
            {
                return list.GetEnumerator();
            }

            return dictionary.Values.GetEnumerator();
        }

        public IEnumerator GetEnumerator()
        {
            if (list != null)
            {
                return list.GetEnumerator();
            }

            return dictionary.Values.GetEnumerator();
        }

        public IReadOnlyList<T> GetList()
        {
            // Dictionary mode returns a new snapshot list, while list mode returns the live list
            // itself, so later changes show through only in list mode.
            return list ?? new List<T>(dictionary.Values);
        }
    }
}
