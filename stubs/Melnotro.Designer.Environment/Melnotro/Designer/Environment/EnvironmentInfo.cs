// Stand-in for the host's Melnotro.Designer.Environment.EnvironmentInfo: facts about the machine, as text.
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;

namespace Melnotro.Designer.Environment
{
    public static class EnvironmentInfo
    {
        public static string GetUser() => System.Environment.UserDomainName + "\\" + System.Environment.UserName;

        public static string GetOperationSystem() => System.Environment.OSVersion.VersionString;

        public static string GetSystemUptime() => TimeSpan.FromMilliseconds(System.Environment.TickCount & int.MaxValue).ToString(@"d\.hh\:mm\:ss");

        public static string GetProcessor() => System.Environment.ProcessorCount + " x " + (System.Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit");

        public static string GetPhysicalMemory() => new ComputerInfo().TotalPhysicalMemory / (1024 * 1024) + " MB";

        public static string GetDiskSpace() => new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory)).AvailableFreeSpace / (1024 * 1024) + " MB";

        public static string GetDisplay()
        {
            var screen = Screen.PrimaryScreen;
            return screen == null ? string.Empty : $"{screen.Bounds.Width}x{screen.Bounds.Height}, {screen.BitsPerPixel} bit";
        }
    }
}
