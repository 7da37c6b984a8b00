namespace HyperLynxConnector
{
    /// <summary>An IBIS model file found in the library folders.</summary>
    public class IBISRow
    {
        public string Name { get; set; }

        public string Path { get; set; }
    }
}
