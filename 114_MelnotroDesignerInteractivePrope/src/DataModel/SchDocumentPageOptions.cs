/*
 * Picks which of three page-option providers (Standard, Custom or Template) serves a schematic
 * document's sheet settings. All three are created up front against the same weakly held data
 * object. The active type is inferred lazily from the data object and then cached. Setting it
 * switches providers and has the newly active one rewrite the data object's sheet flags.
 * ResetCache forces the next read to infer the type again, and Dispose disposes every provider.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchDocumentPageOptions : BaseExtrernalInterfaceWrapper
    {
        #region Fields

        /// <summary>
        /// Held weakly so this wrapper does not keep the document's data object alive.
        /// </summary>
        private readonly WeakReference dataObject;
        /// <summary>
        /// Null means the type is not resolved yet; a value set through PageOptionsType stays until
        /// ResetCache is called.
        /// </summary>
        private SchDocumentPageOptionsType? pageOptionsType;
        private readonly Dictionary<SchDocumentPageOptionsType, SchDocumentPageOptionsProvider> providers = new Dictionary<SchDocumentPageOptionsType, SchDocumentPageOptionsProvider>();

        #endregion

        #region Ctor

        public SchDocumentPageOptions(SchBaseDocumentDataObject dataObject, ISch_Document document) : base(document)
        {
            this.dataObject = new WeakReference(dataObject);
            this.providers.Add(SchDocumentPageOptionsType.Standard, new SchDocumentPageStandardOptionsProvider(dataObject, document));
            this.providers.Add(SchDocumentPageOptionsType.Custom, new SchDocumentPageCustomOptionsProvider(dataObject, document));
            this.providers.Add(SchDocumentPageOptionsType.Template, new SchDocumentPageTemplateOptionsProvider(dataObject, document));
        }

        public SchDocumentPageOptionsType PageOptionsType
        {
            get { return this.GetPageOptionsType(); }
            set { this.SetPageOptionsType(value); }
        }

        private SchBaseDocumentDataObject DataObject => this.dataObject.Target as SchBaseDocumentDataObject;

        public SchDocumentPageOptionsProvider Provider => this.providers[this.PageOptionsType];

        #endregion

        #region Methods

        public void ResetCache()
        {
            this.pageOptionsType = null;
        }

        private SchDocumentPageOptionsType GetPageOptionsType()
        {
            if (this.pageOptionsType == null)
            {
                this.pageOptionsType = this.InternalGetPageOptionsType();
            }

            return this.pageOptionsType.Value;
        }

        private void SetPageOptionsType(SchDocumentPageOptionsType value)
        {
            // Skipped when the value is unchanged, so selecting the same type again does not wipe
            // the template file name or the custom flag.
            if (this.pageOptionsType == value)
            {
                return;
            }
            this.pageOptionsType = value;
            // Provider now resolves to the new type, so the newly selected provider is the one
            // that resets the data object.
            this.Provider.ResetDataObject();
        }

        private SchDocumentPageOptionsType InternalGetPageOptionsType()
        {
            // A template file name wins over the custom-sheet flag: a named template with
            // UseCustomSheet true still resolves to Template.
            if (!string.IsNullOrEmpty(this.DataObject.TemplateFileName))
            {
                return SchDocumentPageOptionsType.Template;
            }

            return this.DataObject.UseCustomSheet ? SchDocumentPageOptionsType.Custom : SchDocumentPageOptionsType.Standard;
        }

        protected override void Dispose(bool disposing)
        {
            foreach (SchDocumentPageOptionsProvider provider in this.providers.Values)
            {
                provider.Dispose();
            }
            this.providers.Clear();

            base.Dispose(disposing);
        }

        #endregion
    }
}
