/*
 * Page-options strategy for predefined sheet styles. It offers one style template per TSheetStyle
 * value and maps the current template to the data object's SheetStyle. It reports the Standard
 * sheet dimensions, zones and margin read from the data object. Values are read-only here, so
 * every setter returns without making a change.
 */
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchDocumentPageStandardOptionsProvider : SchDocumentPageOptionsProvider
    {
        #region Fields

        /// <summary>
        /// Built once at type initialization and shared by all instances, in the order the
        /// enumeration helper yields the styles.
        /// </summary>
        private static readonly SchDocumentPageStyleTemplate[] Templates = Melnotro.Edp.Classes.EnumValues
            .Enumerate<TSheetStyle>()
            .Select(x => new SchDocumentPageStyleTemplate(x))
            .ToArray();

        #endregion

        #region Ctor

        public SchDocumentPageStandardOptionsProvider(SchBaseDocumentDataObject dataObject, ISch_Document document)
            : base(dataObject, document)
        {

        }

        #endregion

        #region Methods

        public override bool GetHasTemplate()
        {
            return true;
        }

        public override IEnumerable<SchDocumentPageTemplate> GetAllTemplates()
        {
            return Templates;
        }

        public override SchDocumentPageTemplate GetTemplate()
        {
            // Returns a fresh object on each call; it still matches the entry in Templates because
            // style templates compare by Style.
            return new SchDocumentPageStyleTemplate(this.DataObject.SheetStyle);
        }

        public override void SetTemplate(SchDocumentPageTemplate value)
        {
            // File templates, vault templates and null are ignored.
            if (value is SchDocumentPageStyleTemplate template)
            {
                this.DataObject.SheetStyle = template.Style;
            }
        }

        public override bool GetIsValuesEditable()
        {
            return false;
        }

        /// <summary>
        /// These getters read the Standard fields even when the data object's UseCustomSheet is
        /// true; the template provider is the one that chooses between the two sets of fields.
        /// </summary>
        public override int GetSheetWidth()
        {
            return this.DataObject.StandardSheetSizeX;
        }

        public override void SetSheetWidth(int value)
        {
            return;
        }

        public override int GetSheetHeight()
        {
            return this.DataObject.StandardSheetSizeY;
        }

        public override void SetSheetHeight(int value)
        {
            return;
        }

        public override int GetSheetZonesHorizontalCount()
        {
            return this.DataObject.StandardSheetZonesX;
        }

        public override void SetSheetZonesHorizontalCount(int value)
        {
            return;
        }

        public override int GetSheetZonesVerticalCount()
        {
            return this.DataObject.StandardSheetZonesY;
        }

        public override void SetSheetZonesVerticalCount(int value)
        {
            return;
        }

        public override int GetSheetMarginWidth()
        {
            return this.DataObject.StandardSheetMarginWidth;
        }

        public override void SetSheetMarginWidth(int value)
        {
            return;
        }

        #endregion
    }
}
