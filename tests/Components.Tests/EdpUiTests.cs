/*
 * Tests two UI helpers. PinNames splits a comma list of pin names and joins it back. The UI logger
 * forwards to the host's logger only after the host's log manager reports logging as enabled and
 * initialization runs again.
 */
using System.Collections.Generic;
using DXP;
using Host;
using Interop;
using Melnotro.Controls.Wpf.Reporting;
using Melnotro.Edp.UI.Utils;
using Xunit;

namespace Components.Tests
{
    public class EdpUiTests
    {
        [Fact]
        public void PinNamesAreParsedWithoutInsignificantSpacesAndFormattedBack()
        {
            // Spaces and the newline around names are trimmed, and the empty item between ',,' is
            // dropped.
            var names = PinNames.Parse("IN2B, VDD, OUT+,\n  IN+ ,, L");
            Assert.Equal(new[] { "IN2B", "VDD", "OUT+", "IN+", "L" }, names);
            Assert.Equal("IN2B, VDD, OUT+, IN+, L", PinNames.ToString(names));
            Assert.Empty(PinNames.Parse(""));
        }

        [Fact]
        public void UiLogGoesToTheHostLoggerOnlyWhenHostLoggingIsEnabled()
        {
            new PluginHost();
            var manager = GlobalVars.Client.GetClientAPI().GetLogManager();
            var logged = new List<string>();
            var logger = HostObject.Create<RT_LoggerInterfaces.ILogger>();
            HostObject.Answer(logger, "Error", args => { logged.Add((string)args[0]); return null; });
            // The log manager hands out the recorded logger only when asked for UILogger.
            HostObject.Answer(manager, "CreateLogger", args => (string)args[0] == "UILogger" ? logger : null);

            // GetLoggingEnabled has no answer yet, so this first initialization leaves host
            // logging off.
            UILoggerInitializer.Initialize();
            UILogger.Logger.Error("not logged");
            Assert.Empty(logged);

            HostObject.Answer(manager, "GetLoggingEnabled", true);
            // Initialize must run again for the newly enabled flag to take effect.
            UILoggerInitializer.Initialize();
            UILogger.Logger.Error("grid failed");
            Assert.Equal(new[] { "grid failed" }, logged);
        }
    }
}
