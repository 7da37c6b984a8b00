namespace SelsaRix.GarmeTia.Models.SelsaRixGraph
{
    /// <summary>
    /// A BOM or catalog in the API's lists; Permission 7 is full (read, write, delete) access.
    /// </summary>
    public class GraphNode
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string ItemsId { get; set; }

        public int Permission { get; set; }
    }
}
