/*
 * Turns all values of an enum type, or only the first few, into a list of item descriptions, each
 * built from the value, a resource-key prefix and Resource.ResourceManager.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.PCB.Dialogs.Properties;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Helpers
{
    public static class PCBEnumToCollectionHelper
    {
        public static IEnumerable<EnumComboItemDescription> GetValuesAndDescriptions(
            Type t,
            string resourcePrefix,
            int take = 0)
        {
            if (!t.IsEnum)
            {
                throw new ArgumentException("t must be an enum type");
            }

            // A take of 0 keeps every value. A positive take keeps the first ones in
            // Enum.GetValues order, which sorts by the unsigned magnitude of the underlying
            // values.
            IEnumerable<Enum> values = take == 0
                ? Enum.GetValues(t).Cast<Enum>()
                : Enum.GetValues(t).Cast<Enum>().Take(take);

            return values.Select(e => new EnumComboItemDescription(e, resourcePrefix, Resource.ResourceManager))
                .ToList();
        }
    }
}
