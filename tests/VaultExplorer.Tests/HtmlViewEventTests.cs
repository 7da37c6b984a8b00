/*
 * Checks that the location-change sink passes each location it is invoked with to the callback it
 * was given, once and unchanged, and that it claims its own service name but not the loading-state
 * one.
 */
using System.Collections.Generic;
using VaultExplorer.Classes.SDK;
using Xunit;

namespace VaultExplorer.Tests
{
    public class HtmlViewEventTests
    {
        [Fact]
        public void LocationChangeEventHandsTheNewLocationOnAndNamesItsService()
        {
            var locations = new List<string>();
            var sink = new HTMLViewLocationChangeEvent(locations.Add);

            sink.Invoke("https://vault.local/folder");

            Assert.Equal(new[] { "https://vault.local/folder" }, locations);
            Assert.True(sink.SupportsService("HTMLViewLocationChangeEvent"));
            Assert.False(sink.SupportsService("HTMLViewLoadingStateChangedEvent"));
        }
    }
}
