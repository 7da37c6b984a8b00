using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace JTAGMaps.Source_Code
{
    /// <summary>
    /// Ordered list of the devices on one chain.
    /// </summary>
    [ComVisible(false)]
    public class DeviceInfoList : List<DeviceInformation>
    {
    }
}
