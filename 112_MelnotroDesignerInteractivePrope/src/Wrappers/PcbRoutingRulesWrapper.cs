namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

using System.Windows.Input;

/// <summary>
///     Wrapper over the routing rule settings.
/// </summary>
public class PcbRoutingRulesWrapper
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="PcbRoutingRulesWrapper" /> class.
    /// </summary>
    /// <param name="description">The description.</param>
    /// <param name="command">The command.</param>
    public PcbRoutingRulesWrapper(string description, ICommand command) {
        this.Description = description;
        this.Command = command;
    }

    /// <summary>
    ///     Gets the description.
    /// </summary>
    /// <value>
    ///     The description.
    /// </value>
    public string Description { get; }

    /// <summary>
    ///     Gets the command.
    /// </summary>
    /// <value>
    ///     The command.
    /// </value>
    public ICommand Command { get; }
}
