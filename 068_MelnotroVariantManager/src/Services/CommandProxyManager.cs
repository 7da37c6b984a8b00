/*
 * Keeps a name-keyed registry of ICommand instances, with an optional state dictionary per name,
 * so commands can be looked up, checked and executed by string. Registration is first-wins: a name
 * already present is ignored along with any new state. Unregistering removes both the command and
 * its state.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.VariantManager.Contracts.Services;

namespace Melnotro.VariantManager.Services
{
    internal sealed class CommandProxyManager : ICommandProxyManager
    {
        private readonly Dictionary<string, ICommand> RegisteredCommand;
        private readonly Dictionary<string, Dictionary<string, object>> RegisteredCommandState;

        public CommandProxyManager()
        {
            RegisteredCommand = new Dictionary<string, ICommand>();
            RegisteredCommandState = new Dictionary<string, Dictionary<string, object>>();
        }

        public void RegisterCommand(string commandName, ICommand command)
        {
            // Duplicate names are ignored rather than replaced; a null name throws from the
            // dictionary.
            if (RegisteredCommand.ContainsKey(commandName))
            {
                return;
            }

            RegisteredCommand.Add(key: commandName, value: command);
        }

        public void UnRegisterCommand(string commandName)
        {
            if (RegisteredCommand.ContainsKey(commandName))
            {
                RegisteredCommand.Remove(commandName);
            }

            if (RegisteredCommandState.ContainsKey(commandName))
            {
                RegisteredCommandState.Remove(commandName);
            }
        }
        /// <summary>
        /// State is stored only when the command itself is newly added, so the two dictionaries
        /// stay in step for names registered this way.
        /// </summary>
        public void RegisterCommand(string commandName, ICommand command, Dictionary<string, object> state)
        {
            if (RegisteredCommand.ContainsKey(commandName))
            {
                return;
            }

            RegisteredCommand.Add(key: commandName, value: command);
            RegisteredCommandState.Add(key: commandName, value: state);
        }

        public bool IsCommandRegistered(string commandName)
        {
            return RegisteredCommand.ContainsKey(commandName);
        }

        public void ExecuteCommand(string commandName, object parameters)
        {
            // Unknown names and null commands are silently skipped.
            if (!RegisteredCommand.ContainsKey(commandName))
            {
                return;
            }

            RegisteredCommand[commandName]?.Execute(parameters);
        }

        public bool CanExecuteCommand(string commandName, object parameters)
        {
            // Returns false for an unknown name, a null command, or a command that refuses the
            // parameters.
            return RegisteredCommand.TryGetValue(commandName, out var command) && command?.CanExecute(parameters) == true;
        }

        public Dictionary<string, object> GetCommandState(string commandName)
        {
            // Returns null both for unknown names and for commands registered without state.
            return !RegisteredCommandState.ContainsKey(commandName) ? null : RegisteredCommandState[commandName];
        }
    }
}
