/*
 * Reports figures about the machine and a given process, drawn from the environment, the registry,
 * WMI and Windows API calls. Memory and disk values are read anew on each access, while the video
 * controller is queried at most once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using Melnotro.Performance.WinAPI;
using Microsoft.Win32;

namespace Melnotro.Performance.Common
{
    /// <summary>
    /// Reads the machine's state each time a value is asked for, so memory and disk figures are
    /// those of that moment. The video controller is queried once.
    /// </summary>
    public sealed class SystemInfo : ISystemInfo
    {
        /// <summary>
        /// Runs the WMI query on the first read of a video property. Only the first controller is
        /// kept; a machine with none yields null, which later becomes empty strings.
        /// </summary>
        private readonly Lazy<ManagementBaseObject> videoController = new Lazy<ManagementBaseObject>(() =>
        {
            using (var searcher = new ManagementObjectSearcher("SELECT Name, DriverVersion, DriverDate FROM Win32_VideoController"))
            {
                return searcher.Get().Cast<ManagementBaseObject>().FirstOrDefault();
            }
        });

        public string ComputerName => Environment.MachineName;

        public string UserName => Environment.UserName;

        public string WindowsVersionString => Environment.OSVersion.VersionString;

        public int WindowsMinorVersion => Environment.OSVersion.Version.Minor;

        public int WindowsMajorVersion => Environment.OSVersion.Version.Major;

        public long TotalPhysicalMemory => (long)GetMemoryStatus().TotalPhys;

        public long FreePhysicalMemory => (long)GetMemoryStatus().AvailPhys;

        public long TotalDiskSpace => GetSystemDrive().TotalSize;

        public long FreeDiskSpace => GetSystemDrive().AvailableFreeSpace;

        public string MachineId
        {
            get
            {
                // The 64-bit registry view is opened explicitly so a 32-bit process reads the same
                // key instead of the redirected one. A missing key or a non-string value gives an
                // empty string.
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                    .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    return key?.GetValue("MachineGuid") as string ?? string.Empty;
                }
            }
        }

        public string VideoControllerName => GetVideoControllerValue("Name");

        public string VideoDriverVersion => GetVideoControllerValue("DriverVersion");

        public string VideoDriverDate => GetVideoControllerValue("DriverDate");

        public int GetProcessGdiHandlesCount(int processId)
        {
            // The Process object is disposed after the count is taken, releasing its handle.
            using (var process = Process.GetProcessById(processId))
            {
                return (int)User32.GetGuiResources(process.Handle, User32.GR_GDIOBJECTS);
            }
        }

        private static MEMORYSTATUSEX GetMemoryStatus()
        {
            // GlobalMemoryStatusEx needs Length set to the structure's size before the call.
            var status = new MEMORYSTATUSEX { Length = (uint)Marshal.SizeOf<MEMORYSTATUSEX>() };
            Kernel32.GlobalMemoryStatusEx(ref status);
            return status;
        }

        /// <summary>
        /// For a system directory of C:\Windows\System32 the root is C:\, so the disk figures
        /// describe the drive Windows is on.
        /// </summary>
        private static DriveInfo GetSystemDrive() => new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory));

        private string GetVideoControllerValue(string name) => videoController.Value?[name]?.ToString() ?? string.Empty;
    }
}
