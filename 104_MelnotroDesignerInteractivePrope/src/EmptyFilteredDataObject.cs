namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>The data object of a selection that the panel's filter hides entirely.</summary>
    public class EmptyFilteredDataObject : BaseDataObject
    {
    }
}
