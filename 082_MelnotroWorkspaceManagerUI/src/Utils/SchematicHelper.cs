/*
 * Schematic component helpers for the variant dialog: finding a component's PCB footprint name and
 * checking whether two components have matching pins. The pin check aligns the second component to
 * the first and compares their pin sets. It then resets the second component to a fixed default
 * placement before asking the user to accept a mismatch. Both searches walk first-level children
 * with an iterator that is destroyed in a finally block once the walk ends.
 */
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.WorkspaceManager.UI.Utils
{
    internal static class SchematicHelper
    {
        /// <summary>
        /// Returns the model name of the first current implementation whose model type is PCBLIB or
        /// PCADLIB, ignoring case. A null component or no match gives an empty string.
        /// </summary>
        public static string GetFootprint(ISch_Component schComponent)
        {
            if (schComponent == null)
            {
                return string.Empty;
            }

            var schIterator = schComponent.SchIterator_Create();
            try
            {
                TObjectSet objectset = new TObjectSet(TObjectId.eImplementation);
                schIterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                schIterator.AddFilter_ObjectSet(ref objectset);

                ISch_Implementation testSchImplementation = schIterator.FirstSchObject() as ISch_Implementation;
                while (testSchImplementation != null)
                {
                    if (testSchImplementation.GetState_IsCurrent()
                        && (string.Equals(testSchImplementation.GetState_ModelType(),
                                "PCBLIB", StringComparison.CurrentCultureIgnoreCase) ||
                            string.Equals(testSchImplementation.GetState_ModelType(),
                                "PCADLIB", StringComparison.CurrentCultureIgnoreCase)))
                        return testSchImplementation.GetState_ModelName();

                    testSchImplementation = schIterator.NextSchObject() as ISch_Implementation;
                }
            }
            finally
            {
                // Also runs on the early return from inside the loop, so the iterator is never
                // left behind.
                schComponent.SchIterator_Destroy(ref schIterator);
            }

            return string.Empty;
        }

        /// <summary>
        /// Mutates schComponentChange, which ends up normalized whether or not the pins match;
        /// schComponentStandard is only read. A null input returns false without any prompt.
        /// </summary>
        public static bool SchComponentsArePinCompatible(ISch_Component schComponentStandard,
            ISch_Component schComponentChange)
        {
            if (schComponentStandard is null || schComponentChange is null)
            {
                return false;
            }

            // Alignment must come first. Pin locations are compared as absolute coordinates, so
            // they only match once both components share part, display mode, orientation,
            // mirroring and location.
            UnifySchComponents(schComponentStandard, schComponentChange);

            bool pinsAreCompatible = ComparePinLocations(schComponentStandard, schComponentChange);

            // The reset happens before the prompt, so the component is in its default state
            // whatever the user answers.
            NormalizeSchComponent(schComponentChange);

            if (pinsAreCompatible)
            {
                return true;
            }

            // A mismatch is not final: the answer to the yes/no prompt becomes the return value.
            return DXP.Utils.ConfirmNoYes(
                "Components " + schComponentStandard.GetState_DesignItemId() + " and " +
                schComponentChange.GetState_DesignItemId() +
                " are not pin-compatible." + Environment.NewLine + "Apply variation anyway?");
        }

        private static void UnifySchComponents(ISch_Component schComponentStandard, ISch_Component schComponentChange)
        {
            schComponentChange.SetState_CurrentPartID(schComponentStandard.GetState_CurrentPartID());
            schComponentChange.SetState_DisplayMode(schComponentStandard.GetState_DisplayMode());
            schComponentChange.SetState_ShowHiddenPins(schComponentStandard.GetState_ShowHiddenPins());
            schComponentChange.SetState_Orientation(schComponentStandard.GetState_Orientation());

            if (schComponentStandard.GetState_IsMirrored())
            {
                // Mirrored about the standard's location, then moved to that same location in the
                // next step.
                schComponentChange.Mirror(schComponentStandard.GetState_Location());
            }

            schComponentChange.MoveToXY(schComponentStandard.GetState_Location().X,
                schComponentStandard.GetState_Location().Y);
        }

        /// <summary>
        /// Treats pins as a multiset: each pin of the first component must claim a distinct equal
        /// pin of the second. Example: the first has two pins at (0,0), and the second has one at
        /// (0,0) and one at (10,0). Both counts are 2, so the first pin claims (0,0), the second
        /// pin finds nothing, and the result is false.
        /// </summary>
        private static bool ComparePinLocations(ISch_Component schComponent1, ISch_Component schComponent2)
        {
            // ToList drains each lazy sequence fully, so both schematic iterators are destroyed
            // before any comparison runs.
            List<ISch_Pin> pins1 = AllPins(schComponent1).ToList();
            List<ISch_Pin> pins2 = AllPins(schComponent2).ToList();
            if (pins1.Count != pins2.Count)
            {
                return false;
            }

            foreach (ISch_Pin pin1 in pins1)
            {
                ISch_Pin testPin = pins2.FirstOrDefault(p => PinsAreEqual(p, pin1));
                if (testPin is null)
                {
                    return false;
                }

                // Removing the match stops one pin of the second component from satisfying two
                // pins of the first.
                pins2.Remove(testPin);
            }

            return true;
        }

        /// <summary>
        /// Equal means the same X, Y, orientation and electrical type; pin names and designators
        /// are not compared.
        /// </summary>
        internal static bool PinsAreEqual(ISch_Pin pin1, ISch_Pin pin2)
        {
            return pin1.GetState_Location().X == pin2.GetState_Location().X &&
                   pin1.GetState_Location().Y == pin2.GetState_Location().Y &&
                   pin1.GetState_Orientation() == pin2.GetState_Orientation() &&
                   pin1.GetState_Electrical() == pin2.GetState_Electrical();
        }

        /// <summary>
        /// Lazy: the iterator is created on the first MoveNext and destroyed only when enumeration
        /// finishes or the enumerator is disposed. Callers must therefore enumerate to the end or
        /// dispose.
        /// </summary>
        internal static IEnumerable<ISch_Pin> AllPins(ISch_Component component)
        {
            ISch_Iterator iterator = component.SchIterator_Create();
            try
            {
                TObjectSet objectset = new TObjectSet(TObjectId.ePin);
                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                iterator.AddFilter_ObjectSet(ref objectset);

                for (ISch_Pin testSchPin = iterator.FirstSchObject() as ISch_Pin;
                     testSchPin != null;
                     testSchPin = iterator.NextSchObject() as ISch_Pin)
                {
                    yield return testSchPin;
                }
            }
            finally
            {
                component.SchIterator_Destroy(ref iterator);
            }
        }

        /// <summary>
        /// Puts the component in a fixed state: part 1, display mode 0, hidden pins off, no
        /// rotation, unmirrored and at the origin. Mirror toggles the state, so it is called only
        /// when the component is currently mirrored.
        /// </summary>
        private static void NormalizeSchComponent(ISch_Component schComponent)
        {
            schComponent.SetState_CurrentPartID(1);
            schComponent.SetState_DisplayMode(0);
            schComponent.SetState_ShowHiddenPins(false);
            schComponent.SetState_Orientation(TRotationBy90.eRotate0);

            if (schComponent.GetState_IsMirrored())
            {
                schComponent.Mirror(schComponent.GetState_Location());
            }

            schComponent.MoveToXY(0, 0);
        }
    }
}
