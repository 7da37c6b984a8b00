/*
 * Feeds clipboard-like text to the pin import wizard and checks the pins it produces and the
 * column-to-property map it keeps. The first test covers tab-separated lines with a blank line, a
 * missing designator, and unknown or mixed-case types. The second covers semicolon-separated text
 * with a header line and a saved map that names more columns than the text has.
 */
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using SchLibGenerationTool.ViewModel;
using Xunit;

namespace SchLib.Tests
{
    public class PinImportTests
    {
        [Fact]
        public void ClipboardLinesBecomePinsWithTheirNamesAndTypes()
        {
            // The empty line is skipped, and the line without a designator gets 3, following 2.
            // "something" becomes passive, and "Output" matches the output type despite its
            // capital letter.
            var import = new PinImportWizardViewModel("1\tVCC\tpower\r\n\r\n2\tOUT\topen collector\n\tIN\tsomething\n4\tA\tinput\n5\tY\tOutput\n");
            var wizard = new SymbolWizardViewModel(false);

            wizard.ImportPins(import.Lines);

            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, wizard.Pins.Select(p => p.Designator).ToArray());
            Assert.Equal(new[] { "VCC", "OUT", "IN", "A", "Y" }, wizard.Pins.Select(p => p.Name).ToArray());
            Assert.Equal(new[] { TPinElectrical.eElectricPower, TPinElectrical.eElectricOpenCollector, TPinElectrical.eElectricPassive, TPinElectrical.eElectricInput, TPinElectrical.eElectricOutput },
                wizard.Pins.Select(p => p.ElectricalType).ToArray());
            Assert.Equal(5, wizard.PinCount);
            // Eight electrical types are offered to choose from.
            Assert.Equal(8, wizard.ElectricalTypes.Count());
        }

        [Fact]
        public void SavedColumnPositionsAreKeptForTheColumnsTheTextHasAndAPropertyMovesToOneColumn()
        {
            var import = new PinImportWizardViewModel("Name;Pin\nGND;7");
            import.SetPropertyPositions(new Dictionary<int, string> { { 0, PinImportWizardViewModel.NameProperty }, { 1, PinImportWizardViewModel.DesignatorProperty }, { 2, PinImportWizardViewModel.ElectricalTypeProperty } });
            import.SkipFirstLine = true;

            // The header line is skipped, leaving one line, GND;7.
            var lines = import.Lines;
            Assert.Equal("GND", lines.GetValue(lines.Single(), PinImportWizardViewModel.NameProperty));
            Assert.Equal("7", lines.GetValue(lines.Single(), PinImportWizardViewModel.DesignatorProperty));
            // Column 2 is saved in the map, but the text has only two columns, so the electrical
            // type reads as null.
            Assert.Null(lines.GetValue(lines.Single(), PinImportWizardViewModel.ElectricalTypeProperty));

            import.SetPropertyPosition(1, PinImportWizardViewModel.NameProperty);
            // Putting Name on column 1 removes it from column 0 and replaces Designator on column
            // 1, which leaves a single entry.
            Assert.Equal(new Dictionary<int, string> { { 1, PinImportWizardViewModel.NameProperty } }, import.GetPropertyPositions());
        }
    }
}
