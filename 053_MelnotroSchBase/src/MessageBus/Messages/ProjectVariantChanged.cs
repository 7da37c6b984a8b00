/*
 * Announces which variant is now current for the project at a file path, carrying the variant's
 * unique id and description; Trigger builds the message and delivers it synchronously to
 * subscribers of the ProjectVariantChanged bus, passing its three arguments through in the same
 * order.
 */
using System;

namespace Melnotro.Sch.Base.MessageBus.Messages
{
    public class ProjectVariantChanged : EventArgs
    {
        public string ProjectFilePath { get; }
        public string CurrentProjectVariantUniqueId { get; }
        public string CurrentProjectVariantDescription { get; }

        public ProjectVariantChanged(string projectFilePath, string currentProjectVariantUniqueId, string currentProjectVariantDescription)
        {
            ProjectFilePath = projectFilePath;
            CurrentProjectVariantUniqueId = currentProjectVariantUniqueId;
            CurrentProjectVariantDescription = currentProjectVariantDescription;
        }

        public static void Trigger(object sender, string projectFilePath, string currentProjectVariantUniqueId, string currentProjectVariantDescription)
        {
            MessageBus<ProjectVariantChanged>.Instance.SendMessage(sender, new ProjectVariantChanged(projectFilePath, currentProjectVariantUniqueId, currentProjectVariantDescription));
        }
    }
}
