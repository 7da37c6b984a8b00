namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Wrappers
{
    /// <summary>
    /// One property of a stackup layer as the panel shows it.
    /// </summary>
    public interface IStackupLayerProperty
    {
    }
}
