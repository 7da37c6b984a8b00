/*
 * Base for the page-option strategies. Each subclass reads and writes sheet size, zone counts,
 * margin width and templates for one page mode, working on a weakly held data object and the
 * wrapped document. The base also holds one static refresh flag shared by every provider instance.
 * Its reset routine aligns the data object with the mode being switched to.
 */
using System;
using System.Collections.Generic;
using Rt_Schematic;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public abstract class SchDocumentPageOptionsProvider : BaseExtrernalInterfaceWrapper
    {
        #region Fields

        private readonly WeakReference dataObject;

        protected SchDocumentPageOptionsProvider(
            SchBaseDocumentDataObject dataObject, ISch_Document document) : base(document)
        {
            this.dataObject = new WeakReference(dataObject);
        }

        public abstract bool GetHasTemplate();

        protected SchBaseDocumentDataObject DataObject => this.dataObject.Target as SchBaseDocumentDataObject;

        protected ISch_Document Document => this.WrappedObject as ISch_Document;

        public abstract IEnumerable<SchDocumentPageTemplate> GetAllTemplates();

        public abstract SchDocumentPageTemplate GetTemplate();

        public abstract void SetTemplate(SchDocumentPageTemplate value);

        public abstract bool GetIsValuesEditable();

        public abstract int GetSheetWidth();

        public abstract void SetSheetWidth(int value);

        public abstract int GetSheetHeight();

        public abstract void SetSheetHeight(int value);

        public abstract int GetSheetZonesHorizontalCount();

        public abstract void SetSheetZonesHorizontalCount(int value);

        public abstract int GetSheetZonesVerticalCount();

        public abstract void SetSheetZonesVerticalCount(int value);

        public abstract int GetSheetMarginWidth();

        public abstract void SetSheetMarginWidth(int value);

        #endregion

        #region Methods

        /// <summary>
        /// Static, so a value set by any provider is seen by all of them; the template provider's
        /// listing consumes it and sets it back to false.
        /// </summary>
        protected static bool RefreshTemplatesDelayed { get; set; }

        public virtual void RefreshTemplatesList(bool force, bool delayRefreshTemplates = false)
        {
            // Overwrites the shared flag even with false, so calling this base version can cancel
            // a delayed refresh that another provider requested.
            RefreshTemplatesDelayed = delayRefreshTemplates;
        }

        /// <summary>
        /// After switching page options type to ensure the underlying data is correct and consistent between standard/template/custom sheet
        /// </summary>
        public virtual void ResetDataObject()
        {
            // Clears the template data first, then sets the custom flag from the subclass: true
            // for the custom provider, false otherwise.
            if (this.DataObject != null)
            {
                this.DataObject.TemplateFileName = null;
                this.DataObject.ShowTemplateGraphics = false;
                this.DataObject.UseCustomSheet = this.UseCustomSheet;
            }
        }

        protected virtual bool UseCustomSheet => false;

        #endregion
    }
}
