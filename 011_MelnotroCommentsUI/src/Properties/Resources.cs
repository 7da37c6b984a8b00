namespace Melnotro.Comments.UI.Properties
{
    /// <summary>
    /// Texts of the comments UI that other parts show.
    /// </summary>
    public static class Resources
    {
        public static string AddActiveBomToTheProject => "The comment belongs to an ActiveBOM document that is not in the project {0}. Add a new ActiveBOM document to the project?";
    }
}
