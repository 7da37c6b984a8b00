/*
 * Page-options strategy backed by template files and server-managed templates, reached through the
 * schematic document's server interface. A listing asks the server to refresh, then returns vault
 * templates followed by local files, plus the document's current template if it is not already
 * among them. The current template is found by revision GUID first and by file name second.
 * Choosing a template hands it to the server by file path or by vault name. Sheet values are
 * read-only and follow whichever set of fields, custom or standard, the data object marks as in
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using SCHInterfaces;
using RT_Workspace;
using Melnotro.Dxp.Classes;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchDocumentPageTemplateOptionsProvider : SchDocumentPageOptionsProvider
    {
        #region Ctor

        public SchDocumentPageTemplateOptionsProvider(SchBaseDocumentDataObject dataObject, ISch_Document document)
            : base(dataObject, document)
        {
        }

        #endregion

        #region Methods

        public override bool GetHasTemplate()
        {
            return true;
        }

        public override void RefreshTemplatesList(bool force, bool delayRefreshTemplates = false)
        {
            // A delayed request only records the shared flag and skips the server call; the next
            // GetAllTemplates passes that flag to the server refresh and clears it.
            if (delayRefreshTemplates)
            {
                RefreshTemplatesDelayed = delayRefreshTemplates;

                return;
            }

            ISCH_DocumentInterface document = this.GetServerDocument();
            document?.RefreshTemplatesList(force);
        }

        public override IEnumerable<SchDocumentPageTemplate> GetAllTemplates()
        {
            ISCH_DocumentInterface document = this.GetServerDocument();
            // Without a server document the list starts empty, though the current template may
            // still be added to it.
            List<SchDocumentPageTemplate> result = document is null ? Enumerable.Empty<SchDocumentPageTemplate>().ToList() : GetAllTemplates(document).ToList();
            SchDocumentPageTemplate current = this.GetTemplate();
            // Contains uses the templates' Equals, so a file template with the same path in
            // different case is not added twice.
            if (current != null && !result.Contains(current))
            {
                result.Add(current);
            }

            return result;
        }

        public override SchDocumentPageTemplate GetTemplate()
        {
            // A stored revision GUID takes precedence: if it matches no server template, the
            // result is null and the file name is never checked.
            string revisionGuid = this.Document?.GetTemplateRevisionGUID();
            if (!string.IsNullOrEmpty(revisionGuid))
            {
                return this.GetServerTemplate(revisionGuid);
            }

            string fileName = this.Document?.GetState_TemplateFileName();
            if (!string.IsNullOrEmpty(fileName))
            {
                // The display name is the file name without its directory or extension, e.g. a
                // path ending in Frame.tpl gives Frame.
                return new SchDocumentPageFileTemplate(System.IO.Path.GetFileNameWithoutExtension(fileName), fileName);
            }

            return null;
        }

        public override void SetTemplate(SchDocumentPageTemplate value)
        {
            ISCH_DocumentInterface document = this.GetServerDocument();
            if (document is null)
            {
                return;
            }

            if (value is null)
            {
                document.ClearTemplate(true);
                return;
            }
            switch (value.SourceType)
            {
                case SchDocumentPageTemplateSourceType.File:
                    // The cast relies on a File source type coming with a
                    // SchDocumentPageFileTemplate, which that class's constructor sets.
                    document.SetTemplateFromFile(((SchDocumentPageFileTemplate)value).FileName, false);
                    break;
                case SchDocumentPageTemplateSourceType.Vault:
                    document.SetTemplateFromVault(value.Name);
                    break;
                default:
                    // Style templates and any other source types have no effect in template mode.
                    break;
            }
        }

        public override bool GetIsValuesEditable()
        {
            return false;
        }

        public override int GetSheetWidth()
        {
            // UseCustomSheet decides whether the Custom or the Standard fields are reported; the
            // other sheet getters below follow the same rule.
            return this.DataObject.UseCustomSheet ? this.DataObject.CustomSheetSizeX : this.DataObject.StandardSheetSizeX;
        }

        public override void SetSheetWidth(int value)
        {
            return;
        }

        public override int GetSheetHeight()
        {
            return this.DataObject.UseCustomSheet ? this.DataObject.CustomSheetSizeY : this.DataObject.StandardSheetSizeY;
        }

        public override void SetSheetHeight(int value)
        {
            return;
        }

        public override int GetSheetZonesHorizontalCount()
        {
            return this.DataObject.UseCustomSheet ? this.DataObject.CustomSheetZonesX : this.DataObject.StandardSheetZonesX;
        }

        public override void SetSheetZonesHorizontalCount(int value)
        {
            return;
        }

        public override int GetSheetZonesVerticalCount()
        {
            return this.DataObject.UseCustomSheet ? this.DataObject.CustomSheetZonesY : this.DataObject.StandardSheetZonesY;
        }

        public override void SetSheetZonesVerticalCount(int value)
        {
            return;
        }

        public override int GetSheetMarginWidth()
        {
            return this.DataObject.UseCustomSheet ? this.DataObject.CustomSheetMarginWidth : this.DataObject.StandardSheetMarginWidth;
        }

        public override void SetSheetMarginWidth(int value)
        {
            return;
        }

        public override void ResetDataObject()
        {
            // Besides the shared reset of template name, template graphics and custom flag,
            // template mode also turns off the title block.
            base.ResetDataObject();

            if (this.DataObject != null)
            {
                this.DataObject.TitleBlockOn = false;
            }
        }

        private static IEnumerable<SchDocumentPageTemplate> GetAllTemplates(ISCH_DocumentInterface serverDocument)
        {
            List<SchDocumentPageTemplate> result = new List<SchDocumentPageTemplate>();
            // The shared delayed flag is passed as the server refresh argument and then cleared,
            // so a delayed request affects exactly one listing.
            bool wait = RefreshTemplatesDelayed;
            serverDocument.RefreshTemplatesList(wait);
            if (RefreshTemplatesDelayed) RefreshTemplatesDelayed = false;

            // Vault templates are added before local ones, which fixes the order the list shows.
            var vaultTemplates = serverDocument.GetServerTemplates().GetEnumerable<ITemplateInfo>().ToList();
            if (vaultTemplates.Any())
            {
                result.AddRange(CreateVaultTemplates(vaultTemplates));
            }

            var localTemplates = serverDocument.GetLocalTemplates().GetEnumerable<ITemplateInfo>().ToList();
            if (localTemplates.Any())
            {
                result.AddRange(CreateFileTemplates(localTemplates));
            }

            return result.ToArray();
        }

        private static IEnumerable<SchDocumentPageTemplate> CreateFileTemplates(List<ITemplateInfo> templates)
        {
            for (int i = 0; i < templates.Count; i++)
            {
                var current = templates[i];

                yield return new SchDocumentPageFileTemplate(current.DisplayName(), current.FullFileName());
            }
        }

        private static IEnumerable<SchDocumentPageTemplate> CreateVaultTemplates(List<ITemplateInfo> templates)
        {
            for (int i = 0; i < templates.Count; i++)
            {
                var current = templates[i];

                yield return new SchDocumentPageVaultTemplate(current);
            }
        }

        /// <summary>
        /// Null when the wrapped document is not an ISchDocument or has no server document; callers
        /// treat null as nothing to do.
        /// </summary>
        private ISCH_DocumentInterface GetServerDocument() => (this.Document as ISchDocument)?.ServerDocument();

        private SchDocumentPageVaultTemplate GetServerTemplate(string revisionGuid)
        {
            ISCH_DocumentInterface document = this.GetServerDocument();
            if (document is null)
            {
                return null;
            }

            var templates = document.GetServerTemplates().GetEnumerable<ITemplateInfo>().ToList();
            int count = templates.Count;
            for (int i = 0; i < count; i++)
            {
                var current = templates[i];
                // GUIDs are compared ignoring case, null entries in the server list are skipped,
                // and the first match wins.
                if (current != null && string.Equals(current.ItemRevisionGUID(), revisionGuid, StringComparison.OrdinalIgnoreCase))
                {
                    return new SchDocumentPageVaultTemplate(current);
                }
            }

            return null;
        }

        #endregion
    }
}
