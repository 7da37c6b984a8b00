/*
 * Runs side effects when a schematic moves to a new SchematicDataState, then stores that state.
 * Entering BackgroundLoaded deletes every part whose component kind is graphical, and entering or
 * leaving Open switches harness file updates on or off. Each helper compares against the current
 * state, so an action fires only on a real transition.
 */
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Design;
using System.Linq;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.Core.DesignUtils
{
    public class SchematicStateProcessor
    {
        private readonly SchematicData schematic;

        public SchematicStateProcessor(SchematicData schematic)
        {
            this.schematic = schematic;
        }

        public static void RemoveGraphicalPartsProcess(SchematicData schematic)
        {
            // Deletions are gathered in an action first, and the builder runs only if at least one
            // graphical part was found.
            SchProcessAction action = new SchProcessAction(null, null);
            action.DeleteObjects(schematic.GetObjectsByType<Part>()
                .Where(part => part.GetComponentKind() == RT_Workspace.TComponentKind.eGraphical_Component)
                .Select(part => part.SchData));
            if (action.HasChanges())
                SchematicBuilder.Create(schematic, false).ProcessObjectsSynchronized(action, false);
        }

        public void ChangeStateAndProcess(SchematicDataState newState)
        {
            ProcessChangeRelatedToBackgroundLoadedState(newState);
            ProcessChangeRelatedToOpenState(newState);
            // Assigned last because both helpers read the old state to detect the transition.
            schematic.State = newState;
        }

        private void ProcessChangeRelatedToBackgroundLoadedState(SchematicDataState newState)
        {
            // Calling again with BackgroundLoaded while already in that state does nothing.
            if (newState == SchematicDataState.BackgroundLoaded && schematic.State != SchematicDataState.BackgroundLoaded)
                RemoveGraphicalPartsProcess(schematic);
        }

        private void ProcessChangeRelatedToOpenState(SchematicDataState newState)
        {
            if (newState == SchematicDataState.Open && schematic.State != SchematicDataState.Open)
                schematic.HarnessDefinitions.EnableHarnessFileUpdates();
            else if (newState != SchematicDataState.Open && schematic.State == SchematicDataState.Open)
                schematic.HarnessDefinitions.DisableHarnessFileUpdates();
        }
    }
}
