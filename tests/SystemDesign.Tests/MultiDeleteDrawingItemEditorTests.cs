/*
 * Tests MultiDeleteDrawingItemEditor when several drawing items are deleted at once. Deleting
 * builds the editing data, with Answers serving as both the UI and the actions, so the
 * connection-delete prompt can be answered yes or no. OnBeginEdit and then OnEndEdit run the edit,
 * and the resulting commands are read back from ExecutedCommands.
 */
using System.Linq;
using Melnotro.Designer.SystemDesign.GraphicalObjects;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Editing;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection;
using Melnotro.Designer.SystemDesign.Interfaces.Editing;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Xunit;

namespace SystemDesign.Tests
{
    public class MultiDeleteDrawingItemEditorTests
    {
        /// <summary>
        /// One object implements both interfaces. Actions returns the object itself, and Confirm
        /// decides what the delete-connection prompt answers.
        /// </summary>
        private class Answers : IEditorUI, IEditorActions
        {
            public bool Confirm { get; set; }
            public IEditorActions Actions => this;
            public bool AskConfirmationToDeleteConnection() => Confirm;
        }

        private static DrawingDocumentEditingData Deleting(bool confirm, params DrawingDocumentItem[] items) => new DrawingDocumentEditingData
        {
            Mode = DrawingItemEditingMode.Deleting,
            UI = new Answers { Confirm = confirm },
            EditingItems = items.Select(item => new DrawingItemEditingData { Item = item }).ToArray()
        };

        [Fact]
        public void DeletesEachRootOnceWithConnectionGroupsFirst()
        {
            var editor = new MultiDeleteDrawingItemEditor();
            var text = new TextDocumentItem(1);
            var child = new TextDocumentItem(2) { Parent = text };
            var group = new ConnectionGroupDrawingDocumentItem(3) { LogicalConnection = new LogicalConnection { Id = 9 } };
            var data = Deleting(true, text, child, group);

            Assert.True(editor.CanEdit(data));
            editor.OnBeginEdit(data);
            editor.OnEndEdit(false);

            // The child is not removed on its own because its parent text is. The group's graphic
            // is deleted first, and its connection removal comes as a nested list. The Select
            // turns any non-string sequence into an object array so that Equal can compare it.
            Assert.Equal(new object[] { "DeleteConnectionGraphic 3", "RemoveItem 1", new object[] { "RemoveConnection 9" } },
                data.ExecutedCommands.Select(c => c is System.Collections.IEnumerable list && !(c is string) ? list.Cast<object>().ToArray() : c).ToArray());
        }

        [Fact]
        public void DeclinedConnectionDeleteRunsNothingAndSingleItemsAreLeftToOtherEditors()
        {
            var editor = new MultiDeleteDrawingItemEditor();
            var data = Deleting(false, new TextDocumentItem(1), new ConnectionGroupDrawingDocumentItem(3));

            editor.OnBeginEdit(data);

            Assert.Empty(data.ExecutedCommands);
            // A single item is refused by CanEdit, which leaves it to other editors.
            Assert.False(editor.CanEdit(Deleting(true, new TextDocumentItem(1))));
        }
    }
}
