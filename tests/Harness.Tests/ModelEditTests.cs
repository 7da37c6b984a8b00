/*
 * Defines Part and Sheet, the smallest PlaceableObject and HarnessDocument subclasses the editor
 * needs. It then drives CommandsExecutor and ModelEditHandler against a sheet. The tests check
 * which pending adds, deletes and copies reach the sheet once StoreChanges runs, and how owner
 * links end up.
 */
using Interop;
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Har.Base.Editor;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Xunit;

namespace Harness.Tests
{
    /// <summary>
    /// Edits go through a harness document's command executor and reach the document only when
    /// they are stored.
    /// </summary>
    public class ModelEditTests
    {
        private class Part : PlaceableObject
        {
            public Part(string id) : base(new Layer2Id(id), HostObject.Create<ISchDataGraphicalObject>()) { }

            /// <summary>
            /// The copy constructor that Sheet.CreateObjectCopy uses when the edit handler needs an
            /// editable copy of an object.
            /// </summary>
            public Part(Part part) : base(part) { }

            public override void Accept(IHarnessDocumentObjectsVisitor objectsVisitor) { }
        }

        private class Sheet : HarnessDocument
        {
            public Sheet() : base(new Layer2Id("sheet"), HostObject.Create<ISchDataHarnessDocument>(), "sheet.WirDoc") { }

            /// <summary>
            /// Casts without checking, so every object put on a Sheet has to be a Part.
            /// </summary>
            public override PlaceableObject CreateObjectCopy(PlaceableObject placeableObject) => new Part((Part)placeableObject);
        }

        [Fact]
        public void AnObjectAddedAndDeletedInOneEditNeverReachesTheDocument()
        {
            var sheet = new Sheet();
            var stored = new Part("stored");
            sheet.AddObject(stored);
            var executor = new CommandsExecutor(sheet);

            // "added" is deleted in the same edit it was added in, and "stored" is deleted as
            // well.
            executor.ExecuteCommand(new AddObjectCommand(new Part("added")));
            executor.ExecuteCommand(new DeleteObjectCommand(new Layer2Id("added")));
            executor.ExecuteCommand(new DeleteObjectCommand(stored.Id));
            // Until stored, the document keeps what it had.
            Assert.Same(stored, sheet.GetPlaceableObject(stored.Id));
            executor.StoreChanges();

            // After storing, the sheet is empty and the deleted object no longer has an owner.
            Assert.Empty(sheet.GetPlaceableObjects());
            Assert.Null(stored.OwnerObject);
        }

        [Fact]
        public void AnEditedObjectIsACopyThatReplacesTheOriginalWhenStored()
        {
            var sheet = new Sheet();
            var original = new Part("part");
            sheet.AddObject(original);
            var handler = new ModelEditHandler(sheet);

            // GetObject hands back a copy made through CreateObjectCopy, not the object the sheet
            // holds.
            var edited = handler.GetObject(original.Id);
            Assert.NotSame(original, edited);
            // A read-only lookup sees the pending copy, not the stored original.
            Assert.Same(edited, handler.GetObjectR(original.Id));
            handler.StoreChanges();

            // The copy takes the original's place under the same id, with no second object added,
            // and the sheet becomes its owner.
            Assert.Same(edited, sheet.GetPlaceableObject(original.Id));
            Assert.Single(sheet.GetPlaceableObjects());
            Assert.Same(sheet, edited.OwnerObject);
        }
    }
}
