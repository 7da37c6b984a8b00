/*
 * Wraps one TSheetStyle as a page template with a readable name, so standard sheet sizes can sit
 * in the same list as file and vault templates. The name comes from a fixed table and falls back
 * to the enum identifier. Equality and hashing depend only on the style.
 */
using Melnotro.Controls.Wpf;
using Rt_Schematic;
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchDocumentPageStyleTemplate : SchDocumentPageTemplate
    {
        #region Properties

        public TSheetStyle Style { get; }

        #endregion

        #region Ctor

        public SchDocumentPageStyleTemplate(TSheetStyle style) : base(SchDocumentPageTemplateSourceType.Style, GetTemplateName(style))
        {
            this.Style = style;
        }

        private static string GetTemplateName(TSheetStyle style)
        {
            // Styles missing from StyleNames keep their raw enum identifier as the name.
            if (!StyleNames.TryGetValue(style, out var result))
            {
                return style.ToString();
            }

            return result;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            else if (obj is SchDocumentPageStyleTemplate style)
            {
                return this.Equals(style);
            }

            return false;
        }

        public bool Equals(SchDocumentPageStyleTemplate value)
        {
            // Comparing with a null argument lifts to a nullable comparison that is false, so null
            // never equals a style template.
            return this.Style == (value?.Style);
        }

        /// <summary>
        /// Grouped and located like file templates, as local unmanaged entries.
        /// </summary>
        public override string GroupName => "Unmanaged";

        public override TemplateLocation Location => TemplateLocation.Local;

        public override int GetHashCode()
        {
            return this.Style.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Static, so it is initialized before any instance is built, even though it is declared
        /// after the constructor that uses it through GetTemplateName.
        /// </summary>
        private static readonly Dictionary<TSheetStyle, string> StyleNames = new Dictionary<TSheetStyle, string>()
        {
            { TSheetStyle.ssA4, "A4" },
            { TSheetStyle.ssA3, "A3" },
            { TSheetStyle.ssA2, "A2" },
            { TSheetStyle.ssA1, "A1" },
            { TSheetStyle.ssA0, "A0" },
            { TSheetStyle.ssA, "A" },
            { TSheetStyle.ssB, "B" },
            { TSheetStyle.ssC, "C" },
            { TSheetStyle.ssD, "D" },
            { TSheetStyle.ssE, "E" },
            { TSheetStyle.ssLetter, "Letter" },
            { TSheetStyle.ssLegal, "Legal" },
            { TSheetStyle.ssTabloid, "Tabloid" },
            { TSheetStyle.ssOrCADA, "OrCAD A" },
            { TSheetStyle.ssOrCADB, "OrCAD B" },
            { TSheetStyle.ssOrCADC, "OrCAD C" },
            { TSheetStyle.ssOrCADD, "OrCAD D" },
            { TSheetStyle.ssOrCADE, "OrCAD E" }
        };
    }
}
