// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration.IDialogsProvider: the PCB editor's query dialogs.
namespace Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration
{
    public interface IDialogsProvider
    {
        /// <summary>The query helper edits an expression; true when the user accepts it.</summary>
        bool OpenExpressionHelper(string expression, out string result);

        /// <summary>The query builder makes a new expression; true when the user accepts it.</summary>
        bool OpenExpressionBuilder(out string result);

        /// <summary>Asks the user to confirm; true for yes.</summary>
        bool ShowConfirmDialog(string message, string caption);
    }
}
