/*
 * Deletes several selected drawing items in one edit. When the edit begins, it reduces the
 * selection to root items using a root rule chosen per item type, repeating until the set settles.
 * If any root is a connection or connection group, it asks for confirmation; declining calls
 * OnEndEdit with cancel set. Ending the edit unselects items and builds the delete commands
 * through ExecuteInCurrentContext. Each root's registered descriptor adds graphic commands and,
 * for some types, logical ones, which are collected into one multi-command added last. The
 * registeredTypes table is consulted by CanEdit, root finding and command building.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Melnotro.Designer.SystemDesign.Commands.GraphicalCommands.CommandBuilders;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Editing;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Rules;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry;
using Melnotro.Designer.SystemDesign.Helpers;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Note;
using Melnotro.Designer.SystemDesign.Interfaces.Editing;
using Melnotro.Designer.SystemDesign.LogicalObjects.Editing;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;
using Melnotro.Infrastructure.Commands.Types;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects
{
    [Export(typeof (IDrawingItemEditor))]
    public class MultiDeleteDrawingItemEditor : DrawingItemEditorBase
    {
        private DrawingDocumentItem[] EditingItems { get; set; }
        private DrawingDocumentItem[] EditingRoots { get; set; }

        /// <summary>
        /// Lookup uses the exact runtime type, so a subclass of a registered type is not accepted.
        /// A selection of a single item returns false.
        /// </summary>
        public override bool CanEdit(DrawingDocumentEditingData data)
        {
            return data.EditingItems.Length > 1 &&
                   data.EditingItems.All(item => registeredTypes.ContainsKey(item.Item.GetType())) &&
                   data.IsEditingMode(DrawingItemEditingMode.Deleting);
        }

        public override void OnBeginEdit(DrawingDocumentEditingData data)
        {
            base.OnBeginEdit(data);

            // Must run before GetEditingRoots, which reads EditingItems.
            EditingItems = EditingData.EditingItems.Select(itemData => itemData.Item).ToArray();

            EditingRoots = GetEditingRoots();

            // Confirmation comes after the roots are computed because it checks the roots' types,
            // not the raw selection.
            if (!AskConfirmation())
                OnEndEdit(true);
        }

        /// <summary>
        /// The loop repeats the reduction until a pass removes nothing, that is, until the previous
        /// set has no element missing from the new one. Example: with rules mapping A to B, B to C
        /// and C to C, the set {A,B,C} becomes {B,C}, then {C}, and a third pass returns {C}
        /// unchanged and stops.
        /// </summary>
        private DrawingDocumentItem[] GetEditingRoots()
        {
            var roots = DistinctByItemRoots(EditingItems);
            var rootsAfterDistinct = roots;
            do
            {
                rootsAfterDistinct = roots;
                roots = DistinctByItemRoots(roots);
            }
            while (rootsAfterDistinct.Except(roots).Any());

            return roots;
        }

        private DrawingDocumentItem[] DistinctByItemRoots(DrawingDocumentItem[] items)
        {
            // Distinct uses the items' default equality, so several items sharing a root leave a
            // single entry. Each rule also receives the current item set, so a root can depend on
            // which other items are present.
            return items.Select(i => GetItemRoot(i, items)).Distinct().ToArray();
        }

        private DrawingDocumentItem GetItemRoot(DrawingDocumentItem item, DrawingDocumentItem[] items)
        {
            // Every item reaching here, including roots produced by earlier passes, needs an
            // exactly registered type, or the dictionary indexer throws KeyNotFoundException.
            var typeEditorDescription = registeredTypes[item.GetType()];
            return typeEditorDescription.GetRootRule.GetRoot(item, items);
        }

        /// <summary>
        /// This non-generic base lets one dictionary hold descriptors for different item types.
        /// </summary>
        private abstract class TypeEditorDescriptor
        {
            public Type EditingType { get; protected set; }
            public abstract bool IsSameType(DrawingDocumentItem item);
            public abstract void BuildGraphicCommands(CommandBuilder builder, DrawingDocumentItem item);
            public EditorGetRootRule GetRootRule { get; protected set; }
            public abstract void BuildLogicCommands(LogicalCommandBuilder builder, DrawingDocumentItem item);
        }

        private class TypeEditorDescription<T> : TypeEditorDescriptor
                where T : DrawingDocumentItem
        {
            public Action<CommandBuilder, T> GraphicCommandAction { get; }
            public Action<LogicalCommandBuilder, T> LogicCommandAction { get; }

            public override bool IsSameType(DrawingDocumentItem item)
            {
                return item is T;
            }

            public override void BuildGraphicCommands(CommandBuilder builder, DrawingDocumentItem item)
            {
                // A null action means this type adds no graphic command.
                if (IsSameType(item))
                    GraphicCommandAction?.Invoke(builder, (T)item);
            }

            public TypeEditorDescription(Action<CommandBuilder, T> addCommandAction, Action<LogicalCommandBuilder, T> logicCommandAction, EditorGetRootRule getRootRule)
            {
                GraphicCommandAction = addCommandAction;
                LogicCommandAction = logicCommandAction;
                GetRootRule = getRootRule;
                // EditingType is the registeredTypes key and is always exactly typeof(T).
                EditingType = typeof (T);
            }

            public override void BuildLogicCommands(LogicalCommandBuilder builder, DrawingDocumentItem item)
            {
                if (IsSameType(item))
                    LogicCommandAction?.Invoke(builder, (T)item);
            }
        }

        /// <summary>
        /// ToDictionary throws if a type appears twice. ConnectionPointDocumentItem has no actions,
        /// so a point that survives as a root adds no commands; it matters only through its root
        /// rule.
        /// </summary>
        private readonly Dictionary<Type, TypeEditorDescriptor> registeredTypes = new TypeEditorDescriptor[]
        {
            new TypeEditorDescription<ModuleDocumentItem>((b, m) => b.RemoveModule(m), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<ModuleEntryDocumentItem>((b, m) => b.RemoveModuleEntryGraphic(m), (b, m) => b.RemoveEntry(m.LogicalObject, true), new EditGetRootAsParentRule()),
            new TypeEditorDescription<LinkedPropertyDocumentItem>((b, m) => b.HideLinkedPropertyCommand(m), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<ConnectionPointDocumentItem>(null, null, new EditorGetConnectionRootRule()),
            new TypeEditorDescription<ConnectionDocumentItem>((b, m) => b.DeleteBranchGraphic(m), (b, m) =>
            {
                // If no entries remain after the branch is deleted, the whole logical connection
                // is removed; otherwise it is updated to the remaining entries.
                if (GraphicConnectionHelper.GetRemainEntries(m).IsNullOrEmpty())
                    b.RemoveConnection(m.LogicalConnection);
                else
                    b.UpdateConnection(m.LogicalConnection, GraphicConnectionHelper.GetRemainEntries(m));
            }, new EditorGetConnectionRootRule()),
            new TypeEditorDescription<ConnectionGroupDrawingDocumentItem>((b, m) => b.DeleteConnectionGraphic(m), (b, m) => b.RemoveConnection(m.LogicalConnection), new EditGetRootAsParentRule()),
            new TypeEditorDescription<TextDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<PowerPortDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<NoteDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<PictureDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<LineDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<CircleDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<RectangleDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<RegionDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule()),
            new TypeEditorDescription<ArcDocumentItem>((b, m) => b.RemoveItem(m, ModifyAction.Remove), null, new EditGetRootAsParentRule())
        }.ToDictionary(c => c.EditingType, c => c);

        private bool AskConfirmation()
        {
            // Returns true without prompting when no root is a connection or group, and the UI
            // prompt runs only in that other case. OfType also counts subclasses of these types.
            return EditingRoots.OfType<ConnectionGroupDrawingDocumentItem>().Count() +
                   EditingRoots.OfType<ConnectionDocumentItem>().Count() == 0 ||
                   EditingData.UI.Actions.AskConfirmationToDeleteConnection();
        }


        public override void OnEndEdit(bool cancel)
        {
            try
            {
                // Selection is cleared before commands are built or executed, including on cancel.
                UnselectItems();

                ExecuteInCurrentContext(CreateCommands, cancel);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs even when building or executing commands throws.
                base.OnEndEdit(cancel);
            }
        }


        private void CreateCommands(CommandBuilder commandBuilder, bool cancel)
        {
            // One logical builder collects commands from all roots, so they form a single
            // multi-command.
            var logicalBuilder = new LogicalCommandBuilder(PropertyCommandService, null);
            // Ordering by a bool in descending order puts ConnectionGroup roots first, since true
            // sorts above false. The ordering is stable, so the other roots keep their
            // root-finding order.
            foreach (var item in EditingRoots.OrderByDescending(i => i.ItemType == DrawingDocumentItemType.ConnectionGroup
                ))
            {
                registeredTypes[item.GetType()].BuildGraphicCommands(commandBuilder, item);
                registeredTypes[item.GetType()].BuildLogicCommands(logicalBuilder, item);
            }

            // Logical commands are added as one command after every graphic command.
            var multiCommand = logicalBuilder.GetMultiCommand();
            if (multiCommand != null)
                commandBuilder.AddCommand(multiCommand);
        }
    }
}
