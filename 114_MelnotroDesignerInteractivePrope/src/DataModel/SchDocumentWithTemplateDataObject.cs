using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// A document with page options: its template, template list and sheet sizes are read and
    /// written through the page-options provider of the document's current mode.
    /// </summary>
    public abstract class SchDocumentWithTemplateDataObject : SchBaseDocumentDataObject, IVaultItemRevision
    {
        private SchDocumentPageOptions pageOptions;

        protected SchDocumentWithTemplateDataObject() { }

        protected SchDocumentWithTemplateDataObject(ISch_Document parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>The vault item revision the sheet was released as; empty for a sheet never released.</summary>
        public string VaultGUID => (ParentObject as ISch_Sheet)?.GetState_ReleaseVaultGUID();

        public string ItemGUID => (ParentObject as ISch_Sheet)?.GetState_ReleaseItemGUID();

        public string RevisionGUID => (ParentObject as ISch_Sheet)?.GetState_ItemRevisionGUID();

        private SchDocumentPageOptions PageOptions => this.pageOptions ?? (this.pageOptions = new SchDocumentPageOptions(this, ParentObject));

        private SchDocumentPageOptionsProvider Provider => PageOptions.Provider;

        public SchDocumentPageOptionsType PageOptionsType
        {
            get => PageOptions.PageOptionsType;
            set
            {
                PageOptions.PageOptionsType = value;
                OnPropertyChanged(nameof(PageOptionsType));
            }
        }

        public bool HasTemplate => Provider.GetHasTemplate();

        public IEnumerable<SchDocumentPageTemplate> Templates => Provider.GetAllTemplates();

        public SchDocumentPageTemplate Template
        {
            get => Provider.GetTemplate();
            set
            {
                InvokeDomainMethod(() => Provider.SetTemplate(value));
                OnPropertyChanged(nameof(Template));
            }
        }

        public bool IsValuesEditable => Provider.GetIsValuesEditable();

        public int SheetWidth
        {
            get => Provider.GetSheetWidth();
            set => Provider.SetSheetWidth(value);
        }

        public int SheetHeight
        {
            get => Provider.GetSheetHeight();
            set => Provider.SetSheetHeight(value);
        }

        public int SheetZonesHorizontalCount
        {
            get => Provider.GetSheetZonesHorizontalCount();
            set => Provider.SetSheetZonesHorizontalCount(value);
        }

        public int SheetZonesVerticalCount
        {
            get => Provider.GetSheetZonesVerticalCount();
            set => Provider.SetSheetZonesVerticalCount(value);
        }

        public int SheetMarginWidth
        {
            get => Provider.GetSheetMarginWidth();
            set => Provider.SetSheetMarginWidth(value);
        }

        /// <summary>
        /// Makes the page-options mode be read again from the document.
        /// </summary>
        public void ResetCache() => this.pageOptions?.ResetCache();

        public void RefreshTemplatesList(bool force, bool delayRefreshTemplates = false) => Provider.RefreshTemplatesList(force, delayRefreshTemplates);

        /// <summary>
        /// Only a template taken from the managed server can be updated to its latest revision.
        /// </summary>
        public bool CanUpdateCurrentTemplate() => PageOptionsType == SchDocumentPageOptionsType.Template && Template is SchDocumentPageVaultTemplate;

        /// <summary>
        /// Runs the schematic server's process that updates the current template.
        /// </summary>
        public void UpdateCurrentTemplate() => DXP.Utils.RunCommand("SCH:UpdateCurrentTemplate", string.Empty);

        protected override void Dispose(bool disposing)
        {
            this.pageOptions?.Dispose();
            this.pageOptions = null;
            base.Dispose(disposing);
        }
    }
}
