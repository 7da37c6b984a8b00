/*
 * Keeps three sorted maps from designator to a selected flag, one each for the type names "Part",
 * "Pin" and "Net", matched without regard to case. Every public method first picks a map by type
 * name. An unknown type name makes AddItem do nothing and makes the queries return null or false.
 * Because the maps are sorted, ItemDesignator indexes designators in ordinal case-insensitive
 * order, so an index is only stable until the next add.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.CrossSelect
{
    public class SchCrossSelectList : SCHInterfaces.ISCHCrossSelectList
    {
        /// <summary>
        /// Keys compare OrdinalIgnoreCase, so "R1" and "r1" are one entry.
        /// </summary>
        private readonly SortedList<string, bool> partList;
        private readonly SortedList<string, bool> pinList;
        private readonly SortedList<string, bool> netList;

        public SchCrossSelectList()
        {
            partList = new SortedList<string, bool>(StringComparer.OrdinalIgnoreCase);
            pinList = new SortedList<string, bool>(StringComparer.OrdinalIgnoreCase);
            netList = new SortedList<string, bool>(StringComparer.OrdinalIgnoreCase);
        }

        private SortedList<string, bool> GetListByObjectType(string objectType)
        {
            if (string.Equals("Part", objectType, StringComparison.OrdinalIgnoreCase))
                return partList;

            if (string.Equals("Pin", objectType, StringComparison.OrdinalIgnoreCase))
                return pinList;

            if (string.Equals("Net", objectType, StringComparison.OrdinalIgnoreCase))
                return netList;

            // Any other type name yields null, and every caller treats that as "no such list".
            return null;
        }

        public void AddItem(string objectType, string designator, bool selected)
        {
            SortedList<string, bool> list = GetListByObjectType(objectType);
            if (list != null)
                list[designator] = selected;
        }

        public string ItemDesignator(string objectType, int index)
        {
            // Returns null for an unknown type; an index outside 0..count-1 makes the key list
            // throw ArgumentOutOfRangeException.
            return GetListByObjectType(objectType)?.Keys[index];
        }

        public bool ItemSelected(string objectType, string designator)
        {
            // A null key would make the SortedList lookup throw, so null is answered as not
            // selected.
            if (designator == null)
                return false;

            SortedList<string, bool> list = GetListByObjectType(objectType);
            if (list == null)
                return false;

            // Returns false both when the designator is absent and when it is stored as
            // unselected; DesignatorExists tells the two apart.
            return list.TryGetValue(designator, out bool selected) && selected;
        }

        public bool DesignatorExists(string objectType, string designator)
        {
            if (designator == null)
                return false;

            SortedList<string, bool> list = GetListByObjectType(objectType);
            if (list == null)
                return false;

            return list.ContainsKey(designator);
        }

        public int GetTotalCount()
        {
            // Sums the sizes of all three lists; a designator present in two lists counts twice.
            return GetPartCount() + GetPinCount() + GetNetCount();
        }

        public int GetPartCount()
        {
            return partList.Count;
        }

        public int GetPinCount()
        {            
            return pinList.Count;
        }

        public int GetNetCount()
        {
            return netList.Count;
        }

        public void Clear()
        {
            partList.Clear();
            pinList.Clear();
            netList.Clear();
        }
    }
}
