/*
 * Tells which of two owners, element or model, a parameter entry comes from.
 */
namespace SimModel.Models.Parameters
{
    public enum ParameterModelType
    {
        Element,
        Model
    }
}
