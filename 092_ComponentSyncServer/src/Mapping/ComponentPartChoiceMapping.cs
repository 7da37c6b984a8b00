namespace ComponentSync.Server.Mapping
{
    /// <summary>
    /// The columns that give a component's part choice: its manufacturer and part number.
    /// </summary>
    public class ComponentPartChoiceMapping
    {
        public string ManufacturerColumn { get; set; }

        public string PartNumberColumn { get; set; }
    }
}
