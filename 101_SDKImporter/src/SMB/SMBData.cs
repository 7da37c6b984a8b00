namespace SDKImporter.SMB
{
    /// <summary>
    /// A loaded symbol file: its block tree, or a null root when the file does not start with $Version.
    /// </summary>
    class SMBData
    {
        public SMBNode Root { get; set; }
    }
}
