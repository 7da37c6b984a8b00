/*
 * Page-options strategy for a user-defined sheet. It has no templates, every value is editable,
 * and each getter and setter for sheet size, zone counts and margin goes straight to the matching
 * Custom field of the weakly held data object. Overriding UseCustomSheet to true makes the
 * inherited ResetDataObject switch the data object to a custom sheet when this provider becomes
 * active.
 */
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchDocumentPageCustomOptionsProvider : SchDocumentPageOptionsProvider
    {
        #region Ctor

        public SchDocumentPageCustomOptionsProvider(SchBaseDocumentDataObject dataObject, ISch_Document document)
            : base(dataObject, document)
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// The template list is empty and template assignment is ignored, so template pickers bound
        /// to this provider show nothing.
        /// </summary>
        public override bool GetHasTemplate()
        {
            return false;
        }

        public override IEnumerable<SchDocumentPageTemplate> GetAllTemplates()
        {
            return Enumerable.Empty<SchDocumentPageTemplate>();
        }

        public override SchDocumentPageTemplate GetTemplate()
        {
            return null;
        }

        public override void SetTemplate(SchDocumentPageTemplate value)
        {
            return;
        }

        public override bool GetIsValuesEditable()
        {
            return true;
        }

        /// <summary>
        /// These members use DataObject directly and assume its target is still alive; a collected
        /// target makes it null.
        /// </summary>
        public override int GetSheetWidth()
        {
            return this.DataObject.CustomSheetSizeX;
        }

        public override void SetSheetWidth(int value)
        {
            this.DataObject.CustomSheetSizeX = value;
        }

        public override int GetSheetHeight()
        {
            return this.DataObject.CustomSheetSizeY;
        }

        public override void SetSheetHeight(int value)
        {
            this.DataObject.CustomSheetSizeY = value;
        }

        public override int GetSheetZonesHorizontalCount()
        {
            return this.DataObject.CustomSheetZonesX;
        }

        public override void SetSheetZonesHorizontalCount(int value)
        {
            this.DataObject.CustomSheetZonesX = value;
        }

        public override int GetSheetZonesVerticalCount()
        {
            return this.DataObject.CustomSheetZonesY;
        }

        public override void SetSheetZonesVerticalCount(int value)
        {
            this.DataObject.CustomSheetZonesY = value;
        }

        public override int GetSheetMarginWidth()
        {
            return this.DataObject.CustomSheetMarginWidth;
        }

        public override void SetSheetMarginWidth(int value)
        {
            this.DataObject.CustomSheetMarginWidth = value;
        }

        /// <summary>
        /// The base ResetDataObject reads this and copies it into the data object's UseCustomSheet
        /// flag.
        /// </summary>
        protected override bool UseCustomSheet => true;

        #endregion
    }
}
