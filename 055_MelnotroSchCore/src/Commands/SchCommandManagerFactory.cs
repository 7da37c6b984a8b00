/*
 * Factory the schematic engine calls for command managers, drag groups and drag-drop targets. Each
 * call for a command manager resolves the dynamic compiler from the IoC container and passes it
 * the paths together with the new-router flag, which is read at that moment.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Interactive;
using Melnotro.Sch.Core.Router;
using Melnotro.Sch.Interfaces.Compilation;

namespace Melnotro.Sch.Core.Commands;

public class SchCommandManagerFactory : Rt_Schematic.ISchCommandManagerFactory
{
    public Rt_Schematic.ISchCommandManager GetCommandManager(string argProjectPath, string argDocumentPath)
    {
        return IoCProvider
            .Resolve<ISchDynamicCompilatorExt>()
            .CreateCommandManager(argProjectPath, argDocumentPath, RouterUtils.NewRouterEnabled());
    }

    public object GetDragGroup()
    {
        return new CommandDragGroup();
    }

    public object GetDragDropTarget(object argDocument, object argPainter)
    {
        // Arguments that are not the expected document or painter types become null through the as
        // casts and are passed on as null.
        return new SchDragDropTarget(
            argDocument as SCHInterfaces.ISchDocument,
            argPainter as SCHInterfaces.ISCHPainter);
    }
}
