namespace HyperLynxConnector
{
    /// <summary>A component parameter and whether it is shown as a column of the component table.</summary>
    public class CheckboxData
    {
        public string Parameter { get; set; }

        public bool Checked { get; set; }
    }
}
