namespace HyperLynxConnector
{
    /// <summary>A component of an IBIS model file.</summary>
    public class Component
    {
        public string Name { get; set; }
    }
}
