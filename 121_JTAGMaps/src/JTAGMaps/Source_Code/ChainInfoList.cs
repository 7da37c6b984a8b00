/*
 * A list of ChainInformation entries that adds no members of its own.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace JTAGMaps.Source_Code
{
    [ComVisible(false)]
    public class ChainInfoList : List<ChainInformation>
    {
        public ChainInfoList()
            : base()
        {
        }
    }
}
