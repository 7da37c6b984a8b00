/*
 * Holds adapters grouped by object type so callers can count, index, fetch and sort within one
 * type's slice. Add, Remove and CopyFromAnotherList only mark the list as not ready. The next
 * typed or indexed read regroups the list: it orders the objects by ObjectType() and rebuilds the
 * offset table, where the slice for type t runs from offset[t] to offset[t + 1]. The enum values
 * index offset directly, so they must run contiguously from zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class IDMObjectsList
    {
        /// <summary>
        /// After regrouping, all objects of one type sit next to each other in ascending type
        /// order; indices passed to Get refer to this grouped order.
        /// </summary>
        private List<BaseAdapter> objects = new List<BaseAdapter>();
        /// <summary>
        /// Holds one entry per enum name. offset[t] is the first position of type t, or, when t has
        /// no objects, the start of the next non-empty type.
        /// </summary>
        private int[] offset;
        /// <summary>
        /// Cleared by every mutation and set after regrouping, so reads after several Adds regroup
        /// only once.
        /// </summary>
        private bool isReadyToUse;

        public void Add(BaseAdapter baseAdapter)
        {
            // Removes only the first equal entry, using List.Remove; the list is still regrouped
            // on the next read even if nothing was found.
            MakeListUnusable();
            objects.Add(baseAdapter);
        }

        public void Remove(BaseAdapter baseAdapter)
        {
            MakeListUnusable();
            objects.Remove(baseAdapter);
        }

        public void CopyFromAnotherList(IDMObjectsList anotherList)
        {
            MakeListUnusable();
            // Copies the other list's adapter references, not the adapters, so both lists point at
            // the same objects.
            objects.AddRange(anotherList.objects);
        }

        /// <summary>
        /// Needs no regrouping, because the total count does not depend on order.
        /// </summary>
        public int Count()
        {
            return objects.Count;
        }

        public int Count(IDMObjectType type)
        {
            MakeListUsableIfNeeded();
            int index = (int) type;
            // Example: with offset [0,1,1,3], type 1 has 1 - 1 = 0 objects and type 2 has 3 - 1 =
            // 2.
            return offset[index + 1] - offset[index];
        }

        public bool Any()
        {
            return Count() != 0;
        }

        public bool Any(IDMObjectType type)
        {
            return Count(type) != 0;
        }

        public BaseAdapter Get(int index)
        {
            MakeListUsableIfNeeded();
            return objects[index];
        }

        public T Get<T>(int index) where T : BaseAdapter
        {
            return Get(index) as T;
        }

        public BaseAdapter Get(int index, IDMObjectType type)
        {
            MakeListUsableIfNeeded();
            // The index is relative to the type's slice; nothing checks that it stays inside the
            // slice, so a large index returns an object of a later type.
            return objects[index + offset[(int) type]];
        }

        public T Get<T>(int index, IDMObjectType type) where T : BaseAdapter
        {
            return Get(index, type) as T;
        }

        public BaseAdapter FirstOrDefault()
        {
            if (!Any())
            {
                return null;
            }

            return Get(0);
        }

        public BaseAdapter FirstOrDefault(IDMObjectType type)
        {
            if (!Any(type))
            {
                return null;
            }

            return Get(0, type);
        }

        /// <summary>
        /// Sorts only this type's slice and leaves the ready flag set, because type grouping is
        /// unchanged and no regrouping is needed.
        /// </summary>
        public void Sort(IDMObjectType type, IComparer<BaseAdapter> comparator)
        {
            MakeListUsableIfNeeded();
            int index = (int) type;
            int start = offset[index];
            int length = offset[index + 1] - start;
            if (length != 0)
            {
                objects.Sort(start, length, comparator);
            }
        }

        private void MakeListUsableIfNeeded()
        {
            if (!isReadyToUse)
            {
                Sort();

                isReadyToUse = true;
            }
        }

        private void Sort()
        {
            if (offset == null)
            {
                offset = new int[Enum.GetNames(typeof(IDMObjectType)).Length];
            }

            for (int i = 0; i < offset.Length; ++i)
            {
                offset[i] = -1;
            }

            // OrderBy is stable, so a per-type order set by Sort(type, comparator) survives a
            // later regroup, with newly added objects placed at the end of their group.
            objects = objects.OrderBy(obj => (int)obj.ObjectType()).ToList();
            
            for (int i = 0; i < objects.Count; ++i)
            {
                int objectType = (int) objects[i].ObjectType();
                if (offset[objectType] == -1)
                {
                    offset[objectType] = i;
                }
            }

            // eLast acts as the end sentinel, so Count(type) works for the last real type. This
            // relies on eLast being the last enum member and no object reporting that type.
            offset[(int) IDMObjectType.eLast] = objects.Count;
            // Back-fills empty types from right to left. Example: types 0 to 2 with eLast = 3 and
            // objects typed [0,2,2] give [0,-1,1,3], then [0,1,1,3], so type 1 gets an empty slice
            // at position 1.
            for (int i = offset.Length - 2; i >= 0; --i)
            {
                if (offset[i] == -1)
                {
                    offset[i] = offset[i + 1];
                }
            }
        }

        private void MakeListUnusable()
        {
            isReadyToUse = false;
        }
    }
}
