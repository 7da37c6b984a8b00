/*
 * Announces a project file's move from one path to another; Trigger forwards its arguments
 * unchanged, old path first, into a message published synchronously on the ProjectRenamed bus.
 */
using System;

namespace Melnotro.Sch.Base.MessageBus.Messages
{
    public class ProjectRenamed : EventArgs
    {
        public string OldProjectFilePath { get; }
        public string NewProjectFilePath { get; }

        public ProjectRenamed(string oldProjectFilePath, string newProjectFilePath)
        {
            OldProjectFilePath = oldProjectFilePath;
            NewProjectFilePath = newProjectFilePath;
        }

        public static void Trigger(object sender, string projectFilePathOld, string projectFilePathNew)
        {
            MessageBus<ProjectRenamed>.Instance.SendMessage(sender, new ProjectRenamed(projectFilePathOld, projectFilePathNew));
        }
    }
}
