/*
 * Wraps a vault template record as a page template whose Name is the item revision HRID, copying
 * its display name and its vault, revision and item GUIDs once at construction. It reports an AD
 * location, so its inherited LocationKind depends only on IsVaultConnected. It also acts as its
 * own single vault item revision.
 */
using System;
using System.Collections.Generic;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using RT_Workspace;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchDocumentPageVaultTemplate : SchDocumentPageTemplate, IVaultItemRevision, IVaultSource
    {
        private readonly string displayName;

        public SchDocumentPageVaultTemplate(ITemplateInfo template) : base(SchDocumentPageTemplateSourceType.Vault, template.ItemRevisionHRID())
        {
            displayName = template.DisplayName();
            VaultGUID = template.VaultGUID();
            RevisionGUID = template.ItemRevisionGUID();
            ItemGUID = template.ItemGUID();
        }

        // Contracts
        public override string DisplayName => displayName;

        public override string Source => "Vault";

        public override string GroupName => "Managed";

        public override TemplateLocation Location => TemplateLocation.AD;
        
        public string VaultGUID { get; }

        public string RevisionGUID { get; }

        public string ItemGUID { get; }

        /// <summary>
        /// Builds a new one-element array holding this template on each read.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions => new[] { this };

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            // Any other type, including other template subclasses, is treated as not equal.
            var value = obj as SchDocumentPageVaultTemplate;
            if (value == null) return false;

            return Equals(value);
        }

        /// <summary>
        /// Equality compares only Name, ignoring case; display name and GUIDs play no part.
        /// </summary>
        public bool Equals(SchDocumentPageVaultTemplate value) => string.Equals(Name, value?.Name, StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString() => displayName;
    }
}
