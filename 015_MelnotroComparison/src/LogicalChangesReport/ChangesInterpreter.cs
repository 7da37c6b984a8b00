/*
 * Sorts the property changes and child changes of one object into display groups. Perform builds a
 * fresh set of four default groups keyed by change kind, handles the object's property changes
 * first and then its parameter children. A library link change is not kept as its own row: it is
 * folded into the item name change under a summary group that says how the link changed. Other
 * property changes without a group fall into the modified group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;
using RT_Workspace;

namespace Melnotro.Comparison.LogicalChangesReport
{
    public class ChangesGroup : IChangesGroup
    {
        public ChangesGroup(string displayText, int? orderIndex)
        {
            // Each group gets a new random id, so two groups with the same text and order stay
            // distinct.
            Id = Guid.NewGuid().ToString();
            DisplayText = displayText;
            OrderIndex = orderIndex;
        }

        public string Id { get; }
        public string DisplayText { get; }
        public int? OrderIndex { get; }
    }

    internal static class ChangesInterpreter
    {
        public static void Perform(ObjectChanges objectChanges)
        {
            // Built anew on each call, so groups are not shared between objects.
            var defaultGroups = new Dictionary<ChangesKind, ChangesGroup>()
            {
                {
                    ChangesKind.NotChanged,
                    new ChangesGroup("Parameters", 100)
                },
                {
                    ChangesKind.Added,
                    new ChangesGroup("Added Parameters", 110)
                },
                {
                    ChangesKind.Removed,
                    new ChangesGroup("Removed Parameters", 120)
                },
                {
                    ChangesKind.Updated,
                    new ChangesGroup("Modified Parameters", 130)
                }
            };
            InterpretPropertiesChanges(objectChanges, defaultGroups);
            InterpretItems(objectChanges, defaultGroups);
        }

        private static void InterpretPropertiesChanges(ObjectChanges objectChanges, Dictionary<ChangesKind, ChangesGroup> defaultGroups)
        {
            // ToArray takes a snapshot because handling a library link removes that entry and may
            // add an item name entry, which would break enumeration of the live collection.
            foreach (var changedProperty in objectChanges.ChangedProperties.ToArray())
            {
                if (changedProperty.PropertyId == DmObjectProperty.LibraryLink)
                {
                    TranslateLibraryLinkPropertyChange(objectChanges);
                }
                else if (changedProperty.Group == null)
                {
                    // A property that already has a group keeps it, so an item name entry grouped
                    // by the library link handling is not overwritten, whichever position it has.
                    changedProperty.Group = defaultGroups[ChangesKind.Updated];
                }
            }
        }

        private static void InterpretItems(ObjectChanges objectChanges, Dictionary<ChangesKind, ChangesGroup> defaultGroups)
        {
            var parameterChanges = objectChanges.Items.Where(i => i.ObjectKind == TWorkspaceObjectId.Parameter).ToArray();
            if (parameterChanges.Any())
            {
                // A change kind outside the four in the map would make the indexer throw
                // KeyNotFoundException.
                foreach (var changes in parameterChanges)
                {
                    // Parameter items are grouped by their own change kind, and NotChanged maps to
                    // the plain parameters group.
                    changes.ChangesGroup = defaultGroups[changes.ChangesKind];
                }
            }
        }

        private static void TranslateLibraryLinkPropertyChange(ObjectChanges objectChanges)
        {
            // If either side is not a part, or the two links are equal, the library link entry
            // stays in place and gets no default group.
            if (!(objectChanges.BaseObject is IPartProperties basePart)) return;
            if (!(objectChanges.Object is IPartProperties part)) return;

            var baseLibraryLink = basePart.GetLibraryLink();
            var libraryLink = part.GetLibraryLink();

            if (baseLibraryLink.Equals(libraryLink)) return;

            // Reuses the item name change or creates one from both parts' values, puts it in a
            // summary group with order 90, lower than the defaults' 100 to 130, and removes the
            // library link entry.
            void SetGroup(string summary)
            {
                var p = DmObjectProperty.ItemName;
                var itemName = objectChanges.FindChangedProperty(p);
                if (itemName == null)
                {
                    itemName = new ChangedProperty(p, p.GetName(), basePart.GetPropertyValue(p), part.GetPropertyValue(p), null);
                    objectChanges.AddChangedProperty(itemName);
                }
                itemName.Group =
                            new ChangesGroup(summary, 90);
                objectChanges.RemoveChangedProperty(DmObjectProperty.LibraryLink);
            }

            if (baseLibraryLink.IsEmpty && !libraryLink.IsEmpty)
            {
                SetGroup("Library Link added");
            }
            else if (!baseLibraryLink.IsEmpty && libraryLink.IsEmpty)
            {
                SetGroup("Library Link removed");
            }
            else if (baseLibraryLink.VaultGUID.SameText(libraryLink.VaultGUID) &&
                     baseLibraryLink.ItemGUID.SameText(libraryLink.ItemGUID) &&
                     !baseLibraryLink.RevisionGUID.SameText(libraryLink.RevisionGUID))
            {
                SetGroup("Revision Updated");
            }
            else
            {
                SetGroup("Component Replaced");
            }
        }
    }
}
