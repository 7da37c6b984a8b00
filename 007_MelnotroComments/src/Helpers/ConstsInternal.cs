/*
 * Command names that DxpHelper sends through the client's process launcher to open login, sign-in,
 * managed-object and report dialogs. Each is written as two names joined by a colon; the last
 * constant is a document type name.
 */
namespace Melnotro.Comments.Helpers
{
	internal static class ConstsInternal
	{
		public static readonly string LoginToWorkspaceCommand = "EDMSInterface:LoginWorkspace";

		public static readonly string LoginOnPremServerCommand = "EDMSInterface:LoginOnPremServer";

		public static readonly string SignInCommand = "EDMSInterface:Signin";

		public static readonly string LoginWithUICommand = "EDMSInterface:LoginWithUI";

		public static readonly string MakeAvailableOnlineCommand = "WorkspaceManager:MakeAvailableOnline";

		public static readonly string ConvertToManagedObjectCommand = "WorkspaceManager:ConvertToManagedObject";

		public static readonly string GenerateReportCommand = "WorkspaceManager:GenerateReport";

		public static readonly string DocumentTypePCB3D = "PCB3D";
	}
}
