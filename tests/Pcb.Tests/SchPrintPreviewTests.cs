/*
 * Tests the schematic print preview factory. A drawings section built from its settings holds an
 * expansion block view model, whose designator and sheet number options write both to their model
 * and to the schematic repository. A general section still gets the common general view model.
 */
using System.Collections.Generic;
using Interop;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Factories;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Models;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.ViewModels;
using Xunit;

namespace Pcb.Tests
{
    public class SchPrintPreviewTests
    {
        [Fact]
        public void SpecialStringExpansionChosenInTheDialogReachesTheSheetPrintSettings()
        {
            var expanded = new List<string>();
            // The stub also implements ISHCPrintPreviewRepository, so it can answer the schematic
            // expansion setters logged below.
            var settings = HostObject.Create<IPrintSettingsRepository>(typeof(ISHCPrintPreviewRepository));
            HostObject.Answer(settings, "SetExpandDesignator", args => { expanded.Add("designators " + args[0]); return null; });
            HostObject.Answer(settings, "SetExpandSheetNum", args => { expanded.Add("sheet number " + args[0]); return null; });
            var drawings = new DrawingsSettings("Drawings", true);
            var expansion = new ExpansionBlockSettings("Expansion", true);
            drawings.RegisterSettingsBlock(expansion);
            var factory = new SHCPrintPreviewViewModelFactory();

            var section = Assert.IsType<DrawingsSettingsViewModel>(factory.Construct(drawings, settings));
            var block = Assert.IsType<ExpansionBlockViewModel>(Assert.Single(section.SettingsBlocks));
            block.ExpandDesignators = true;
            block.ExpandSheetNumberParams = true;

            Assert.True(expansion.ExpandDesignators && expansion.ExpandSheetNumberParams);
            // Each option reaches the repository once, in the order it was set.
            Assert.Equal(new[] { "designators True", "sheet number True" }, expanded);
            // The schematic factory also builds the common GeneralSettingsViewModel for a general
            // section.
            Assert.IsType<GeneralSettingsViewModel>(factory.Construct(new GeneralSettings("General", true), settings));
        }
    }
}
