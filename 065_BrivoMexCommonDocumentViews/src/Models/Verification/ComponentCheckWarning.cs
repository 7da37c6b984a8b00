using BrivoMex.Common.DocumentViews.Models.Verification.Messenger;

namespace BrivoMex.Common.DocumentViews.Models.Verification
{
    /// <summary>
    /// One component-check warning: the component (null when only the messages name the element),
    /// its check type and messages.
    /// </summary>
    public class ComponentCheckWarning
    {
        public ComponentCheckWarning(SCHInterfaces.ISchDocument document, ComponentCheckType checkType, Messages messages, RT_Workspace.IComponent component)
        {
            Document = document;
            CheckType = checkType;
            Messages = messages;
            Component = component;
        }

        public SCHInterfaces.ISchDocument Document { get; }
        public ComponentCheckType CheckType { get; }
        public Messages Messages { get; }
        public RT_Workspace.IComponent Component { get; }

        /// <summary>
        /// The component's designator, else the element name of the first message.
        /// </summary>
        public string Designator => Component?.DM_FullPhysicalDesignator() ?? (Messages.Count > 0 ? Messages[0].ElemName : string.Empty);
    }
}
