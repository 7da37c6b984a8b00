// Stand-in for the host SDK's DXP.ADStrings: a list of strings the host fills, read back by index.
using System.Collections.Generic;

namespace DXP
{
    public class ADStrings : List<string>, RT_CommonInterfaces.IStrings
    {
        public ADStrings() { }

        public ADStrings(IEnumerable<string> items) : base(items) { }

        public int GetCount() => Count;

        public string GetItem(int index) => this[index];
    }
}
