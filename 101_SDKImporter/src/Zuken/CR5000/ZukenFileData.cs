namespace SDKImporter.Zuken.CR5000
{
    /// <summary>
    /// The data read from one Zuken file.
    /// </summary>
    class ZukenFileData
    {
        public string FileName { get; set; }
    }
}
