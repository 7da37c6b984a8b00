/*
 * Checks the gloss panel view model against a stubbed PCB server. The panel reads its effort and
 * width from the server's system gloss retrace options, and a changed hugging style is written
 * straight back to those options. Applying to the selection writes the panel's own effort again,
 * and the change units command switches the board's imperial display unit to metric.
 */
using System;
using DXP;
using Host;
using Interop;
using Melnotro.PCB.DocumentViews.Models.Gloss;
using Melnotro.PCB.DocumentViews.ViewModels;
using PCBInterfaces;
using RT_PCB;
using Xunit;

namespace Pcb.Tests
{
    public class GlossPanelTests
    {
        [Fact]
        public void GlossOptionsAreReadFromTheBoardAndEditsAndApplyToSelectionWriteThemBack()
        {
            var host = new PluginHost();
            var pcb = HostObject.Create<IPCB_ServerInterface>();
            // Only a lookup by the name "PCB" returns the stubbed server; any other name gets
            // null.
            HostObject.Answer(host.Client, "GetServerModuleByName", args => (string)args[0] == "PCB" ? pcb : null);
            var options = pcb.GetState_SystemOptions().GetOptionsForGlossRetrace();
            options.SetState_GlossEffort(TGlossEffort.eGlossEffort_Weak);
            options.SetState_WidthToUse(-2);
            var board = HostObject.Create<IPCB_Board2>();
            board.SetState_DisplayUnit(TUnit.eImperial);
            var document = HostObject.Create<IPCBDocumentInterface>();
            HostObject.Answer(document, "GetIBoard", board);

            var panel = new PcbGlossPanelViewModel(new ServerDocumentReference(document));

            Assert.Equal(GlossEffortType.Weak, panel.Effort);
            Assert.Equal(-2, panel.Width);
            Assert.Equal(4, panel.AvailableWidthValues.Count);
            panel.HuggingStyle = HuggingStyle.Rounded;
            Assert.Equal(THuggingStyle.eHuggingRounded, options.GetState_HuggingStyle());
            options.SetState_GlossEffort(TGlossEffort.eGlossEffort_NoGloss);
            // The options were changed behind the panel's back, so reading Weak again shows that
            // applying writes the panel's stored effort.
            panel.ApplyToSelectedCommand.Execute(null);
            Assert.Equal(TGlossEffort.eGlossEffort_Weak, options.GetState_GlossEffort());
            panel.ChangeUnitsCommand.Execute(null);
            Assert.Equal(TUnit.eMetric, panel.UnitSystem);
            // The expression evaluates to 5,000,000, which is expected to read as 12.7mm in
            // metric.
            Assert.Equal("12.7mm", panel.Repository.Convert(127000 * 100 / 254 * 100, TUnit.eMetric));
            GC.KeepAlive(document);
        }
    }
}
