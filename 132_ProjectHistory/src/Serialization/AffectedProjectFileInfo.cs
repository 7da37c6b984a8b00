namespace ProjectHistory.Serialization
{
    /// <summary>
    /// One changed file: its path relative to the project folder and Added, Modified or Deleted.
    /// </summary>
    public class AffectedProjectFileInfo
    {
        public string Path { get; set; }
        public string Status { get; set; }
    }
}
