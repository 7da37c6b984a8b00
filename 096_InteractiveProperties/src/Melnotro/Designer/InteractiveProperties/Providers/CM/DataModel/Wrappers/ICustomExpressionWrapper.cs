namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers
{
    /// <summary>
    /// A custom scope of the document, written as a query expression.
    /// </summary>
    public interface ICustomExpressionWrapper
    {
        string Name { get; }

        string Expression { get; }
    }
}
