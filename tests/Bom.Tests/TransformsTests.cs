/*
 * Checks the system parameters and totals computed when a schema is assigned to a manager. Each
 * schema is built first and assigned last, because assigning it to manager.Schema is what makes
 * "#", %ID%, %PARENTID% and the totals appear on the rows read back.
 */
using Interop;
using Melnotro.BOM.Repository;
using Xunit;

namespace Bom.Tests
{
    public class TransformsTests
    {
        [Fact]
        public void SystemParametersNumberOriginalsAndLinkAlternatesToTheirParent()
        {
            var manager = BomBuilder.Manager();
            var schema = BomBuilder.Schema(manager, new[] { "Designator=R1" }, new[] { "Designator=R2" });
            // The third row is an alternate of R2, so it has R2 as its parent.
            schema.Components.Add(BomBuilder.Component(schema, new[] { "Designator=R2" }, schema.Components[1]));
            manager.Schema = schema;

            var rows = manager.Schema.Components;
            // Only originals are numbered; the alternate gets an empty "#".
            Assert.Equal(new[] { "1", "2", "" }, new[] { rows[0].Parameters.StrValue["#"], rows[1].Parameters.StrValue["#"], rows[2].Parameters.StrValue["#"] });
            // An alternate points to its parent's Id, while an original's %PARENTID% stays empty.
            Assert.Equal(rows[1].Id.ToString(), rows[2].Parameters.StrValue["%PARENTID%"]);
            Assert.Equal("", rows[1].Parameters.StrValue["%PARENTID%"]);
            Assert.Equal(rows[2].Id.ToString(), rows[2].Parameters.StrValue["%ID%"]);
        }

        [Fact]
        public void TotalsCountOriginalsKeepGivenRowsAndAddTheRevisionOnRequest()
        {
            var manager = BomBuilder.Manager();
            var schema = BomBuilder.Schema(manager, new[] { "Designator=R1", "Quantity=3" }, new[] { "Designator=R2" });
            schema.Components.Add(BomBuilder.Component(schema, new[] { "Designator=R2" }, schema.Components[1]));
            // A total that is already set must survive the recomputation unchanged.
            schema.Totals.AddSystem("TotalRows", 7);
            var revision = HostObject.Create<IDocumentRevision>();
            HostObject.Answer(revision, "Revision", "42");
            // Only the project path answered in BomBuilder.Manager gets a revision; any other path
            // gets null.
            HostObject.Answer(manager.Repository.DocumentRevisions, "GetRevision", args => (string)args[0] == "/tmp/Board.PrjPcb" ? revision : null);
            manager.Options.IncludeDocumentParameters = true;
            manager.Schema = schema;

            // R1's quantity of 3 plus R2's quantity of 1 gives 4. R2 has no Quantity entry yet
            // counts as 1, and the alternate is not counted.
            Assert.Equal(4, manager.Schema.Totals.FloatValue["TotalQuantity"]);
            Assert.Equal(7, manager.Schema.Totals.FloatValue["TotalRows"]);
            // The revision is added only because IncludeDocumentParameters is set.
            Assert.Equal("42", manager.Schema.Totals.StrValue["VersionControl_ProjFolderRevNumber"]);
        }
    }
}
