using System;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public partial class PinsInconsistencyInDisplayModeCheck
    {
        /// <summary>
        /// Compares the pins of the part's slot (and those of every slot, part id 0) in the alternate
        /// mode with those in the normal mode. More pins are reported as extra, fewer as missing.
        /// </summary>
        private void CheckConsistencyOfAlternateMode(Part part, ISchDataComponent schData, DesignItemInAlternateModeId id)
        {
            int CountPins(byte displayMode) => schData.GetPins<ISchDataPin>().Count(pin =>
                pin.GetOwnerPartDisplayMode() == displayMode && (pin.GetOwnerPartId() == 0 || pin.GetOwnerPartId() == part.CurrentPartId));

            int difference = CountPins(part.DisplayMode) - CountPins(0);
            if (difference == 0)
            {
                return;
            }

            var inconsistentDesignItem = new InconsistentDesignItemInAlternateMode(id,
                difference > 0 ? TErrorKind.erPartInconsistentNumPinsMode : TErrorKind.TYPE_TEST_DIFF_PIN_NUM_PINS_MULTIPART,
                Math.Abs(difference));
            inconsistentDesignItem.Occurrences.Add(part);
            inconsistentDesignItemsInAlternateModes.Add(id, inconsistentDesignItem);
        }
    }
}
