/*
 * Represents a page template that is a file on disk, identified by its path.
 */
using Melnotro.Controls.Wpf;
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchDocumentPageFileTemplate : SchDocumentPageTemplate
    {
        #region Properties

        public string FileName { get; }

        public override string Source => this.FileName;

        public override string GroupName => "Unmanaged";

        public override TemplateLocation Location => TemplateLocation.Local;

        public override string LocationName => "Local";

        #endregion

        #region Ctor

        /// <summary>
        /// The full path doubles as the Details text, and the display name is passed separately,
        /// e.g. the file name without extension from the template provider.
        /// </summary>
        public SchDocumentPageFileTemplate(string name, string fileName) : base(SchDocumentPageTemplateSourceType.File, name)
        {
            this.FileName = fileName;
            this.Details = fileName;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            else if (obj is SchDocumentPageFileTemplate fileTemplate)
            {
                return this.Equals(fileTemplate);
            }

            return false;
        }

        /// <summary>
        /// Two file templates are equal when their paths match ignoring case, so one file spelled
        /// with different casing counts once in template lists.
        /// </summary>
        public bool Equals(SchDocumentPageFileTemplate value)
        {
            return string.Equals(this.FileName, value?.FileName, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            return this.FileName?.GetHashCode() ?? 0;
        }

        #endregion
    }
}
