/*
 * Append-only list of string pairs, read by index and count; because it wraps List<T>, GetItem
 * throws ArgumentOutOfRangeException for any index outside 0 to GetCount() - 1.
 */
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchStringPairArray : ISchStringPairArray
    {
        private readonly List<ISchStringPair> list = new List<ISchStringPair>();

        public ISchStringPair GetItem(int argIndex)
        {
            return this.list[argIndex];
        }

        public int GetCount()
        {
            return this.list.Count;
        }

        public void AddItem(ISchStringPair item)
        {
            this.list.Add(item);
        }
    }
}
