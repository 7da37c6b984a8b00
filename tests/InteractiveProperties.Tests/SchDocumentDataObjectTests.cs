/*
 * Checks how the schematic document data object reads and writes sheet page options and how it
 * handles rule parameters placed on the sheet. The Sheet helper lets SchPropertyProvider wrap an
 * ISch_Sheet host whose object id is eSchDocument. It asserts the result is a
 * SchDocumentDataObject and initializes it. Tests then change the sheet directly or through the
 * data object and compare the two sides.
 */
using System.Linq;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using Xunit;

namespace InteractiveProperties.Tests
{
    [Collection("SCH")]
    public class SchDocumentDataObjectTests
    {
        private static SchDocumentDataObject Sheet(out ISch_Sheet sheet)
        {
            var provider = new SchPropertyProvider(SchParameterTests.Factory(), HostObject.Create<ISchViewProvider>(), null);
            sheet = HostObject.Create<ISch_Sheet>();
            HostObject.Answer(sheet, "GetState_ObjectId", TObjectId.eSchDocument);
            // Assert.IsType both confirms the provider picks the document data object for this
            // object id and casts it for the caller.
            var dataObject = Assert.IsType<SchDocumentDataObject>(provider.CreateDataObjectFromExternalObject(sheet));
            dataObject.Initialize();
            return dataObject;
        }

        [Fact]
        public void APickedSheetStyleGoesBackToTheSheetAndATemplateFileSwitchesToTemplateOptions()
        {
            var dataObject = Sheet(out var sheet);
            Assert.Equal(SchDocumentPageOptionsType.Standard, dataObject.PageOptionsType);

            // The last page-style template is chosen. Writing it to Template must set the sheet's
            // style and read back as the same template.
            var style = dataObject.Templates.OfType<SchDocumentPageStyleTemplate>().Last();
            dataObject.Template = style;
            Assert.Equal(style.Style, sheet.GetState_SheetStyle());
            Assert.Equal(style, dataObject.Template);

            sheet.SetState_TemplateFileName("A4.SchDot");
            // The template file name was changed on the host behind the data object's back, so the
            // cache is reset before reading. Otherwise the old Standard options would still show.
            dataObject.ResetCache();
            Assert.Equal(SchDocumentPageOptionsType.Template, dataObject.PageOptionsType);
            // The template name is the file name without its extension: "A4.SchDot" becomes "A4".
            // A sheet on a template file cannot update its current template.
            Assert.Equal("A4", dataObject.Template.Name);
            Assert.False(dataObject.CanUpdateCurrentTemplate());
        }

        [Fact]
        public void ARuleEditGoesBackToTheRuleParameterUnlessItIsASchematicRuleEdit()
        {
            var dataObject = Sheet(out var sheet);
            sheet.SetState_Unit(TUnit.eMil);
            var rule = HostObject.Create<ISch_Parameter>();
            rule.SetState_Text("RULEKIND=Width|VALUE=10mil");
            // Messages are cleared first, so only those sent by this edit are compared below.
            SchHost.Messages.Clear();
            Assert.True(dataObject.EditParameter(new SchParameterWrapper(rule, dataObject)));
            Assert.Equal("RULEKIND=Width|VALUE=10mil", rule.GetState_Text());
            // An accepted rule edit leaves the text as it was and sends exactly one BeginModify
            // followed by one EndModify message.
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, SchHost.Messages);

            SchHost.Messages.Clear();
            rule.SetState_Text("RULEKIND=Width|Action=schematicruleedit");
            // Text carrying Action=schematicruleedit is refused: EditParameter returns false and
            // no message is sent.
            Assert.False(dataObject.EditParameter(new SchParameterWrapper(rule, dataObject)));
            Assert.Empty(SchHost.Messages);

            rule.SetState_Text(string.Empty);
            // A rule parameter with empty text is refused as well.
            Assert.False(dataObject.EditParameter(new SchParameterWrapper(rule, dataObject)));
        }
    }
}
