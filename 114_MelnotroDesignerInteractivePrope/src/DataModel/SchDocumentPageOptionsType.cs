/*
 * Three page option kinds with fixed values, so Standard is 0 and Template is 2.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public enum SchDocumentPageOptionsType
    {
        Standard = 0,
        Custom = 1,
        Template = 2
    }
}
