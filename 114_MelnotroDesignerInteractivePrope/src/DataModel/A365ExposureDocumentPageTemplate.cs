/*
 * A page template subtype that adds no behaviour; its constructor passes the source type and name
 * unchanged to its base class.
 */
using Melnotro.Designer.InteractiveProperties.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class A365ExposureDocumentPageTemplate : SchDocumentPageTemplate
    {
        public A365ExposureDocumentPageTemplate(SchDocumentPageTemplateSourceType sourceType, string name)
            : base(sourceType, name)
        {
        }
    }
}
