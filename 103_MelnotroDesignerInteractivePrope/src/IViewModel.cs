namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The view model the panel shows for a selection of data objects.
    /// </summary>
    public interface IViewModel
    {
    }
}
