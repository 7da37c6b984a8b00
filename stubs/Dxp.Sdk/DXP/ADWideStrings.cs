// Stand-in for the host SDK's DXP.ADWideStrings: a list of strings handed to the host.
using System.Collections.Generic;

namespace DXP
{
    public class ADWideStrings : List<string>, RT_CommonInterfaces.IStrings
    {
        public int GetCount() => Count;

        public string GetItem(int index) => this[index];
    }
}
