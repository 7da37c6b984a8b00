namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>How a notice at the top of the panel is shown.</summary>
    public enum NotificationMessageType
    {
        Warning,
        Information,

        /// <summary>A notice of a form, such as changes waiting to be applied, with its own buttons.</summary>
        Form,

        /// <summary>A notice that a job the panel started has finished.</summary>
        Success,

        /// <summary>The same notice under the name the polygon pour's repour gives it.</summary>
        Done = Success,

        /// <summary>The same notice under the name the new workflow's repour gives it.</summary>
        Info = Information,

        /// <summary>A notice of a form, under the name the new workflow's via fencing gives it.</summary>
        None = Form
    }
}
