/*
 * Turns the command's parameter string into comparison settings and checks them before any project
 * is opened. Missing paths come back as empty strings. A missing ComparisonKind defaults to both
 * Logical and Physical, and a missing DocumentKind to both Pcb and Sch. OutputPath is never read
 * from the string; CompareCommand sets it later.
 */
using System;
using Melnotro.Comparison.Contracts;
using DXP;

namespace Melnotro.Comparison.Server.Commands
{
    internal class ComparisonParameters: IComparisonParameters
    {

        public string BaseProjectPath { get; set; }
        public string ProjectPath { get; set; }
        public string BaseDocumentPath { get; set; }
        public string DocumentPath { get; set; }
        public ComparisonKind ComparisonKind { get; set; }
        public DocumentKind DocumentKind { get; set; }
        public string OutputPath { get; set; }

        public static ComparisonParameters FromString(string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentNullException(nameof(FromString));
            var reader = new ParametersHelper(value);
            var parameters = new ComparisonParameters
            {
                BaseProjectPath = reader.GetOptionalStringParameter(nameof(BaseProjectPath)),
                ProjectPath = reader.GetOptionalStringParameter(nameof(ProjectPath)),
                BaseDocumentPath = reader.GetOptionalStringParameter(nameof(BaseDocumentPath)),
                DocumentPath = reader.GetOptionalStringParameter(nameof(DocumentPath)),
                ComparisonKind = reader.GetOptionalEnumParameter(nameof(ComparisonKind), ComparisonKind.Logical | ComparisonKind.Physical),
                DocumentKind = reader.GetOptionalEnumParameter(nameof(DocumentKind), DocumentKind.Pcb | DocumentKind.Sch), 
            };
            // Because && binds tighter than ||, this fails when the base side has neither a
            // project nor a document, or the current side has neither. Mixed input such as a base
            // project against a current document alone passes.
            if (string.IsNullOrEmpty(parameters.BaseProjectPath) && string.IsNullOrEmpty(parameters.BaseDocumentPath) ||
                string.IsNullOrEmpty(parameters.ProjectPath) && string.IsNullOrEmpty(parameters.DocumentPath))
                throw new ArgumentException("You must set either project or document path to start comparison");
            // The comparison ignores case, so C:\A.PrjPcb against c:\a.prjpcb is rejected. Empty
            // base paths skip this check entirely.
            if (!string.IsNullOrEmpty(parameters.BaseProjectPath) && string.Equals(parameters.BaseProjectPath, parameters.ProjectPath, StringComparison.InvariantCultureIgnoreCase))
                throw new ArgumentException("You cannot compare the same projects");
            if (!string.IsNullOrEmpty(parameters.BaseDocumentPath) && string.Equals(parameters.BaseDocumentPath, parameters.DocumentPath, StringComparison.InvariantCultureIgnoreCase))
                throw new ArgumentException("You cannot compare the same documents");
            return parameters;
        }
    }
}
