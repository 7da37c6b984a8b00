// Stand-in for the host SDK's DXP.CommandLauncher: the commands a server module registers, run by name.
using System;
using System.Collections.Generic;
using System.Text;
using RT_ClientServerInterface;

namespace DXP
{
    public class CommandLauncher : ICommandLauncher
    {
        private readonly Dictionary<string, CommandProc> commands = new Dictionary<string, CommandProc>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, GetStateProc> states = new Dictionary<string, GetStateProc>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<string> CommandNames => commands.Keys;

        public void RegisterCommand(string name, CommandProc command, GetStateProc state)
        {
            commands[name] = command;
            states[name] = state;
        }

        /// <summary>A command that reads and writes its parameters as a string runs on the same text.</summary>
        public void RegisterCommand(string name, StringCommandProc command, StringGetStateProc state)
        {
            commands[name] = (view, parameters) =>
            {
                string text = parameters.ToString();
                command(view, ref text);
                parameters.Clear().Append(text);
            };
            states[name] = state == null ? (GetStateProc)null : (IServerDocumentView view, StringBuilder parameters, ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile) =>
            {
                string text = parameters.ToString(), captionText = caption.ToString(), imageText = imageFile.ToString();
                state(view, ref text, ref enabled, ref @checked, ref visible, ref captionText, ref imageText);
                caption.Clear().Append(captionText);
                imageFile.Clear().Append(imageText);
            };
        }

        public void RegisterCommand(string name, StringCommandProc command) => RegisterCommand(name, command, null);

        /// <summary>Asks a registered command's state procedure; an unknown command stays as the flags came in.</summary>
        public void GetCommandState(StringBuilder command, StringBuilder parameters, IServerDocumentView view, ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile)
        {
            if (states.TryGetValue(command.ToString(), out var state) && state != null)
                state(view, parameters, ref enabled, ref @checked, ref visible, caption, imageFile);
        }

        /// <summary>Runs a registered command as the host does for a process line.</summary>
        public void LaunchCommand(string name, IServerDocumentView view, StringBuilder parameters)
        {
            if (!commands.TryGetValue(name, out var command))
                throw new ArgumentException($"Command \"{name}\" is not registered");
            command(view, parameters);
        }
    }
}
