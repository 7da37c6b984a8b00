/*
 * Holds a harness connector's type and its entry names, and drops entries that repeat an existing
 * one ignoring case. When the type or an entry turns up again in different casing, TryUpdateType
 * and TryUpdateEntry keep the ordinally greater spelling, so the result does not depend on the
 * order in which spellings arrive. EntriesUnwind is only read here: IsUnwind reports whether it
 * has any element, and CloneWithoutEntriesUnwind copies the type, lock flag and entries but leaves
 * that list empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Data.Project.Harness
{
    public class HarnessConnectorDef
    {
        public string HarnessType { get; private set; }
        public bool IsLocked { get; }
        public List<string> Entries { get; } = new List<string>();
        public List<HarnessEntryDef[]> EntriesUnwind { get; } = new List<HarnessEntryDef[]>();

        public HarnessConnectorDef(string harnessType, bool isLocked)
        {
            HarnessType = harnessType;
            IsLocked = isLocked;
        }
        
        public static HarnessConnectorDef CloneWithoutEntriesUnwind(HarnessConnectorDef originalHarnessConnectorDef)
        {
            HarnessConnectorDef newHarnessConnectorDef = new HarnessConnectorDef(originalHarnessConnectorDef.HarnessType, originalHarnessConnectorDef.IsLocked);
            newHarnessConnectorDef.Entries.AddRange(originalHarnessConnectorDef.Entries);

            return newHarnessConnectorDef;
        }

        public bool TryUpdateType(string harnessType)
        {
            // Only a difference in case can replace the type: "usb" replaces "USB" because 'u'
            // (117) sorts after 'U' (85) ordinally, but "USB" never replaces "usb", and a
            // different word never replaces anything.
            if (harnessType.Equals(HarnessType, StringComparison.OrdinalIgnoreCase))
            {
                if (string.CompareOrdinal(harnessType, HarnessType) > 0)
                {
                    HarnessType = harnessType;
                    return true;
                }
            }

            return false;
        }

        public void AddEntry(string harnessEntry)
        {
            // An empty string is ignored; an entry that differs from a stored one only in case is
            // dropped, so the first spelling seen stays.
            if (!harnessEntry.Any())
            {
                return;
            }

            if (!Entries.Contains(harnessEntry, StringComparer.OrdinalIgnoreCase))
            {
                Entries.Add(harnessEntry);
            }
        }

        public bool ContainsEntry(string harnessEntry)
        {
            return Entries.Contains(harnessEntry, StringComparer.OrdinalIgnoreCase);
        }

        public void TryUpdateEntry(string harnessEntry)
        {
            //compare exact equals (case sensitive)
            //if different, than update if greater (case sensitive); add at the end
            if (!Entries.Contains(harnessEntry, StringComparer.Ordinal))
            {
                // Reached only when there is no exact match; the case-insensitive match, if any,
                // is replaced only by a greater spelling, which moves to the end of the list and
                // changes entry order.
                int index = Entries.FindIndex(entry => entry.Equals(harnessEntry, StringComparison.OrdinalIgnoreCase));
                if (index != -1)
                {
                    string entry = Entries[index];
                    if (string.CompareOrdinal(harnessEntry, entry) > 0)
                    {
                        Entries.Remove(entry);
                        Entries.Add(harnessEntry);
                    }
                }
            }
        }

        public bool IsUnwind()
        {
            return EntriesUnwind.Count != 0;
        }
    }
}
