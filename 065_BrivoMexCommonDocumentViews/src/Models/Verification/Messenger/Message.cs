namespace BrivoMex.Common.DocumentViews.Models.Verification.Messenger
{
    /// <summary>
    /// One verification message: either about a component, or a record of the netlist verifier
    /// (actual value, comment, text, model name, expected value), whose actual value is the
    /// element's designator.
    /// </summary>
    public class Message
    {
        public Message(RT_Workspace.IComponent component, string text, MessageType type)
        {
            Component = component;
            ElemName = component?.DM_FullPhysicalDesignator();
            Text = text;
            Type = type;
        }

        public Message(string actualValue, string comment, string text, string modelName, string expectedValue, MessageType type)
        {
            ActualValue = actualValue;
            ElemName = actualValue;
            Comment = comment;
            Text = text;
            ModelName = modelName;
            ExpectedValue = expectedValue;
            Type = type;
        }

        public RT_Workspace.IComponent Component { get; }
        public string ActualValue { get; }
        public string Comment { get; }
        public string ExpectedValue { get; }
        public string ModelName { get; }
        public string ElemName { get; set; }
        public string Text { get; set; }
        public MessageType Type { get; }
    }
}
