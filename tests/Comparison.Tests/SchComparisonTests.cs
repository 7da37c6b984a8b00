/*
 * Runs the schematic comparer and the SVG outputer from the Sch factory over sheets built by
 * SchDocuments, then checks both what they report and what they did to the host objects. The first
 * test compares two sheets holding a changed component, an unchanged one and a swapped net label.
 * It checks each handle's change kind, the one description difference and that both documents were
 * closed. The second test passes that kind of comparison to the SVG outputer and checks three
 * things: the saved file, the colour painted on the kept component, and the removed label copied
 * into the target sheet.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Interop;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Report;
using RT_ClientServerInterface;
using Xunit;

namespace Comparison.Tests
{
    public class SchComparisonTests
    {
        [Fact]
        public void TwoSheetsCompareToAddedRemovedAndChangedObjects()
        {
            var folder = SchDocuments.NewFolder();
            var sch = new SchDocuments(HostObject.Create<IClient>());
            // C1 goes from "10k" to "22k", so it should be Updated. C2 is "1uF" on both sides, so
            // NotChanged. N1 exists only in the base, so Removed, and N2 only in the target, so
            // Added.
            var baseSheet = sch.Sheet(Path.Combine(folder, "Base.SchDoc"),
                SchDocuments.Component("C1", "10k"), SchDocuments.Component("C2", "1uF"), SchDocuments.NetLabel("N1", "VCC", 100));
            var sheet = sch.Sheet(Path.Combine(folder, "Target.SchDoc"),
                SchDocuments.Component("C1", "22k"), SchDocuments.Component("C2", "1uF"), SchDocuments.NetLabel("N2", "GND", 200));
            var environment = new Environment(sch.Client, SchDocuments.Logger(new List<string>()));

            var changes = Melnotro.Comparison.Sch.Factory.CreateComparer(environment, null).Compare(baseSheet, sheet);

            Assert.Equal(ChangesKind.Updated, changes.GetChangesKind("C1"));
            Assert.Equal(ChangesKind.NotChanged, changes.GetChangesKind("C2"));
            Assert.Equal(ChangesKind.Removed, changes.GetChangesKind("N1"));
            Assert.Equal(ChangesKind.Added, changes.GetChangesKind("N2"));
            // The cast reaches the differences tree. Its top level must hold exactly one
            // collection difference, whose items carry each object's own property differences,
            // keyed by handle.
            var items = ((Melnotro.Comparison.Contracts.Implementation.DocumentChanges)changes).Differences
                .PropertyDifferences.OfType<CollectionPropertyDifference>().Single().Items.ToList();
            var description = items.Single(i => i.Handle == "C1").PropertyDifferences.OfType<SimplePropertyDifference>().Single();
            Assert.Equal(("Description", "10k", "22k"), (description.DisplayText, description.OldValueStr, description.NewValueStr));
            // Closed counts CloseDocument calls on the client, one for each of the two sheets.
            Assert.Equal(2, sch.Closed);
        }

        [Fact]
        public void SvgOutputPaintsTheChangesAndDrawsRemovedObjectsIntoTheSheet()
        {
            var folder = SchDocuments.NewFolder();
            var sch = new SchDocuments(HostObject.Create<IClient>());
            var kept = SchDocuments.Component("C1", "10k");
            var removed = SchDocuments.NetLabel("N1", "VCC", 100);
            // The base C1 is "1k" and the target's is "10k", so the kept component counts as
            // modified. The label exists only in the base.
            var baseSheet = sch.Sheet(Path.Combine(folder, "Base.SchDoc"), SchDocuments.Component("C1", "1k"), removed);
            var sheet = sch.Sheet(Path.Combine(folder, "Target.SchDoc"), kept);
            var environment = new Environment(sch.Client, SchDocuments.Logger(new List<string>()));
            var changes = Melnotro.Comparison.Sch.Factory.CreateComparer(environment, null).Compare(baseSheet, sheet);

            var results = Melnotro.Comparison.Sch.Factory.CreateSvgOutputer(environment, null)
                .Output(new OutputData { DocumentChanges = changes }, new OutputConfig { OutputPath = folder, FilePrefix = "PC" });

            // The expected file is OutputPath, then "Svg", then prefix, target file name and
            // ".svg". Only the target sheet is saved.
            var svg = Path.Combine(folder, "Svg", "PC.Target.SchDoc.svg");
            Assert.Equal(new[] { svg }, sch.Saved);
            Assert.Equal(new[] { svg }, results.OutputFiles.Select(o => o.Item2));
            var modified = System.Drawing.Color.Goldenrod;
            // The colour is packed as R + G*256 + B*65536. For Goldenrod (218, 165, 32) that gives
            // 218 + 42240 + 2097152 = 2139610.
            Assert.Equal((uint)(modified.R + modified.G * 256 + modified.B * 65536), kept.GetState_Color());
            // The removed label is drawn by replicating it, which yields the "-copy" handle, and
            // adding the copy through the target sheet's AddSchObject.
            Assert.Equal("N1-copy", sch.AddedToDocument.Single().GetState_Handle());
        }
    }
}
