/*
 * Event data for a switch of the current project, holding both the project that was current and
 * the project that is current now.
 */
using System;

namespace Melnotro.Comments.Contracts.Events
{
	public class CurrentProjectChangedArgs : EventArgs
	{
		public CurrentProjectChangedArgs(IProjectInfo oldProject, IProjectInfo newProject)
		{
			this.OldProject = oldProject;
			this.NewProject = newProject;
		}

		public IProjectInfo OldProject { get; }
		public IProjectInfo NewProject { get; }
	}
}
