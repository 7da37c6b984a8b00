/*
 * Finds pins within one component that share a designator but connect to different global signals,
 * comparing them across all of the component's sub-parts. Each later pin with a given name is
 * compared against the first pin seen with that name. A clash involving a hidden pin yields a
 * mismatch violation at once. Clashes between visible pins are grouped by name and reported after
 * all of the component's pins are checked.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public class PinsWithTheSameDesignatorInComponentCheck : ProjectViolationCheck
    {
        /// <summary>
        /// Holds the first pin seen for each name, ignoring case; later pins with that name are
        /// compared against it.
        /// </summary>
        private readonly Dictionary<string, PinInfo> pinsDesignators = new Dictionary<string, PinInfo>(System.StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, List<PinInfo>> duplicatePins = new Dictionary<string, List<PinInfo>>(System.StringComparer.OrdinalIgnoreCase);

        public PinsWithTheSameDesignatorInComponentCheck()
            : base(TErrorKind.DuplicatePinsInComponent, TErrorKind.MismatchedHiddenPinConnections, TErrorKind.MismatchedPinVisibility)
        {
        }

        public override void Visit(IPartInfo partInfo)
        {
            // Clearing the maps for each component keeps designators from matching pins of another
            // component.
            pinsDesignators.Clear();
            duplicatePins.Clear();
            foreach (var subPartInfo in partInfo.GetSubParts())
            {
                foreach (var pin in subPartInfo.GetPins())
                {
                    Check(pin);
                }
            }

            foreach (var pinInfos in duplicatePins.Values)
            {
                var noErcsInfo = GetNoErcInfoAll(pinInfos.Select(pin => pin.Value));
                AddViolation(new DuplicatePinsInComponent(pinInfos), noErcsInfo);
            }
        }

        private void Check(PinInfo pinInfo)
        {
            // A pin with no global signal is ignored and never becomes the base pin for its name.
            if (pinInfo.GlobalSignal == null)
            {
                return;
            }

            if (pinsDesignators.TryGetValue(pinInfo.PinName, out var basePinInfo))
            {
                // The same signal id means the pins agree and nothing is reported. Example: pin 1
                // on A, pin 1 on B, pin 1 on A: the second joins a group with the first, and the
                // third matches the first and is skipped.
                if (!pinInfo.GlobalSignal.Id.Equals(basePinInfo.GlobalSignal.Id))
                {
                    if (pinInfo.Value.IsHidden())
                    {
                        if (basePinInfo.Value.IsHidden())
                        {
                            AddViolation(new MismatchedHiddenPinConnections(pinInfo, basePinInfo),
                                GetNoErcInfo(pinInfo.Value));
                        }
                        else
                        {
                            // Both visibility branches pass the visible pin first and the hidden
                            // pin second.
                            AddViolation(new MismatchedPinVisibility(basePinInfo, pinInfo),
                                GetNoErcInfo(pinInfo.Value));
                        }
                    }
                    else if (basePinInfo.Value.IsHidden())
                    {
                        AddViolation(new MismatchedPinVisibility(pinInfo, basePinInfo),
                            GetNoErcInfo(pinInfo.Value));
                    }
                    else // both pins non hidden
                    {
                        AddDuplicatePins(basePinInfo, pinInfo);
                    }
                }
            }
            else
            {
                pinsDesignators.Add(pinInfo.PinName, pinInfo);
            }
        }

        private void AddDuplicatePins(PinInfo basePin, PinInfo pin)
        {
            if (!duplicatePins.TryGetValue(basePin.PinName, out var duplicates))
            {
                duplicates = new List<PinInfo> { basePin };
                duplicatePins.Add(basePin.PinName, duplicates);
            }

            duplicates.Add(pin);
        }
    }
}
