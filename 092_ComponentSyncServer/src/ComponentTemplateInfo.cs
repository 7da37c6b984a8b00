namespace ComponentSync.Server
{
    /// <summary>
    /// A component template of the server, known by the GUID of its revision.
    /// </summary>
    public class ComponentTemplateInfo
    {
        public ComponentTemplateInfo(string revisionGuid)
        {
            RevisionGuid = revisionGuid;
        }

        public string RevisionGuid { get; }
    }
}
