/*
 * Announces that a project was closed, carrying its id and file path; Trigger builds the message
 * and returns only after every subscriber of the ProjectClosed bus has handled it.
 */
using System;

namespace Melnotro.Sch.Base.MessageBus.Messages
{
    public class ProjectClosed : EventArgs
    {
        public string ProjectId { get; }

        public ProjectClosed(string projectId, string projectFilePath)
        {
            ProjectId = projectId;
            ProjectFilePath = projectFilePath;
        }

        public string ProjectFilePath { get; }

        public static void Trigger(object sender, string projectId, string projectFilePath)
        {
            MessageBus<ProjectClosed>.Instance.SendMessage(sender, new ProjectClosed(projectId, projectFilePath));
        }
    }
}
