/*
 * Extension methods that map a simulation probe to its schematic probe object and look up a named
 * parameter on that schematic probe.
 */
using EDP;
using SCH;
using System;

namespace NetlistGenerator.Helpers
{
    public static class ProbeHelper
    {
        /// <summary>
        /// Follows the probe's first schematic item to its document, project and data model. A null
        /// anywhere in that chain returns null.
        /// </summary>
        public static ISch_Probe GetSchProbe(this ISimProbe probe)
        {
            var connectableItem = probe?.GetProbeSchProbe(0);
            var document = connectableItem?.DM_OwnerDocument();
            var project = document?.DM_Project();
            var dataModel = project?.DM_DataModel();
            if (dataModel == null)
            {
                return null;
            }

            var schHandle = connectableItem.DM_SchHandle();
            object schObject;
            // The data model resolves the item's handle into a schematic object, and anything that
            // is not an ISch_Probe yields null.
            dataModel.SupportsInterface(schHandle, out schObject);

            return schObject as ISch_Probe;
        }

        public static ISch_Parameter GetParameterByName(this ISch_Probe schProbe, string parameterName)
        {
            ISch_Parameter schParameter = null;
            if (schProbe == null)
            {
                return schParameter;
            }

            ISch_Iterator schIterator = schProbe.SchIterator_Create();
            try
            {
                // Only direct children of the probe that are parameters are visited.
                schIterator.SetState_IterationDepth(TIterationDepth.eFirstLevel);
                schIterator.AddFilter_ObjectSet(new TObjectSet(new TObjectId[] { TObjectId.eParameter }));
                schParameter = schIterator.FirstSchObject() as ISch_Parameter;

                while (schParameter != null)
                {
                    // Names match regardless of case, so "Freq" finds a parameter named "FREQ".
                    if (string.Equals(schParameter.GetState_Name(), parameterName, StringComparison.OrdinalIgnoreCase))
                    {
                        return schParameter;
                    }
                    schParameter = schIterator.NextSchObject() as ISch_Parameter;
                }
            }
            finally
            {
                // This runs on every exit, including the early return, so the iterator is always
                // released.
                schProbe.SchIterator_Destroy(ref schIterator);
            }
            // Reached only after the loop ends, when schParameter is null.
            return schParameter;
        }
    }
}
