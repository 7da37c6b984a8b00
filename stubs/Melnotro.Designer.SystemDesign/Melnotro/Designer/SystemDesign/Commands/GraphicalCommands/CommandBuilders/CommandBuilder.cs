// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Commands.GraphicalCommands.CommandBuilders.CommandBuilder: collects the graphic commands of an edit as text.
using System.Collections.Generic;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection;
using Melnotro.Infrastructure.Commands.Types;

namespace Melnotro.Designer.SystemDesign.Commands.GraphicalCommands.CommandBuilders
{
    public class CommandBuilder
    {
        public List<object> Commands { get; } = new List<object>();

        public void AddCommand(object command) => Commands.Add(command);

        public void RemoveModule(ModuleDocumentItem module) => Commands.Add($"RemoveModule {module.Id}");

        public void RemoveModuleEntryGraphic(ModuleEntryDocumentItem entry) => Commands.Add($"RemoveModuleEntryGraphic {entry.Id}");

        public void HideLinkedPropertyCommand(LinkedPropertyDocumentItem property) => Commands.Add($"HideLinkedProperty {property.Id}");

        public void DeleteBranchGraphic(ConnectionDocumentItem branch) => Commands.Add($"DeleteBranchGraphic {branch.Id}");

        public void DeleteConnectionGraphic(ConnectionGroupDrawingDocumentItem group) => Commands.Add($"DeleteConnectionGraphic {group.Id}");

        public void RemoveItem(DrawingDocumentItem item, ModifyAction action) => Commands.Add($"{action}Item {item.Id}");
    }
}
