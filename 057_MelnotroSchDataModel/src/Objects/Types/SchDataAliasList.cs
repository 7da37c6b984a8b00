/*
 * A sorted list of alias strings without duplicates, built on a SortedList whose keys are the
 * aliases and whose values are unused. Index-based access follows the sorted key order, so the
 * index of an alias shifts as others are added or removed. The list can be read from and written
 * to a comma-separated string.
 */
using System.Collections;
using System.Text;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Objects.Types
{
    public class SchDataAliasList : ISchDataAliasList
    {
        private SortedList list;

        public SchDataAliasList()
        {
            list = new SortedList();
        }

        public void Add(string argValue)
        {
            if (argValue == null) return;
            // A duplicate is dropped here rather than left for SortedList.Add to throw on.
            if (list.Contains(argValue)) return;

            list.Add(argValue, null);
        }

        public void Assign(ISchDataAliasList argSource)
        {
            if (argSource == null) return;

            Clear();

            for (int i = 0; i < argSource.GetCount(); i++)
            {
                Add(argSource.GetValue(i));
            }
        }

        public void Clear()
        {
            list.Clear();
        }

        public void Delete(int argIndex)
        {
            if (argIndex >= 0 && argIndex < GetCount())
            {
                list.Remove(GetValue(argIndex));
            }
        }

        public string GetCommaText()
        {
            var sb = new StringBuilder();
            foreach (var key in list.GetKeyList())
            {
                if (sb.Length > 0) sb.Append(",");
                sb.Append(key);
            }

            return sb.ToString();
        }

        public int GetCount()
        {
            return list.Count;
        }

        public string GetValue(int argIndex)
        {
            return argIndex >= 0 && argIndex < GetCount() ? (string)list.GetKey(argIndex) : string.Empty;
        }

        public void Remove(string argValue)
        {
            if (argValue == null) return;
            if (list.Contains(argValue))
                list.Remove(argValue);
        }

        /// <summary>
        /// Splits on commas without trimming, so "a, b" gives the aliases "a" and " b"; repeated
        /// names collapse into one entry.
        /// </summary>
        public void SetCommaText(string argValue)
        {
            Clear();

            if (string.IsNullOrEmpty(argValue)) return;

            foreach (string aliase in argValue.Split(','))
            {
                Add(aliase);
            }
        }

        /// <summary>
        /// Removes the old entry and then adds the new one, so the new value may land at another
        /// index. If the new value already exists the list just shrinks by one, and a null value
        /// only deletes.
        /// </summary>
        public void SetValue(int argIndex, string argValue)
        {
            if (argIndex < 0 || argIndex >= GetCount()) return;

            list.Remove(GetValue(argIndex));
            Add(argValue);
        }
    }
}
