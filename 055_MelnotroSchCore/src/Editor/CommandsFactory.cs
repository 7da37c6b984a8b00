/*
 * Hands out edit commands from a single shared registry that maps object types to command
 * factories for delete, connect and disconnect. Each lookup first tries the exact type and then
 * walks up BaseType until it finds an entry. A type with no entry gets the command of its nearest
 * registered ancestor, and a type with no entry anywhere up the chain gets null. Connect lookups
 * use ordered type pairs and also try the swapped order. Some types are mapped to
 * UnsupportedCommand, so callers get a command naming the operation and type instead of null.
 */
using Melnotro.Sch.Core.Commands;
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using System;
using System.Collections.Generic;
using Blanket = Melnotro.Sch.Core.Design.Blanket;
using BusEntryEndpointDisconnect = Melnotro.Sch.Core.Commands.Connectivity.BusEntryEndpointDisconnect;

namespace Melnotro.Sch.Core.Editor;

public class CommandsFactory
{
    /// <summary>
    /// Created once when the class is first used; the private constructor means this is the only
    /// instance.
    /// </summary>
    public static CommandsFactory Instance { get; } = new CommandsFactory();

    /// <summary>
    /// Keys are exact types; GetCommand walks base types when the exact type has no entry.
    /// </summary>
    private readonly Dictionary<Type, Func<Layer2Id, Command>> deleteCommands = new Dictionary<Type, Func<Layer2Id, Command>>();
    /// <summary>
    /// Keys are ordered pairs; the first type's id is passed as the first factory argument.
    /// </summary>
    private readonly Dictionary<Tuple<Type, Type>, Func<Layer2Id, Layer2Id, Command>> connectionCommands = new Dictionary<Tuple<Type, Type>, Func<Layer2Id, Layer2Id, Command>>();
    private readonly Dictionary<Type, Func<Layer2Id, Command>> disconnectCommands = new Dictionary<Type, Func<Layer2Id, Command>>();
    private readonly Dictionary<Type, Func<Layer2Id, int, int, Command>> moveCommands = new Dictionary<Type, Func<Layer2Id, int, int, Command>>();
    private readonly Dictionary<Type, Func<Layer2Id, int, Command>> alignCommands = new Dictionary<Type, Func<Layer2Id, int, Command>>();

