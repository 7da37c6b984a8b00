/*
 * Checks the differences reported by the compare manager that the factory builds from a target and
 * a source manager. The optional names are the parameters to compare. Row matching is exercised by
 * designator, by UniqueId for manual rows and by ItemGUID for alternates, together with blank
 * values and per-variant comparison.
 */
using System.Linq;
using Melnotro.BOM;
using Melnotro.BOM.Schema;
using Xunit;

namespace Bom.Tests
{
    public class BomComparerTests
    {
        /// <summary>
        /// Differences are copied to an array so that each test can enumerate them several times.
        /// </summary>
        private static IBomDifference[] Compare(BomManager target, BomManager source, params string[] parameters) =>
            ((BomCompareManager)BomManagerFactory.Instance.GetManagerForCompare(target, source, parameters)).Differences.ToArray();

        [Fact]
        public void ReportsRemovedAddedAndChangedRows()
        {
            var target = BomBuilder.Manager(new[] { "Designator=R1", "Comment=10k" }, new[] { "Designator=R2", "Comment=1k" });
            var source = BomBuilder.Manager(new[] { "Designator=R1", "Comment=22k" }, new[] { "Designator=R3", "Comment=1k" });

            var differences = Compare(target, source, "Comment");

            // R1 is on both sides with a different Comment, so it is Modified. R2 exists only in
            // the target and is reported Removed, and R3 exists only in the source and is reported
            // Added. The strings are sorted because the order of Differences is not asserted.
            Assert.Equal(new[] { "R1:" + BomCompareState.Modified, "R2:" + BomCompareState.Removed, "R3:" + BomCompareState.Added },
                differences.Select(d => d.Component.Parameters.StrValue["Designator"] + ":" + d.State).OrderBy(s => s));
            var change = differences.Single(d => d.State == BomCompareState.Modified).DifferenceList.Single();
            // Item1 holds the target's value and Item2 the source's.
            Assert.Equal(new[] { "10k", "22k" }, new[] { change.Item1.StrValue, change.Item2.StrValue });
        }

        [Fact]
        public void BlankParameterOnOneSideIsNoChangeButAMissingValueIs()
        {
            // R1 has a blank Value in the target and none in the source, which must count as
            // equal. R2 gains Value=5 only in the source.
            var target = BomBuilder.Manager(new[] { "Designator=R1", "Value=" }, new[] { "Designator=R2" });
            var source = BomBuilder.Manager(new[] { "Designator=R1" }, new[] { "Designator=R2", "Value=5" });

            var differences = Compare(target, source, "Value");

            var changed = Assert.Single(differences);
            Assert.Equal("R2", changed.Component.Parameters.StrValue["Designator"]);
            // Item1 is null because the target row has no Value parameter object at all, not an
            // empty one.
            Assert.Null(changed.DifferenceList.Single().Item1);
        }

        [Fact]
        public void AlternatesMatchByItemGuidAndManualRowsByUniqueId()
        {
            // Both manual rows share designator U1 but differ in UniqueId, so they must not pair
            // up.
            var target = BomBuilder.Manager(new[] { "Designator=U1", "ItemType=Manual", "UniqueId=A" });
            var source = BomBuilder.Manager(new[] { "Designator=U1", "ItemType=Manual", "UniqueId=B" });
            var original = target.Schema.Components[0];
            // The alternates are children of the manual rows and share designator U1. Only their
            // ItemGUID, G1 against G2, decides the match, so each side shows up unpaired.
            target.Schema.Components.Add(BomBuilder.Component(target.Schema, new[] { "Designator=U1", "ItemGUID=G1" }, original));
            source.Schema.Components.Add(BomBuilder.Component(source.Schema, new[] { "Designator=U1", "ItemGUID=G2" }, source.Schema.Components[0]));

            // No parameter names are passed, so only presence decides the result, not values.
            var differences = Compare(target, source);

            // Alternates are labelled by ItemGUID and originals by UniqueId, which keeps the four
            // expected entries distinct.
            Assert.Equal(new[] { "A:" + BomCompareState.Removed, "B:" + BomCompareState.Added, "G1:" + BomCompareState.Removed, "G2:" + BomCompareState.Added },
                differences.Select(d => (d.Component.IsAlternate() ? d.Component.Parameters.StrValue["ItemGUID"] : d.Component.Parameters.StrValue["UniqueId"]) + ":" + d.State).OrderBy(s => s));
        }

        [Fact]
        public void ComparesEachVariantBothListsHave()
        {
            // A quantity of 0 for variant A in the target against 1 in the source makes R1 Added
            // within A.
            var target = BomBuilder.Manager(new[] { "Designator=R1", "Quantity@A=0" });
            var source = BomBuilder.Manager(new[] { "Designator=R1", "Quantity@A=1" });
            target.Repository.Variants.Add("A");
            source.Repository.Variants.Add("A");
            // "OnlyTarget" exists on one side only, so it must yield no differences; the single
            // result proves it is skipped.
            target.Repository.Variants.Add("OnlyTarget");

            var differences = Compare(target, source);

            var added = Assert.Single(differences);
            Assert.Equal(BomCompareState.Added, added.State);
            Assert.Equal("A", added.Variant);
        }
    }
}
