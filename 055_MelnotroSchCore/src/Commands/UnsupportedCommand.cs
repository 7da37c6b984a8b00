/*
 * Command that stores a command name and an object type and, when executed, throws
 * InvalidOperationException naming both. Unsupported operations therefore fail rather than being
 * silently ignored.
 */
using System;
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.Commands;

public class UnsupportedCommand : Command
{
    private readonly string commandName;
    private readonly Type objectType;

    public UnsupportedCommand(string commandName, Type objectType)
    {
        this.commandName = commandName;
        this.objectType = objectType;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        throw new InvalidOperationException($"Unsupported {commandName} command for object: {objectType}");
    }
}
