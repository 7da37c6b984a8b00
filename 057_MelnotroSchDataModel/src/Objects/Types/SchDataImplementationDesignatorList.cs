/*
 * An ordered list of designator strings that keeps insertion order and duplicates, skips nulls,
 * and joins its items with a comma and a space when exported.
 */
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Objects.Types
{
    public class SchDataImplementationDesignatorList : ISchDataImplementationDesignatorList
    {
        private List<string> list;

        public SchDataImplementationDesignatorList()
        {
            list = new List<string>();
        }

        public void Add(string argValue)
        {
            if (argValue == null) return;

            list.Add(argValue);
        }

        /// <summary>
        /// The list is cleared only when a source is given; a null source leaves the current items
        /// in place.
        /// </summary>
        public void Assign(ISchDataImplementationDesignatorList argSource)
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

        public string ExportToString()
        {
            return string.Join(", ", list);
        }

        public int GetCount()
        {
            return list.Count;
        }

        /// <summary>
        /// An out-of-range index yields an empty string rather than throwing.
        /// </summary>
        public string GetValue(int argIndex)
        {
            return argIndex >= 0 && argIndex < GetCount() ? list[argIndex] : string.Empty;
        }
    }
}
