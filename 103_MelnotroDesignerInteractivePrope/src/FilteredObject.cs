namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// A selected primitive and whether the selection filter leaves it out of the panel.
    /// </summary>
    public class FilteredObject
    {
        public FilteredObject(object obj, bool filtered = false)
        {
            Obj = obj;
            Filtered = filtered;
        }

        public object Obj { get; }

        public bool Filtered { get; }
    }
}
