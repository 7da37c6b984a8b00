/*
 * Checks that the schematic document data object writes a picked page style back to the sheet, and
 * that it switches to template page options once the sheet names a template file. It also checks
 * that a rule parameter edit is applied unless its text asks for a schematic rule edit. A last
 * test builds a schematic selection filter while its three-state storage reports EnabledNoEffect,
 * then checks that each object's stored setting is left as it was. Each sheet test gets its data
 * object from the property provider, so the provider's dispatch on the object id is exercised too.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using RT_ThreeStatesSettingStorage;
using Xunit;

namespace InteractiveProperties.Tests
{
    [Collection("SCH")]
    public class SchDocumentDataObjectTests
    {
        /// <summary>
        /// Builds the data object the way the provider hands it out. The sheet answers eSchDocument
        /// as its object id, so the provider must return a SchDocumentDataObject, and Initialize
        /// runs before any property is read. The sheet is returned through the out parameter so
        /// tests can check what was written to it.
        /// </summary>
        private static SchDocumentDataObject Sheet(out ISch_Sheet sheet)
        {
            var provider = new SchPropertyProvider(SchParameterTests.Factory(), HostObject.Create<ISchViewProvider>(), null);
            sheet = HostObject.Create<ISch_Sheet>();
            HostObject.Answer(sheet, "GetState_ObjectId", TObjectId.eSchDocument);
            var dataObject = Assert.IsType<SchDocumentDataObject>(provider.CreateDataObjectFromExternalObject(sheet));
            dataObject.Initialize();
            return dataObject;
        }

        [Fact]
        public void APickedSheetStyleGoesBackToTheSheetAndATemplateFileSwitchesToTemplateOptions()
        {
            var dataObject = Sheet(out var sheet);
            Assert.Equal(SchDocumentPageOptionsType.Standard, dataObject.PageOptionsType);

            // Takes the last page style template the data object offers, so the assigned value is
            // one of its own entries, which Template must then hand back unchanged.
            var style = dataObject.Templates.OfType<SchDocumentPageStyleTemplate>().Last();
            dataObject.Template = style;
            Assert.Equal(style.Style, sheet.GetState_SheetStyle());
            Assert.Equal(style, dataObject.Template);

            sheet.SetState_TemplateFileName("A4.SchDot");
            // The template file name is changed on the sheet directly rather than through the data
            // object, so the cache is reset before PageOptionsType is read again.
            dataObject.ResetCache();
            Assert.Equal(SchDocumentPageOptionsType.Template, dataObject.PageOptionsType);
            // The template's name is the file name without its extension: A4.SchDot gives A4.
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
            // The message log is cleared so only the messages caused by this one edit are
            // compared.
            SchHost.Messages.Clear();
            Assert.True(dataObject.EditParameter(new SchParameterWrapper(rule, dataObject)));
            Assert.Equal("RULEKIND=Width|VALUE=10mil", rule.GetState_Text());
            // An accepted edit leaves the rule text as it was and is bracketed by exactly one
            // BeginModify and one EndModify.
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, SchHost.Messages);

            SchHost.Messages.Clear();
            // With Action=schematicruleedit in its text, the edit returns false and sends no
            // modify messages at all.
            rule.SetState_Text("RULEKIND=Width|Action=schematicruleedit");
            Assert.False(dataObject.EditParameter(new SchParameterWrapper(rule, dataObject)));
            Assert.Empty(SchHost.Messages);

            // An empty parameter text is refused as well.
            rule.SetState_Text(string.Empty);
            Assert.False(dataObject.EditParameter(new SchParameterWrapper(rule, dataObject)));
        }

        /// <summary>A panel filter built while the filter is wholly on shows every object checked and keeps each object's own setting for mixed mode.</summary>
        [Fact]
        public void ASelectionFilterBuiltWhollyOnKeepsEachObjectsMixedSetting()
        {
            // Object 1 stores true and object 2 stores false; the asserts after the wrapper is
            // built check that both values are unchanged.
            var settings = new Dictionary<int, bool> { [1] = true, [2] = false };
            var storage = HostObject.Create<IUserThreeStatesSettingStorage>();
            HostObject.Answer(storage, "GetCurrentState", TThreeStatesSetting.EnabledNoEffect);
            // Setting reads and writes go to the dictionary, so any write made while the wrapper
            // is built would show up in the asserts.
            HostObject.Answer(storage, "GetSettingValue", a => settings[(int)a[0]]);
            HostObject.Answer(storage, "SetSettingValue", a => settings[(int)a[0]] = (bool)a[1]);
            var objects = settings.Keys.Select(id =>
            {
                var selectionObject = HostObject.Create<SCHInterfaces.ISch_SelectionObject>();
                HostObject.Answer(selectionObject, "GetState_SelectionObjectId", id);
                return selectionObject;
            }).ToArray();
            var filter = HostObject.Create<SCHInterfaces.ISch_SelectionFilter>();
            HostObject.Answer(filter, "GetState_ThreeStatesSettings", storage);
            HostObject.Answer(filter, "GetState_SelectionObjectsCount", objects.Length);
            HostObject.Answer(filter, "GetState_SelectionObjects", a => objects[(int)a[0]]);

            var wrapper = new SchSelectionFilterWrapper(filter, false);

            Assert.True(settings[1]);
            Assert.False(settings[2]);
            Assert.All(wrapper.SelectionObjects, item => Assert.True(item.Checked));
        }
    }
}
