/*
 * Tests the print preview dialog's view models, which PrintPreviewViewModelFactory builds over an
 * IPrintSettingsRepository host object, along with one fabrication tree cell. PrintSettings logs
 * each repository call that changes the preview into a list the test supplies. Tests also register
 * on the factory's Messenger, so each assertion checks what reached the repository and which
 * messages were sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Common.Dialogs.Common.Enums;
using Melnotro.Common.Dialogs.FabricationDialog.ViewModels;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Factories;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Interop;
using Xunit;

namespace Pcb.Tests
{
    public class PrintPreviewTests
    {
        /// <summary>The print settings the editor hands to the dialog, with one general section holding an available and an unavailable area block.</summary>
        private static IPrintSettingsRepository PrintSettings(List<string> calls, AreaToPrintSettings area)
        {
            // The available section holds one available block and one unavailable block, and only
            // the available one should get a view model.
            var general = new GeneralSettings("General", true);
            general.RegisterSettingsBlock(area);
            general.RegisterSettingsBlock(new AreaToPrintSettings("Hidden", false));
            var settings = HostObject.Create<IPrintSettingsRepository>();
            // An unavailable section is offered too, which exercises the caller's IsAvailable
            // filter.
            HostObject.Answer(settings, "GetAvailableSections", new IConfigurableSection[] { general, new GeneralSettings("Off", false) });
            HostObject.Answer(settings, "GetPrintSettingsTitle", "Board.PcbDoc");
            HostObject.Answer(settings, "HasPreview", true);
            HostObject.Answer(settings, "ZoomStepSize", 0.5);
            HostObject.Answer(settings, "GetPagesCount", 10);
            // Each entry is the call name plus its first argument, for example "entire True".
            // GetPreviewPage returns a completed task, so any caller that awaits it continues at
            // once.
            HostObject.Answer(settings, "SetEntireSheet", args => { calls.Add("entire " + args[0]); return null; });
            HostObject.Answer(settings, "GetPreviewPage", args => { calls.Add("page " + args[0]); return Task.FromResult<object>(null); });
            return settings;
        }

        [Fact]
        public void GeneralSectionShowsAvailableBlocksAndAnEditedAreaAsksForANewPreview()
        {
            var calls = new List<string>();
            var area = new AreaToPrintSettings("Area", true);
            var settings = PrintSettings(calls, area);
            var factory = new PrintPreviewViewModelFactory();
            var changes = new List<object>();
            factory.Messenger.Register<PreviewSettingsChangedNotificationMessage>(this, m => changes.Add(m.Sender));

            var sections = settings.GetAvailableSections().Select(s => factory.Construct(s, settings)).Where(vm => vm.IsAvailable).ToList();

            var general = Assert.IsType<GeneralSettingsViewModel>(Assert.Single(sections));
            var areaViewModel = Assert.IsType<AreaToPrintSettingsViewModel>(Assert.Single(general.SettingsBlocks));
            // The same value is set twice. A single call and a single message prove that an
            // unchanged value sends nothing.
            areaViewModel.EntireSheet = true;
            areaViewModel.EntireSheet = true;

            Assert.True(area.EntireSheet);
            // No "page" entry appears: the area view model asks for a new preview only through the
            // settings-changed message, with itself as sender.
            Assert.Equal(new[] { "entire True" }, calls);
            Assert.Equal(new object[] { areaViewModel }, changes);
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void PrinterSettingsAreAppliedOnlyWhenTheirDialogIsConfirmed(bool confirmed, int rebuilds)
        {
            var calls = new List<string>();
            var settings = PrintSettings(calls, new AreaToPrintSettings("Area", true));
            HostObject.Answer(settings, "ShowPrinterSettings", confirmed);
            HostObject.Answer(settings, "ApplyPrinterSettings", args => { calls.Add("apply " + args[0]); return null; });
            var factory = new PrintPreviewViewModelFactory();
            var rebuilt = 0;
            factory.Messenger.Register<PreviewsCollectionChangedNotificationMessage>(this, m => rebuilt++);
            // The section is built before the message is sent, and its view model is not kept.
            factory.Construct(settings.GetAvailableSections().First(), settings);

            factory.Messenger.Send(new PrinterSettingsChangedMessage(this, "Plotter"));

            Assert.Equal(rebuilds, rebuilt);
            Assert.Equal(confirmed, calls.Contains("apply Plotter"));
        }

        [Fact]
        public void FabricationCellWithoutItsOwnDisplayValueAnnouncesTheDisplayValueWhenItsValueChanges()
        {
            // The cell has only a Value, so DisplayValue follows Value. Changing Value also raises
            // PropertyChanged for DisplayValue.
            var cell = new TreeViewControlCell { Value = "D10" };
            var changed = new List<string>();
            cell.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            cell.Value = "D11";

            Assert.Equal("D11", cell.DisplayValue);
            Assert.Contains(nameof(TreeViewControlCell.DisplayValue), changed);
        }
    }
}
