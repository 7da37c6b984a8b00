namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>The data object of an empty selection.</summary>
    public class EmptyDataObject : BaseDataObject
    {
    }
}
