using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Shows the host's task dialogs; the program that opens the dialogs hands it in.
    /// </summary>
    public interface ITaskDialogProvider
    {
        TaskDialogResult RunWarningTaskDialog(string commandName, string mainInstruction, string content,
            List<string> additionalOptions, bool hasCancelButton);
        TaskDialogResult RunQuestionTaskDialog(string commandName, string mainInstruction, string content,
            List<string> additionalOptions, string verificationText);
    }
}
