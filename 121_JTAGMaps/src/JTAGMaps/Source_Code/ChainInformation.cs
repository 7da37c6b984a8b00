/*
 * Holds one chain's TAP number, TAP name, OK flag and the list of its devices. AppendDevice builds
 * a DeviceInformation from separate values and adds it to the end of that list, and
 * ClearDeviceInfoList empties it.
 */
using System.Collections.Generic;

namespace JTAGMaps.Source_Code
{
    public class ChainInformation
    {
        private int tapNr;
        private string tapName;
        private bool chainOK;
        private DeviceInfoList deviceInfoList;

        public ChainInformation()
        {
            // A new chain counts as OK until something sets ChainOK to false.
            chainOK = true;
            tapNr = 0;
            tapName = null;
            // Each instance starts with its own empty device list, so AppendDevice works without
            // any setup.
            deviceInfoList = new DeviceInfoList();
        }
        
        public string TapName
        {
            get { return tapName; }
            set { tapName = value; }
        }

        public int TapNr
        {
            get { return tapNr; }
            set { tapNr = value; }
        }

        public bool ChainOK
        {
            get { return chainOK; }
            set { chainOK = value; }
        }

        public DeviceInfoList DeviceInfoList
        {
            get { return deviceInfoList; }
            set { deviceInfoList = value; }
        }

        /// <summary>
        /// Adds one device to the end of the list, so devices keep the order in which they were
        /// appended. The two BSDL lists are passed straight to the new device's properties.
        /// </summary>
        public void AppendDevice(string deviceName, string idCode, string package, string manufacturer, string deviceType, string bsdlFile, bool detectedInfo, 
                List<string> idCodesFromBsdlFile, List<string> packagesFromBsdlFile)
        {
            DeviceInformation info = new DeviceInformation();
            info.DeviceName = deviceName;
            info.IdCode = idCode;
            info.Package = package;
            info.Manufacturer = manufacturer;
            info.DeviceType = deviceType;
            info.BsdlFile = bsdlFile;
            info.DetectedInfo = detectedInfo;
            info.IdCodesFromBsdlFile = idCodesFromBsdlFile;
            info.PackagesFromBsdlFile = packagesFromBsdlFile;
            deviceInfoList.Add(info);
        }

        public void ClearDeviceInfoList()
        {
            // Empties the current list in place, so any caller holding a reference to it from
            // DeviceInfoList sees it empty too.
            deviceInfoList.Clear();
        }
    }
}
