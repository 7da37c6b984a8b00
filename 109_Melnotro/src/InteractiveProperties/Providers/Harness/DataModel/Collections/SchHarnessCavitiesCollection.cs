/*
 * Keeps an observable list of cavity rows in step with the pins of one harness component. Refresh
 * walks the component's pins sorted by designator, collects each pin's cavity parts for every
 * cavity type, and reconciles them with the existing rows by reusing, updating or inserting rows.
 * Rows that nothing matched are removed afterwards. New rows are placed beside the other rows of
 * the same pin, and only the first row of each pin shows the pin name. Active part pins are
 * re-resolved only when the component's current part ID differs from the one cached in
 * currentPartId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Edp.Interfaces.Extenstions;
using Rt_Schematic;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;

namespace InteractiveProperties.Providers.Harness.DataModel.Collections
{
    public class SchHarnessCavitiesCollection : ObservableCollectionEx<SchHarnessCavityWrapper>
    {
        private readonly ISch_HarnessComponent component;
        private readonly IDataObject graphicalOwner;
        /// <summary>
        /// Part ID seen by the last RefreshActivePartPinsIfNeeded. It starts at -1, and Refresh
        /// resets it to -1 when there is no component, so the next real part ID triggers a refresh
        /// of every row.
        /// </summary>
        private int currentPartId = -1;

        public SchHarnessCavitiesCollection(ISch_HarnessComponent component, IDataObject graphicalOwner)
        {
            this.component = component;
            this.graphicalOwner = graphicalOwner;
        }

        /// <summary>
        /// Returns false when both parts are null. Otherwise it compares the parts' unique IDs
        /// case-insensitively, so a null part against a non-null one normally counts as a change.
        /// </summary>
        private static bool IsPartUpdateNeeded(SchHarnessCavityWrapper existingItem, ISch_HarnessComponent part)
        {
            if (existingItem.Part == null && part == null)
            {
                return false;
            }
            return !string.Equals(existingItem.Part?.GetState_UniqueId(), part?.GetState_UniqueId(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the index at which a new row for this pin should be inserted, or -1 to append.
        /// The pin's first row is found with an ordinal, case-sensitive ID comparison. A Normal row
        /// goes before that first row. A HoleSeal row goes after the last row of the pin's
        /// contiguous run; for example, with rows [A, A, B] it returns 2. A pin with no rows, or
        /// whose run reaches the end of the list, yields -1.
        /// </summary>
        private int FindIndexToInsertNewCavity(ISch_HarnessPin pin, THarnessCavityPartType cavityType)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Equals(Items[i].PinUniqueId, pin?.GetState_UniqueId()))
                {
                    switch (cavityType)
                    {
                        case THarnessCavityPartType.Normal:
                            return i;
                        case THarnessCavityPartType.TopSeal:
                        case THarnessCavityPartType.BottomSeal:
                            // For top and bottom seals, the position is the first row that either
                            // belongs to another pin or has the enum member that follows
                            // cavityType. This keeps the new seal after existing rows of its own
                            // type.
                            THarnessCavityPartType sealType = cavityType + 1;
                            for (int j = i; j < Count; j++)
                            {
                                if (!string.Equals(Items[j].PinUniqueId, pin?.GetState_UniqueId()) || Items[j].CavityType == sealType)
                                {
                                    return j;
                                }
                            }
                            return -1;
                        case THarnessCavityPartType.HoleSeal:
                            for (int k = i; k < Count; k++)
                            {
                                if (!string.Equals(Items[k].PinUniqueId, pin?.GetState_UniqueId()))
                                {
                                    return k;
                                }
                            }
                            return -1;
                    }
                }
            }
            return -1;
        }

        private void AddCavity(ISch_HarnessPin pin, THarnessCavityPartType cavityType, ISch_HarnessComponent cavity)
        {
            SchHarnessCavityWrapper item = new SchHarnessCavityWrapper(pin, cavityType, cavity, graphicalOwner);
            int index = FindIndexToInsertNewCavity(pin, cavityType);
            if (index == -1)
            {
                Add(item);
            }
            else
            {
                Insert(index, item);
            }
        }

        /// <summary>
        /// Walks every enum value in declaration order and asks the pin for that many parts of each
        /// type, so the result is ordered by type, then by index. A pin that is not a parts owner
        /// gives an empty list.
        /// </summary>
        private static List<(THarnessCavityPartType, ISch_HarnessComponent)> CollectAllCavitiesForPin(ISch_HarnessPin pin)
        {
            List<(THarnessCavityPartType, ISch_HarnessComponent)> cavities = new List<(THarnessCavityPartType, ISch_HarnessComponent)>();
            if (pin is ISch_HarnessCavityPartsOwner partsOwner)
            {
                THarnessCavityPartType[] cavityTypes = Enum.GetValues(typeof(THarnessCavityPartType)).Cast<THarnessCavityPartType>().ToArray();
                foreach (THarnessCavityPartType cavityType in cavityTypes)
                {
                    int count = partsOwner.GetCount(cavityType);
                    for (int j = 0; j < count; j++)
                    {
                        cavities.Add((cavityType, partsOwner.GetItem(cavityType, j)));
                    }
                }
            }
            return cavities;
        }

        public void Refresh()
        {
            if (component == null)
            {
                currentPartId = -1;
                ClearItems();
                return;
            }
            // Every existing row starts as a removal candidate, and each matched row is taken out
            // of this set. Removal is deferred until all pins are processed. Rows added during
            // this pass were never in the set, so they survive.
            HashSet<SchHarnessCavityWrapper> itemsToRemove = new HashSet<SchHarnessCavityWrapper>(Items);
            EnumerateHarnessPins().ForEach(delegate (ISch_HarnessPin pin)
            {
                List<(THarnessCavityPartType, ISch_HarnessComponent)> pinCavities = CollectAllCavitiesForPin(pin);
                string pinUniqueId = pin.GetState_UniqueId();
                // Snapshot of this pin's rows, matched case-insensitively and taken before any
                // AddCavity for the pin. Rows inserted below are therefore not compared again.
                SchHarnessCavityWrapper[] pinItems = (from w in Items
                                                      where w.PinUniqueId.Equals(pinUniqueId, StringComparison.OrdinalIgnoreCase)
                                                      select w).ToArray();
                // A pin without cavity parts still keeps one Normal row with a null part, reusing
                // an existing Normal row if there is one, so every pin appears at least once.
                if (!pinCavities.Any())
                {
                    SchHarnessCavityWrapper normalItem = pinItems.FirstOrDefault((SchHarnessCavityWrapper i) => i.CavityType == THarnessCavityPartType.Normal);
                    if (normalItem == null)
                    {
                        AddCavity(pin, THarnessCavityPartType.Normal, null);
                        return;
                    }
                    normalItem.Part = null;
                    itemsToRemove.Remove(normalItem);
                    return;
                }
                foreach ((THarnessCavityPartType, ISch_HarnessComponent) cavity in pinCavities)
                {
                    SchHarnessCavityWrapper[] sameTypeItems = (from i in pinItems
                                                               where i.CavityType == cavity.Item1
                                                               select i).ToArray();
                    if (!sameTypeItems.Any())
                    {
                        AddCavity(pin, cavity.Item1, cavity.Item2);
                        continue;
                    }
                    // A single-cavity type has one row per pin. The row's Part is replaced in
                    // place when its unique ID differs, instead of the row being recreated.
                    if (HarnessCavityPartTypeHelper.IsSingleCavityType(cavity.Item1))
                    {
                        if (IsPartUpdateNeeded(sameTypeItems[0], cavity.Item2))
                        {
                            sameTypeItems[0].Part = cavity.Item2;
                        }
                        itemsToRemove.Remove(sameTypeItems[0]);
                        continue;
                    }
                    // Other types may have several rows, matched by part reference. An unmatched
                    // part gets a new row, and an old row whose part no longer appears stays a
                    // removal candidate.
                    SchHarnessCavityWrapper[] samePartItems = (from i in sameTypeItems
                                                               where (object)i.Part == cavity.Item2
                                                               select i).ToArray();
                    if (samePartItems.Any())
                    {
                        foreach (SchHarnessCavityWrapper item in samePartItems)
                        {
                            itemsToRemove.Remove(item);
                        }
                    }
                    else
                    {
                        AddCavity(pin, cavity.Item1, cavity.Item2);
                    }
                }
                // Keeps every row of this pin whose type and exact part reference match one of the
                // collected cavities.
                for (int index = 0; index < pinItems.Length; index++)
                {
                    SchHarnessCavityWrapper existingItem = pinItems[index];
                    if (pinCavities.Any(((THarnessCavityPartType, ISch_HarnessComponent) i) => i.Item1 == existingItem.CavityType && (object)i.Item2 == existingItem.Part))
                    {
                        itemsToRemove.Remove(existingItem);
                    }
                }
            });
            foreach (SchHarnessCavityWrapper item in itemsToRemove)
            {
                Remove(item);
            }
            // Runs after all insertions and removals because it depends on the final row order.
            HideUnnecessaryPinName();
            RefreshActivePartPinsIfNeeded();
        }

        /// <summary>
        /// Rows of a pin are contiguous, so only the first row of each run shows the pin name. For
        /// example, pins [A, A, B] give HidePinName false, true, false.
        /// </summary>
        private void HideUnnecessaryPinName()
        {
            string previousPinUniqueId = string.Empty;
            foreach (SchHarnessCavityWrapper item in Items)
            {
                if (!string.Equals(item.PinUniqueId, previousPinUniqueId))
                {
                    previousPinUniqueId = item.PinUniqueId;
                    item.HidePinName = false;
                }
                else
                {
                    item.HidePinName = true;
                }
            }
        }

        /// <summary>
        /// Skipped when the part ID is unchanged. A changed ID updates the cache and calls
        /// RefreshActivePartPin on every row with the owning document's ID.
        /// </summary>
        private void RefreshActivePartPinsIfNeeded()
        {
            if (currentPartId != component.GetState_CurrentPartID())
            {
                currentPartId = component.GetState_CurrentPartID();
                TObjectId parentSchDocumentId = component.GetState_OwnerSchDocument().GetState_ObjectId();
                foreach (SchHarnessCavityWrapper item in Items)
                {
                    item.RefreshActivePartPin(parentSchDocumentId, currentPartId);
                }
            }
        }

        /// <summary>
        /// Pins are sorted by designator with the alphanumeric comparator using the current
        /// culture. Lists of zero or one pin are returned as they are.
        /// </summary>
        private IEnumerable<ISch_HarnessPin> EnumerateHarnessPins()
        {
            List<ISch_HarnessPin> pins = new List<ISch_HarnessPin>(component.EnumerateDisplayModePins<ISch_HarnessPin>((TObjectId)88));
            if (pins.Count <= 1)
            {
                return pins;
            }
            AlphaNumericComparator comparator = new AlphaNumericComparator(StringComparison.CurrentCulture, false);
            pins.Sort((ISch_HarnessPin pin1, ISch_HarnessPin pin2) => comparator.Compare(pin1.GetState_Designator(), pin2.GetState_Designator()));
            return pins;
        }
    }
}
