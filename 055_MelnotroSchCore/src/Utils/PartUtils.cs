using System;
using System.Linq;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.Core.Utils
{
    public static class PartUtils
    {
        public static bool IsPartBasePartOfBlanket(PartBase part, Blanket blanket)
        {
            // The part counts as inside only when its location and every pin location lie in the
            // blanket.
            return blanket.IsPointPartOfBlanket(part.Location) 
                && part.GetPinsBase(true).All(pin => blanket.IsPointPartOfBlanket(pin.Location));
        }

        public static bool IsPinBasePartOfBlanket(PinBase pin, Blanket blanket)
        {
            return blanket.IsPointPartOfBlanket(pin.Location);
        }


        /// <summary>
        /// Gets the 'slot id' for the given part.
        /// This is the 'A', 'B','C' ... displayed in the parent schematic component, or an empty string 
        /// if the component does not have subparts.
        /// </summary>
        public static string GetSlotId(Part part, MultiPartNaming naming = MultiPartNaming.eAlpha)
        {
            // Parts without subparts get an empty slot id.
            return part.IsMultiPart() ? GetSlotId(part.CurrentPartId, naming) : string.Empty;
        }

        /// <summary>
        /// Gets the 'slot id' for the given part id, where the part id is the unique identifier for a part in the parent schematic component. 
        /// Typically this is the same as the 'Display Identifier in Schematic' (0 or 'A' in this string)
        /// </summary>
        public static string GetSlotId(int slotNumber, MultiPartNaming naming)
        {
            switch (naming)
            {
                case MultiPartNaming.eAlpha:
                    return SchematicUtils.GetIndexInAlphanumericForm(slotNumber);
                case MultiPartNaming.eNumeric:
                    // Numeric forms put the separator first, e.g. slot 2 gives ".2" or ":2".
                    return string.Format(".{0}", slotNumber);
                case MultiPartNaming.eUnderscore:
                    return string.Format(":{0}", slotNumber);
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unhandled value for multi part naming: {0}", naming));
            }
        }

        public static string GetAlternateName(byte displayMode, ISchDataComponent part)
        {
            const string normal = "Normal";
            const string alternatePrefix = "Alternate ";

            // Display mode 0 is always "Normal"; other modes use their custom name, else
            // "Alternate " plus the number, e.g. "Alternate 2".
            if (displayMode == 0)
                return normal;

            string name = part.GetCustomDisplayModeName(displayMode);
            if (!string.IsNullOrEmpty(name))
                return name;

            return string.Format(alternatePrefix + "{0}", displayMode);
        }
    }
}
