namespace BrivoMex.Common.DocumentViews.Models.Verification
{
    /// <summary>
    /// A node of the netlist that the verifier reports as digital.
    /// </summary>
    public class DigitalNode
    {
        public DigitalNode(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
