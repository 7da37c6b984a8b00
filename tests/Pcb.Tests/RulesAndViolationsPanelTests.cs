/*
 * Tests the PCB rules and violations panel. Violations come from a board iterator and are split by
 * their waived flag into two lists, and a selected row highlights its primitive only when the
 * selection command names that row's grid. Turning a rule off is bracketed by BeginModify and
 * EndModify, and rule classes are named by their kind.
 */
using System;
using System.Collections.Generic;
using DXP;
using Interop;
using Melnotro.PCB.DocumentViews.Converters;
using Melnotro.PCB.DocumentViews.Models;
using Melnotro.PCB.DocumentViews.ViewModels;
using PCBInterfaces;
using RT_PCB;
using Xunit;

namespace Pcb.Tests
{
    public class RulesAndViolationsPanelTests
    {
        static IPCB_Violation Violation(string description, bool waived)
        {
            var violation = HostObject.Create<IPCB_Violation>();
            HostObject.Answer(violation, "GetState_Description", description);
            HostObject.Answer(violation, "GetState_Waived", waived);
            return violation;
        }

        [Fact]
        public void LoadedViolationsAreSplitByWaiverAndTheSelectedOneIsHighlighted()
        {
            // The line break in the first description comes out as a space, as "Clearance Track"
            // below shows.
            var primitives = new Queue<IPCB_Primitive>(new IPCB_Primitive[] { Violation("Clearance" + Environment.NewLine + "Track", false), Violation("Short", true) });
            var iterator = HostObject.Create<IPCB_BoardIterator>();
            HostObject.Answer(iterator, "FirstPCBObject", args => primitives.Count > 0 ? primitives.Dequeue() : null);
            HostObject.Answer(iterator, "NextPCBObject", args => primitives.Count > 0 ? primitives.Dequeue() : null);
            var board = HostObject.Create<IPCB_Board2>();
            // Every iterator request gets this one iterator, whose queue empties after a single
            // walk.
            HostObject.Answer(board, "BoardIterator_Create", iterator);
            var highlighted = new List<IPCB_Primitive>();
            // Highlight requests are captured in a list rather than sent to a board.
            HostObject.Answer(board, "AddObjectToHighlightObjectList", args => { highlighted.Add((IPCB_Primitive)args[0]); return null; });
            var document = HostObject.Create<IPCBDocumentInterface>();
            HostObject.Answer(document, "GetIBoard", board);
            var panel = new PCBRulesAndViolationsPanelViewModel(new ServerDocumentReference(document));
            var changed = new List<string>();
            panel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            panel.LoadViolations();

            Assert.Equal("Clearance Track", Assert.Single(panel.Violations).Description);
            Assert.Equal("Short", Assert.Single(panel.WaivedViolations).Description);
            Assert.True(panel.HasWaivedViolations);
            // Loading raises a change notice for HasWaivedViolations, so bindings to it refresh.
            Assert.Contains(nameof(panel.HasWaivedViolations), changed);
            panel.SelectedWaivedViolation = panel.WaivedViolations[0];
            // A waived row is selected, but the command names the rules grid, so nothing is
            // highlighted until the waived grid is named.
            panel.SelectionChangedCommand.Execute(GridTypes.Rules);
            Assert.Empty(highlighted);
            panel.SelectionChangedCommand.Execute(GridTypes.WaivedViolations);
            // The highlighted object is the selected row's underlying violation.
            Assert.Same(panel.WaivedViolations[0].Data, Assert.Single(highlighted));
            GC.KeepAlive(document);
        }

        [Fact]
        public void SwitchingARuleOffClosesTheModifyBracketAndRuleClassesReadTheirKind()
        {
            var data = HostObject.Create<IPCB_Rule>();
            var calls = new List<string>();
            HostObject.Answer(data, "BeginModify", args => { calls.Add("Begin"); return null; });
            HostObject.Answer(data, "EndModify", args => { calls.Add("End"); return null; });
            data.SetState_DRCEnabled(true);

            // Setting On to false writes the DRC flag between exactly one BeginModify and one
            // EndModify call.
            new Rule { Data = data }.On = false;

            Assert.False(data.GetState_DRCEnabled());
            Assert.Equal(new[] { "Begin", "End" }, calls);
            // A rule class with no kind set is named "[All Rules]"; with a kind set, it takes that
            // kind's description.
            Assert.Equal("[All Rules]", new RuleClass().Name);
            Assert.Equal("SMD To Corner", new RuleClass { RuleKind = TRuleKind.eRule_SMDToCorner }.Name);
            Assert.Equal("Max Min Width", RuleKindDescription.GetDescription(TRuleKind.eRule_MaxMinWidth));
        }
    }
}
