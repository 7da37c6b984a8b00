/*
 * Drives the sheet symbol data object by setting its properties directly and checks what reaches
 * the host. The designator and file name go to the symbol's sheet name and file name texts. Added
 * entries are made by the server and added to the symbol. Nested focus finds an entry's row or the
 * designator. A reuse sheet symbol reads its revision from the block and writes its designator to
 * its own designator parameter. Each data object comes from SchClassicViewModelsTests.DataObject,
 * which also hands back the host symbol so that a test can answer its members afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace InteractiveProperties.Tests
{
    /// <summary>
    /// 114's sheet symbol data object as 115's sheet symbol panel drives it (the panel itself is WPF
    /// and does not load here; it writes each edit to these properties by name).
    /// </summary>
    [Collection("SCH")]
    public class SchSheetSymbolTests
    {
        [Fact]
        public void ASheetSymbolsDesignatorAndFileNameEditsGoToItsNameAndFileNameTexts()
        {
            var dataObject = (SchSheetSymbolDataObject)SchClassicViewModelsTests.DataObject<ISch_SheetSymbol>(TObjectId.eSheetSymbol, false, out var symbol);
            var sheetName = HostObject.Create<ISch_SheetName>(typeof(IGraphicalObject));
            var fileName = HostObject.Create<ISch_SheetFileName>(typeof(IGraphicalObject));
            // The file name text starts at (100, 40); FileNameX moves only X, which gives (300,
            // 40).
            fileName.SetState_Location(new rt_basic.TLocation { X = 100, Y = 40 });
            // These are answered after the data object is made, so the edits below reach them only
            // if the setters look them up when called.
            HostObject.Answer(symbol, "GetState_SchSheetName", sheetName);
            HostObject.Answer(symbol, "GetState_SchSheetFileName", fileName);

            dataObject.Designator = "U_Power";
            dataObject.DesignatorVisible = false;
            dataObject.FileName = "Power.SchDoc";
            dataObject.FileNameX = 300;

            Assert.Equal("U_Power", sheetName.GetState_Text());
            // The panel shows visibility while the host stores hidden.
            Assert.True(sheetName.GetState_IsHidden());
            Assert.Equal("Power.SchDoc", fileName.GetState_Text());
            Assert.Equal(new rt_basic.TLocation { X = 300, Y = 40 }, fileName.GetState_Location());
        }

        [Fact]
        public void AnAddedEntryIsMadeByTheHostAndJoinsTheSymbolsEntries()
        {
            var dataObject = (SchSheetSymbolDataObject)SchClassicViewModelsTests.DataObject<ISch_SheetSymbol>(TObjectId.eSheetSymbol, false, out var symbol);
            var children = new List<ISch_BasicContainer>();
            // AddSchObject appends to children, and each iterator walks a copy of children taken
            // when it is created. Entries added later therefore show in the next iteration.
            HostObject.Answer(symbol, "AddSchObject", a => { children.Add((ISch_BasicContainer)a[0]); return null; });
            HostObject.Answer(symbol, "SchIterator_Create", a =>
            {
                var queue = new Queue<ISch_BasicContainer>(children);
                var iterator = HostObject.Create<ISch_Iterator>();
                HostObject.Answer(iterator, "FirstSchObject", b => queue.Count > 0 ? queue.Dequeue() : null);
                HostObject.Answer(iterator, "NextSchObject", b => queue.Count > 0 ? queue.Dequeue() : null);
                return iterator;
            });
            var made = HostObject.Create<ISch_SheetEntry>(typeof(IGraphicalObject));
            made.SetState_Name("Port1");
            // The server makes the entry only for eSheetEntry; any other id gives null.
            HostObject.Answer(SchHost.Server, "SchObjectFactory", a => (TObjectId)a[0] == TObjectId.eSheetEntry ? made : null);
            var changed = new List<string>();
            dataObject.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.Empty(dataObject.Entries);
            // Clearing here leaves only the messages sent by AddEntry. Only the first two are
            // checked, so more may follow.
            SchHost.Messages.Clear();

            dataObject.AddEntry();

            // After AddEntry the made entry is the symbol's only child, the single row wraps it,
            // and Entries was reported as changed.
            Assert.Same(made, Assert.Single(children));
            Assert.Equal("Port1", Assert.IsType<SchSheetEntryWrapper>(Assert.Single(dataObject.Entries)).EntryName);
            Assert.Contains("Entries", changed);
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, SchHost.Messages.Take(2));
        }

        [Fact]
        public void FocusingANestedEntryFindsItsRowAndTheSheetNameFocusesTheDesignator()
        {
            var dataObject = (SchSheetSymbolDataObject)SchClassicViewModelsTests.DataObject<ISch_SheetSymbol>(TObjectId.eSheetSymbol, false, out var symbol);
            var entry = HostObject.Create<ISch_SheetEntry>(typeof(IGraphicalObject));
            // The one shared iterator yields the entry and then null.
            var yielded = new Queue<ISch_BasicContainer>(new ISch_BasicContainer[] { entry, null });
            var iterator = HostObject.Create<ISch_Iterator>();
            HostObject.Answer(iterator, "FirstSchObject", a => yielded.Dequeue());
            HostObject.Answer(iterator, "NextSchObject", a => yielded.Dequeue());
            HostObject.Answer(symbol, "SchIterator_Create", iterator);

            // Focusing the entry names the Entries property, asks for a row to be selected, and
            // returns the wrapper that is also the single row in Entries.
            Assert.True(dataObject.GetNestedObjectForFocus(entry, out var property, out var selectRow, out var row));
            Assert.Equal("Entries", property);
            Assert.True(selectRow);
            Assert.Same(Assert.Single(dataObject.Entries), row);

            // A sheet name, even one the symbol was never answered with, focuses Designator
            // without selecting a row.
            Assert.True(dataObject.GetNestedObjectForFocus(HostObject.Create<ISch_SheetName>(), out property, out selectRow, out _));
            Assert.Equal("Designator", property);
            Assert.False(selectRow);
            // An entry of another symbol is not in this one's rows.
            Assert.False(dataObject.GetNestedObjectForFocus(HostObject.Create<ISch_SheetEntry>(), out _, out _, out _));
        }

        [Fact]
        public void AReuseSheetSymbolTakesItsDesignatorAndRevisionFromTheBlock()
        {
            // The plain symbol's revision is its own RevisionGUID, while the reuse symbol's
            // revision is its block item revision.
            var plain = (IVaultItemRevision)SchClassicViewModelsTests.DataObject<ISch_SheetSymbol>(TObjectId.eSheetSymbol, false, out var symbol);
            HostObject.Answer(symbol, "GetState_RevisionGUID", "SHEET-REV");
            var reuse = (SchReuseSheetSymbolDataObject)SchClassicViewModelsTests.DataObject<ISch_ReuseSheetSymbol>(TObjectId.eReuseSheetSymbol, false, out var reuseSymbol);
            HostObject.Answer(reuseSymbol, "GetState_RevisionGUID", "SHEET-REV");
            HostObject.Answer(reuseSymbol, "GetState_BlockItemRevisionGUID", "BLOCK-REV");
            var designator = HostObject.Create<ISch_Parameter>(typeof(IGraphicalObject));
            var sheetName = HostObject.Create<ISch_SheetName>(typeof(IGraphicalObject));
            HostObject.Answer(reuseSymbol, "GetState_SchDesignator", designator);
            HostObject.Answer(reuseSymbol, "GetState_SchSheetName", sheetName);

            Assert.Equal("SHEET-REV", plain.RevisionGUID);
            Assert.Equal("BLOCK-REV", ((IVaultItemRevision)reuse).RevisionGUID);
            ((SchSheetSymbolDataObject)reuse).Designator = "RB1";
            Assert.Equal("RB1", designator.GetState_Text());
            Assert.NotEqual("RB1", sheetName.GetState_Text());
        }
    }
}
