namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;

/// <summary>
/// A read-only parameter that a component takes from its vault item rather than from the
/// document; it can be marked favourite like a document parameter.
/// </summary>
public interface IDynamicParameter : ISchParameter, IIsFavoriteInfo
{
}
