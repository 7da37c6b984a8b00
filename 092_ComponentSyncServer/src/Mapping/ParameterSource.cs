namespace ComponentSync.Server.Mapping
{
    /// <summary>
    /// Where a component parameter comes from: the component itself, its template, or the user.
    /// </summary>
    public enum ParameterSource
    {
        COMP,
        TEMPLATE,
        USER
    }
}
