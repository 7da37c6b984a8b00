// Stand-in for the host SDK's DXP.ADInterfaces: a list of interfaces handed to the host, read back by index.
using System.Collections.Generic;

namespace DXP
{
    public class ADInterfaces : List<object>, RT_CommonInterfaces.IInterfaces
    {
        public int GetCount() => Count;

        public object GetItem(int index) => this[index];
    }
}