    private CommandsFactory()
    {
        // Dictionary.Add throws on a duplicate key, so each type can be registered only once. Part
        // and PartBase both have entries, so an exact Part lookup gets DeletePart rather than
        // DeletePartBase. The SchematicObject entry serves any subtype with no nearer entry.
        deleteCommands.Add(typeof(Blanket), (id) => new DeleteBlanket(id));
        deleteCommands.Add(typeof(Bus), (id) => new DeleteBus(id));
        deleteCommands.Add(typeof(BusEntry), (id) => new DeleteBusEntry(id));
        deleteCommands.Add(typeof(PartBase), (id) => new DeletePartBase(id));
        deleteCommands.Add(typeof(Connection), (id) => new DeleteConnection(id));
        deleteCommands.Add(typeof(DirectiveObject), (id) => new DeleteDirectiveObject(id));
        deleteCommands.Add(typeof(HarnessEntry), (id) => new DeleteHarnessEntry(id));
        deleteCommands.Add(typeof(NetLabel), (id) => new DeleteNetLabel(id));
        deleteCommands.Add(typeof(Part), (id) => new DeletePart(id));
        deleteCommands.Add(typeof(SchematicObject), (id) => new DeleteObject(id));
        deleteCommands.Add(typeof(SheetEntry), (id) => new DeleteSheetEntry(id));
        deleteCommands.Add(typeof(SheetSymbol), (id) => new DeleteSheetSymbol(id));
        // These entries end the base-type walk at these types, so callers get an
        // UnsupportedCommand and never a command from an ancestor or null.
        deleteCommands.Add(typeof(ConnectionLink), (id) => new UnsupportedCommand("delete", typeof(ConnectionLink)));
        deleteCommands.Add(typeof(Junction), (id) => new UnsupportedCommand("delete", typeof(Junction)));
        deleteCommands.Add(typeof(PinBase), (id) => new UnsupportedCommand("delete", typeof(PinBase)));
        deleteCommands.Add(typeof(PinDefinition), (id) => new UnsupportedCommand("delete", typeof(PinDefinition)));
        deleteCommands.Add(typeof(PartDefinition), (id) => new UnsupportedCommand("delete", typeof(PartDefinition)));
        deleteCommands.Add(typeof(Parameter), (id) => new UnsupportedCommand("delete", typeof(Parameter)));
        deleteCommands.Add(typeof(Section), (id) => new UnsupportedCommand("delete", typeof(Section)));
        deleteCommands.Add(typeof(Segment), (id) => new UnsupportedCommand("delete", typeof(Segment)));


        // Only one order of each pair is stored; GetConnectCommand tries the reversed order
        // itself.
        connectionCommands.Add(Key(typeof(Blanket), typeof(Connection)), (id1, id2) => new BlanketConnectionConnect(id1, id2));
        connectionCommands.Add(Key(typeof(Blanket), typeof(DirectiveObject)), (id1, id2) => new BlanketDirectiveObjectConnect(id1, id2));
        connectionCommands.Add(Key(typeof(Blanket), typeof(Part)), (id1, id2) => new BlanketPartConnect(id1, id2));
        connectionCommands.Add(Key(typeof(Blanket), typeof(SheetSymbol)), (id1, id2) => new BlanketSheetSymbolConnect(id1, id2));
        connectionCommands.Add(Key(typeof(BusEntryEndpoint), typeof(Bus)), (id1, id2) => new BusEntryEndpointBusConnect(id1, id2));
        connectionCommands.Add(Key(typeof(DirectiveObject), typeof(Connection)), (id1, id2) => new DirectiveObjectConnectionConnect(id1, id2));
        connectionCommands.Add(Key(typeof(NetLabel), typeof(Connection)), (id1, id2) => new NetLabelConnectionConnect(id1, id2));
        connectionCommands.Add(Key(typeof(PinBase), typeof(Connection)), (id1, id2) => new PinConnectionConnect(id1, id2));
        connectionCommands.Add(Key(typeof(PinBase), typeof(PinBase)), (id1, id2) => new PinPinConnect(id1, id2));


        // Here too an entry for a derived type such as Part takes precedence over its base
        // PartBase.
        disconnectCommands.Add(typeof(Blanket), (id) => new BlanketDisconnect(id));
        disconnectCommands.Add(typeof(Bus), (id) => new BusDisconnect(id));
        disconnectCommands.Add(typeof(BusEntryEndpoint), (id) => new BusEntryEndpointDisconnect(id));
        disconnectCommands.Add(typeof(Connection), (id) => new ConnectionDisconnect(id));
        disconnectCommands.Add(typeof(DirectiveObject), (id) => new DirectiveObjectDisconnect(id));
        disconnectCommands.Add(typeof(NetLabel), (id) => new NetLabelDisconnect(id));
        disconnectCommands.Add(typeof(Part), (id) => new PartDisconnect(id));
        disconnectCommands.Add(typeof(PartBase), (id) => new PartBaseDisconnect(id));
        disconnectCommands.Add(typeof(PinBase), (id) => new PinBaseDisconnect(id));
        disconnectCommands.Add(typeof(SheetSymbol), (id) => new SheetSymbolDisconnect(id));
        disconnectCommands.Add(typeof(PinDefinition), (id) => new UnsupportedCommand("disconnect", typeof(PinDefinition)));
        disconnectCommands.Add(typeof(HiddenPin), (id) => new UnsupportedCommand("disconnect", typeof(HiddenPin)));
        disconnectCommands.Add(typeof(CompileMask), (id) => new UnsupportedCommand("disconnect", typeof(CompileMask)));
        disconnectCommands.Add(typeof(PartDefinition), (id) => new UnsupportedCommand("disconnect", typeof(PartDefinition)));
    }

