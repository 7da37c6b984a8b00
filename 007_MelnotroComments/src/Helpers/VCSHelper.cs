/*
 * Reports whether a path's version-control status values include the status enum's default value;
 * an empty path or a missing manager gives false.
 */
using System.Linq;
using VCS;

namespace Melnotro.Comments.Helpers
{
	public static class VCSHelper
	{
		public static bool IsDocumentUnderVCS(string fullPath)
		{
			if(string.IsNullOrEmpty(fullPath))
			{
				return false;
			}
			return GlobalVars.VcsManager?.GetDocumentStatus(fullPath).GetValues().Contains(default(RT_VcsInterfaces.TVCSStatus)) == true;
		}
	}
}
