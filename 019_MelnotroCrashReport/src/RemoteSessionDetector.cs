/*
 * Reports whether the process runs in a remote desktop session. The remote-session system metric
 * is checked first. When it reports a local session, the process's session id is compared with the
 * GlassSessionId value under the Terminal Server registry key, and a mismatch counts as remote.
 */
using System.Diagnostics;

using System.Runtime.InteropServices;

using Microsoft.Win32;



namespace Melnotro.CrashReport

{

    public class RemoteSessionDetector

    {

        private const string TerminalServerRegistryKey = @"SYSTEM\CurrentControlSet\Control\Terminal Server\";



        private const string GlassSessionIdRegistryValue = "GlassSessionId";



        private const int SystemMetricRemoteSession = 0x1000;



        [DllImport("user32.dll")]

        private static extern int GetSystemMetrics(int index);



        /// <summary>
        /// Returns false when it cannot decide, because the registry value is absent or unreadable;
        /// value is then false and ReportBuilder omits the remote session line.
        /// </summary>
        public static bool TryGetIsRemoteSession(out bool value)

        {

            var metricValue = GetSystemMetrics(SystemMetricRemoteSession);



            if (metricValue != 0)

            {

                value = true;



                return true;

            }



            int glassSessionId;

            if (!TryGetGlassSessionId(out glassSessionId))

            {

                value = false;



                return false;

            }



            value = Process.GetCurrentProcess().SessionId != glassSessionId;



            return true;

        }



        private static bool TryGetGlassSessionId(out int value)

        {

            value = 0;



            try

            {

                using (var localMachine = Registry.LocalMachine)

                using (var terminalServer = localMachine.OpenSubKey(TerminalServerRegistryKey))

                {

                    if (terminalServer == null)

                    {

                        return false;

                    }



                    // Only a DWORD is accepted, so the int cast below matches the stored type. A
                    // missing value makes GetValueKind throw, and the catch turns that into false.
                    if (terminalServer.GetValueKind(GlassSessionIdRegistryValue) != RegistryValueKind.DWord)

                    {

                        return false;

                    }



                    value = (int)terminalServer.GetValue(GlassSessionIdRegistryValue);



                    return true;

                }

            }

            catch

            {

                return false;

            }

        }

    }

}
