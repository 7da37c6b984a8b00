/*
 * Holds an integer id together with an observer, the list of workspace object types it covers and
 * a client value; the constructor stores each argument as given, keeping the same list instance,
 * without any checks.
 */
using System.Collections.Generic;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Compiler
{
    public class CompilationObserver
    {
        public readonly IDDMObserver Observer;
        public readonly List<TWorkspaceObjectId> ObjectTypes;
        public readonly TUdmClient ClientId;

        public int Id { get; }

        public CompilationObserver(int id, IDDMObserver observer, List<TWorkspaceObjectId> objectTypes, TUdmClient clientId)
        {
            Id = id;
            Observer = observer;
            ObjectTypes = objectTypes;
            ClientId = clientId;
        }
    }
}
