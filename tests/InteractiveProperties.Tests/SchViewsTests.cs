/*
 * Tests the schematic selection toolbars, the enum description tables and the natural-order
 * comparator. Start boots the schematic host and wires an event aggregator whose
 * SelectionModeChangedMessageEvent messages collect in a list. A test can then count announcements
 * next to the global modes the provider stores.
 */
using System.Collections.Generic;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using InteractiveProperties.Providers.SCH.Views.Extensions;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Rt_Schematic;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class SchViewsTests
    {
        private static (SchPropertyProvider Provider, EventAggregator Events, List<SelectionModeChangedMessageEvent> Published) Start()
        {
            SchHost.Start();
            var events = new EventAggregator();
            var published = new List<SelectionModeChangedMessageEvent>();
            events.Subscribe<SelectionModeChangedMessageEvent>(published.Add);
            return (new SchPropertyProvider(null, HostObject.Create<ISchViewProvider>(), null), events, published);
        }

        [Fact]
        public void DocumentToolBarWritesTheScopeToThePreferencesAndAnnouncesOnlyAChange()
        {
            var (provider, events, published) = Start();
            var toolBar = new SchSelectionDocumentToolBarViewModel(events, null, provider);
            // If the stored mode starts as Multi, setting Single then Multi would publish twice,
            // so Assert.Single also relies on the mode starting as Single; the repeated Multi must
            // publish nothing.
            toolBar.DocumentSelectionMode = DocumentSelectionMode.SingleDocument;
            toolBar.DocumentSelectionMode = DocumentSelectionMode.MultiDocument;
            toolBar.DocumentSelectionMode = DocumentSelectionMode.MultiDocument;

            Assert.Equal(DocumentSelectionMode.MultiDocument, provider.GlobalSelectionMode);
            Assert.Single(published);
            // Restores Single, because the mode lives in the preferences and the next run starts
            // from whatever is left there.
            toolBar.DocumentSelectionMode = DocumentSelectionMode.SingleDocument;
        }

        [Fact]
        public void LibraryToolBarWritesThePartScopeToThePreferences()
        {
            var (provider, events, published) = Start();
            var toolBar = new SchSelectionLibraryTooBarViewModel(events, provider);
            // Picks whichever mode isn't current, so the set is always a change whatever earlier
            // runs left in the preferences.
            var other = toolBar.ComponentPartSelectionMode == ComponentPartSelectionMode.CurrentPartOnly
                ? ComponentPartSelectionMode.AnyPartUsingSameRules
                : ComponentPartSelectionMode.CurrentPartOnly;
            toolBar.ComponentPartSelectionMode = other;

            Assert.Equal(other, provider.GlobalComponentPartSelectionMode);
            Assert.Single(published);
        }

        [Fact]
        public void OptionTextsComeFromThePartsResources()
        {
            // The texts are read from resources, so changing the resource wording breaks these
            // asserts.
            Assert.Equal("Landscape", EnumsDescriptionUtils.SheetOrientationDescription[TSheetOrientation.tso_Landscape]);
            Assert.Equal("Dash Dotted", EnumsDescriptionUtils.LineStyleDescription[TLineStyle.tsDashDotted]);
        }
        [Fact]
        public void NaturalOrderComparesDigitRunsAsNumbers()
        {
            var comparator = new AlphanumericComparator(true);
            // R2 sorts before R10 because 2 < 10, where a plain ordinal compare would put R10
            // first.
            Assert.True(comparator.Compare("R2", "R10") < 0);
            // r1 sorts before R1A because its text ends first once the digit runs match.
            Assert.True(comparator.Compare("r1", "R1A") < 0);
            // r7 equals R7, so with true the comparison ignores case.
            Assert.Equal(0, comparator.Compare("r7", "R7"));
        }
    }
}