    private Tuple<Type, Type> Key(Type type1, Type type2)
    {
        // Tuple compares its items by value, so a freshly built key matches the stored one with
        // the same two types.
        return new Tuple<Type, Type>(type1, type2);
    }

    /// <summary>
    /// Recurses up the BaseType chain until a match is found or the chain ends past object. For
    /// example, a type derived from Part with no entry of its own resolves to the Part factory.
    /// </summary>
    private T GetCommand<T>(Type type, Dictionary<Type, T> commands) where T : class
    {
        if (!commands.TryGetValue(type, out T command))
        {
            // Reached only after object itself has no entry, so the result is null.
            if (type.BaseType == null)
                return null;

            command = GetCommand<T>(type.BaseType, commands);
        }
        return command;
    }

    /// <summary>
    /// Walks type1's ancestry first; each recursive call also tries type2's bases, so matches on
    /// type1's ancestors are preferred. For example, a subclass of PinBase paired with Connection
    /// resolves to (PinBase, Connection), giving PinConnectionConnect.
    /// </summary>
    private Func<Layer2Id, Layer2Id, Command> GetCommand(Type type1, Type type2)
    {
        if (!connectionCommands.TryGetValue(Key(type1, type2), out var command))
        {
            // If TryGetValue fails, command is null, so the check on the next branch sees null
            // when type1 is object.
            if(type1.BaseType != null)
                command = GetCommand(type1.BaseType, type2);
            if(command == null && type2.BaseType != null)
                command = GetCommand(type1, type2.BaseType);
        }
        return command;
    }

    public Command GetDeleteCommand(Type objectType, Layer2Id objectId)
    {
        // Returns null when no type in the chain is registered.
        return GetCommand(objectType, deleteCommands)?.Invoke(objectId);
    }

    public Command GetDeleteCommand<T>(Layer2Id objectId) where T : CoreObject
    {
        return GetDeleteCommand(typeof(T), objectId);
    }

    public Command GetConnectCommand(Type object1Type, Layer2Id object1Id, Type object2Type, Layer2Id object2Id)
    {
        // First tries the arguments in the order given.
        var command = GetCommand(object1Type, object2Type);
        if(command != null)
            return command(object1Id, object2Id);

        // Swaps both the types and the ids so the factory gets them in its registered order. For
        // example, (Connection, c, PinBase, p) ends up as PinConnectionConnect(p, c) when the
        // first order finds no match.
        command = GetCommand(object2Type, object1Type);
        return command?.Invoke(object2Id, object1Id);
    }

    public Command GetConnectCommand<T1, T2>(Layer2Id object1Id, Layer2Id object2Id) where T1 : CoreObject where T2 : CoreObject
    {
        return GetConnectCommand(typeof(T1), object1Id, typeof(T2), object2Id);
    }

    public Command GetAddCommand<T>(T obj) where T : SchematicObject
    {
        // Not table-driven: every SchematicObject gets an AddObject, whatever its type.
        return new AddObject(obj);
    }

    public Command GetDisconnectCommand<T>(Layer2Id objectId) where T : CoreObject
    {
        return GetDisconnectCommand(typeof(T), objectId);
    }

    public Command GetDisconnectCommand(Type objectType, Layer2Id objectId)
    {
        // Same base-type walk as delete; null if nothing in the chain is registered.
        return GetCommand(objectType, disconnectCommands)?.Invoke(objectId);
    }

    public Command GetBlanketDisconnectCommand(Layer2Id blanketId, Layer2Id directiveObjectId, Layer2Id connectionId, Layer2Id partId, Layer2Id sheetSymbolId)
    {
        // Builds BlanketDisconnect with all the related ids given, bypassing the table factory,
        // which passes only the blanket id.
        return new BlanketDisconnect(blanketId, directiveObjectId, connectionId, partId, sheetSymbolId);
    }
}
