/*
 * Shared names for the engagement document kind, its tab title and the host command that opens it.
 */
namespace Melnotro.Designer.Engagement
{
    public class EngagementConsts
    {
        public const string DocumentTitle = "Home Page";

        public const string Engagement = "Engagement";

        public const string OpenCommandID = "WorkspaceManager:OpenObject";

        public const string OpenCommandParams = "ObjectKind=NewAnything|Kind=Engagement";
    }
}
