namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The host's helper that the providers' factories hand to every data object they create.
    /// </summary>
    public interface IDataObjectHelper
    {
    }
}
