/*
 * Defines the shared base for schematic page templates: each instance keeps a fixed source type
 * and name, and derived classes override the display, grouping and location members. The sort key
 * and location kind are recomputed on each read from DisplayName, Location and the settable
 * IsVaultConnected flag.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public abstract class SchDocumentPageTemplate : ITemplateLocationContainer, ITemplateLocationNameContainer, ITemplateLocationKindContainer
    {
        protected SchDocumentPageTemplate(SchDocumentPageTemplateSourceType sourceType, string name)
        {
            SourceType = sourceType;
            Name = name;
        }

        //Contract
        public SchDocumentPageTemplateSourceType SourceType { get; }

        public string Name { get; }

        public virtual string DisplayName => Name;

        public string Details { get; set; }

        public virtual string Source => string.Empty;

        public virtual string GroupName => "Unknown";

        public virtual TemplateLocation Location => TemplateLocation.Disk;

        public virtual string LocationName { get; set; }

        /// <summary>
        /// Sort key built by passing DisplayName through natural-order formatting, so a subclass
        /// that overrides DisplayName also changes how it sorts.
        /// </summary>
        public string OrderFiled => OrderPropertyHelper.FormatForNaturalOrdering(DisplayName);

        /// <summary>
        /// Returns a <see cref="TemplateLocationKind"/> based on the values of <see cref="Location"/> and <see cref="IsVaultConnected"/>.
        /// </summary>
        public TemplateLocationKind LocationKind
        {
            get
            {
                // With the default Disk location and IsVaultConnected left false, this yields
                // ExcludedByVault; only a User location ignores the vault flag.
                if (Location == TemplateLocation.User)
                {
                    return TemplateLocationKind.UserProject;
                }
                 
                return IsVaultConnected
                   ? TemplateLocationKind.ManagedByVault
                   : TemplateLocationKind.ExcludedByVault;
            }
        }

        public bool IsVaultConnected { get; set; }

        public virtual bool IsSelectable => true;

        public override string ToString() => Name;
    }
}
