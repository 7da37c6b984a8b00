namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// A property provider's editable wrapper around one primitive or process of a document.
    /// </summary>
    public interface IDataObject
    {
    }
}
