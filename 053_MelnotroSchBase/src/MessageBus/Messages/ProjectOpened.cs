/*
 * Announces that a project with the given id was opened; Trigger publishes it synchronously on the
 * ProjectOpened bus.
 */
using System;

namespace Melnotro.Sch.Base.MessageBus.Messages
{
    public class ProjectOpened : EventArgs
    {
        public string ProjectId { get; }

        public ProjectOpened(string projectId) 
        {
            ProjectId = projectId;
        }

        public static void Trigger(object sender, string projectId)
        {
            MessageBus<ProjectOpened>.Instance.SendMessage(sender, new ProjectOpened(projectId));
        }
    }
}
