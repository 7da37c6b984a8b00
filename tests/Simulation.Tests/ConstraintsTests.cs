/*
 * Checks how ValidationOutputer turns validation conclusions into entries in the messages panel,
 * and how SettingsService stores options through the plug-in host. Panel wires a host workspace so
 * that every AddMessage2 call is captured as a tuple. Each tuple's detail lines come from the
 * item-details object that the same manager created. Document supplies the file name and id that
 * the outputer puts into cross-probe parameters. The tests drive BeginUpdate, Output and EndUpdate
 * in turn, then assert on the captured list.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using Interop;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.Module.DxpIntegrations;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Validation.ValidationResults;
using RT_ClientServerInterface;
using Xunit;

namespace Simulation.Tests
{
    public class ConstraintsTests
    {
        /// <summary>
        /// Minimal rule whose ToString gives the text the outputer is expected to write as a detail
        /// line, such as "Rule A".
        /// </summary>
        private class Rule : IRuleData
        {
            public string Identity { get; set; }
            public RuleType RuleType { get; set; }
            public IRuleData Template { get; set; }
            public string Name { get; set; }
            public uint InternalPriority { get; set; }
            public override string ToString() => "Rule " + Identity;
        }

        /// <summary>
        /// Scope whose Identity is its Name, so the GND and VCC names in the asserted message texts
        /// come straight from here.
        /// </summary>
        private class Scope : BaseScopeData, IScopeData
        {
            public string Name { get; set; }
            public string Identity => Name;
            public ScopeType Type => ScopeType.None;
            public override string ToString() => Name;
        }

        /// <summary>Each message the panel gets: class, text, callback process and parameters, and its detail lines.</summary>
        private static List<(string Class, string Text, string Process, string Parameters, List<string> Details)> Panel(PluginHost host)
        {
            // Filled by the AddMessage2 answer and returned to the test, which reads it after the
            // outputer has run.
            var messages = new List<(string, string, string, string, List<string>)>();
            // Pairs each details object handed out with the lines added to its root, so a later
            // message can be matched back to its lines by reference.
            var details = new List<(IDXPMessageItemDetails Item, List<string> Lines)>();
            var manager = HostObject.Create<IDXPMessagesManager>();
            // Each created details object gets its own root sub-item, whose AddSubItem appends to
            // that object's own lines list.
            HostObject.Answer(manager, "CreateMesssageItemDetails", args =>
            {
                var lines = new List<string>();
                var item = HostObject.Create<IDXPMessageItemDetails>();
                var root = HostObject.Create<IDXPMessageSubItem>();
                HostObject.Answer(root, "AddSubItem", a => { lines.Add((string)a[0]); return null; });
                HostObject.Answer(item, "GetRootItem", root);
                details.Add((item, lines));
                return item;
            });
            HostObject.Answer(manager, "AddMessage2", a =>
            {
                // Arguments 0, 1, 4, 5 and 10 are taken as class, text, process, parameters and
                // details. Single throws if the details object was not created by this manager,
                // and a null details argument is kept as null.
                messages.Add(((string)a[0], (string)a[1], (string)a[4], (string)a[5], a[10] == null ? null : details.Single(d => ReferenceEquals(d.Item, a[10])).Lines));
                return null;
            });
            var workspace = HostObject.Create<IDXPWorkSpace>();
            HostObject.Answer(workspace, "DM_MessagesManager", manager);
            // The outputer reaches the messages manager through the host client's workspace, so
            // this chain must be answered before any output.
            HostObject.Answer(host.Client, "GetDXPWorkspace", workspace);
            return messages;
        }

        private static IConstraintDocument Document()
        {
            var document = HostObject.Create<IConstraintDocument>();
            HostObject.Answer(document, "DocumentFileName", "Board.PcbDoc");
            // This id appears in the expected cross-probe parameters, "DocumentId=D1|Identity=A".
            HostObject.Answer(document, "DocumentId", "D1");
            return document;
        }

        [Fact]
        public void ConclusionsOfOneBatchAreGroupedIntoMessages()
        {
            var messages = Panel(new PluginHost());
            var outputer = new ValidationOutputer(Document());
            var a = new Rule { Identity = "A" };
            var b = new Rule { Identity = "B" };
            var c = new Rule { Identity = "C" };
            var gnd = new Scope { Name = "GND" };
            var vcc = new Scope { Name = "VCC" };

            // Two nested BeginUpdate calls: the inner EndUpdate must not flush anything, which the
            // empty assertion below checks.
            outputer.BeginUpdate();
            outputer.Output(new SameScopedObjectsConclusion(ConclusionKind.Warning, ValidationKind.DuplicateRules, "A=B", a, b, "All"));
            outputer.BeginUpdate();
            outputer.Output(new SameScopedObjectsConclusion(ConclusionKind.Warning, ValidationKind.DuplicateRules, "A=C", a, c, "All"));
            outputer.Output(new SameScopedObjectsConclusion(ConclusionKind.Warning, ValidationKind.DuplicateRules, "B=C", b, c, "All"));
            // The two overlap conclusions name GND and VCC in opposite orders, yet they are
            // expected in one message with both texts as details.
            outputer.Output(new OverlappingClassMemberConclusion(ConclusionKind.Error, "R1 in both", a, gnd, vcc));
            outputer.Output(new OverlappingClassMemberConclusion(ConclusionKind.Error, "R2 in both", b, vcc, gnd));
            outputer.Output(new DeadScopeConclusion(ConclusionKind.Note, "A uses GND", a, gnd));
            outputer.EndUpdate();
            Assert.Empty(messages);
            // Output after the inner EndUpdate still falls inside the outer batch and is written
            // only by the last EndUpdate.
            outputer.Output(new ValidationConclusion(ConclusionKind.Error, ValidationKind.Expression, "Bad expression", null));
            outputer.EndUpdate();

            // Seven conclusions become four messages. The three duplicate pairs on rules A, B and
            // C merge into one message, and the two overlaps into another.
            Assert.Equal(4, messages.Count);
            var duplicates = messages.Single(m => m.Class == "Duplicate rules");
            Assert.Equal("Duplicates of rules \"Clearance\" was found", duplicates.Text);
            Assert.Equal("ConstraintsManager:CrossProbeToRule", duplicates.Process);
            // Cross-probe parameters carry the document id and the first rule, A.
            Assert.Equal("DocumentId=D1|Identity=A", duplicates.Parameters);
            Assert.Equal(new[] { "Rule A", "Rule B", "Rule C" }, duplicates.Details);
            var overlap = messages.Single(m => m.Class == "Overlapping class member");
            Assert.Equal("Scopes GND and VCC have joint members and rules with different values", overlap.Text);
            Assert.Equal(new[] { "R1 in both", "R2 in both" }, overlap.Details);
            Assert.Equal("Scope GND is not available on Pcb", messages.Single(m => m.Class == "Dead scope").Text);
            var expression = messages.Single(m => m.Class == "Expression");
            // A conclusion with no object gets an empty process and null details.
            Assert.Equal(("Bad expression", "", (List<string>)null), (expression.Text, expression.Process, expression.Details));
        }

        [Fact]
        public void ConclusionOutsideBatchIsWrittenAtOnceWithItsInternalConclusions()
        {
            var messages = Panel(new PluginHost());
            var conclusion = new ValidationConclusion(ConclusionKind.Warning, ValidationKind.Expression, "Unused scope", null);
            conclusion.InternalConclusions.Add(new ValidationConclusion(ConclusionKind.Note, ValidationKind.Expression, "Rule B", new Rule { Identity = "B" }));

            // With no BeginUpdate in effect, Output writes at once, and the internal conclusion's
            // text becomes the only detail line.
            new ValidationOutputer(Document()).Output(conclusion);

            Assert.Equal(new List<string> { "Rule B" }, messages.Single().Details);
        }

        [Fact]
        public void SettingsAreWrittenAndReadUnderTheConstraintsManagerOptions()
        {
            var host = new PluginHost();
            // SettingsService is built with no host argument, yet its writes land in the
            // PluginHost created above, under the key ConstraintsManager/section/name.
            var settings = new SettingsService();
            settings.WriteSection("HelpWidget", "Shown", "True");
            Assert.Equal("True", settings.ReadSection("HelpWidget", "Shown"));
            Assert.Equal("True", host.Options.Values["ConstraintsManager/HelpWidget/Shown"]);
            // A name that was never written reads back as null, not as an empty string.
            Assert.Null(settings.ReadSection("HelpWidget", "Other"));
        }
    }
}
