// Stand-in for the host's Melnotro.Controls.Wpf.HelpLogic: there is no help viewer here, so the topic asked for is written out.
using System;

namespace Melnotro.Controls.Wpf
{
    public static class HelpLogic
    {
        public static void ShowHelp(string serverName, string formName, string controlName = "")
        {
            Console.WriteLine($"Help: {serverName} {formName} {controlName}".TrimEnd());
        }
    }
}
