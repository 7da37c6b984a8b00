using System;
using System.Linq;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Utils.Reviews
{
	/// <summary>
	/// Review comment threads on schematic documents and the project they belong to.
	/// </summary>
	public static class CommentUtils
	{
		private const string OfflineCommentsFeature = "Melnotro_AFS_Promo_CommentsInAD";
		private const string HideNonAvailableServerActionsOption = "HideNonAvailableServerActions";

		/// <summary>
		/// The host's option that hides server actions which cannot be used now.
		/// </summary>
		public static bool HideNonAvailableServerActions
		{
			get
			{
				var options = DXP.GlobalVars.Client?.GetInternalOptions();
				return options != null && options.OptionExists(HideNonAvailableServerActionsOption) && options.ReadBoolean(HideNonAvailableServerActionsOption);
			}
		}

		public static ICommentThread FindCommentThreadById(ISchDocument document, string threadId)
		{
			return SchIterator.GetObjects<ICommentThread>(document, TLookupDepth.cTopLevel, TObjectId.cSCoComment)
				.FirstOrDefault(thread => string.Equals(thread.GetThreadId(), threadId));
		}

		/// <summary>
		/// The active thread is the selected one; the first selected thread wins.
		/// </summary>
		public static ICommentThread FindAnyActiveCommentThread(ISchDocument document)
		{
			return SchIterator.GetObjects<ICommentThread>(document, TLookupDepth.cTopLevel, TObjectId.cSCoComment)
				.FirstOrDefault(thread => thread.GetState_Selection());
		}

		/// <summary>
		/// The managed project GUID, or for a project that is not managed its offline GUID, which is
		/// created and stored on the project the first time.
		/// </summary>
		public static string GetCommentsProjectGUID(RT_Workspace.IProject project, out bool isOfflineComment)
		{
			isOfflineComment = false;
			if (project == null)
			{
				return null;
			}

			string managedProjectGuid = project.DM_ManagedProjectGUID();
			isOfflineComment = string.IsNullOrEmpty(managedProjectGuid);
			if (!isOfflineComment)
			{
				return managedProjectGuid;
			}

			if (string.IsNullOrEmpty(project.DM_OfflineProjectGUID()))
			{
				project.DM_SetOfflineProjectGUID(Guid.NewGuid().ToString());
			}
			return project.DM_OfflineProjectGUID();
		}

		/// <summary>
		/// Offline comments need a signed-in user whose plan allows them.
		/// </summary>
		public static bool GetIsOfflineCommentsAllowed()
		{
			var portal = DXP.GlobalVars.Portal;
			return portal != null && portal.LoggedIn() && portal.IsFeatureAllowed(OfflineCommentsFeature);
		}

		public static void ShowOfflineCommentsLimitExceededDialog()
		{
			DXP.Utils.ShowWarning("A project that is not managed holds at most 3 comment threads.", "");
		}

		/// <summary>
		/// Usage analytics are the host's service, which is not part of this program.
		/// </summary>
		public static void TrackPlaceCommentAnalytics(string source)
		{
		}
	}
}
