namespace SimModel.Models
{
    /// <summary>
    /// Where a model is taken from.
    /// </summary>
    public enum ModelSource
    {
        Local,
        Library,
        Server,
        Octopart
    }
}
