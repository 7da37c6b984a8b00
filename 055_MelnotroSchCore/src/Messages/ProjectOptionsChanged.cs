/*
 * Carries a project's file path and its changed options as a message. Trigger wraps both in a new
 * instance and sends it through the shared MessageBus for this message type.
 */
using Melnotro.Sch.Base.MessageBus;
using Project = Melnotro.Sch.Data.Project.Project;
using System;

namespace Melnotro.Sch.Core.Messages
{
    public class ProjectOptionsChanged : EventArgs
    {
        public string ProjectFilePath { get; }

        public Project.ProjectOptions ProjectOptions { get; }

        public ProjectOptionsChanged(string projectFilePath, Project.ProjectOptions options)
        {
            ProjectFilePath = projectFilePath;
            ProjectOptions = options;
        }

        public static void Trigger(object sender, string projectFilePath, Project.ProjectOptions options)
        {
            MessageBus<ProjectOptionsChanged>.Instance.SendMessage(sender, new ProjectOptionsChanged(projectFilePath, options));
        }
    }
}
