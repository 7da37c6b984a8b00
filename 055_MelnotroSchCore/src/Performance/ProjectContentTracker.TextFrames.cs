/*
 * Adds one to the caller's counter, passed by ref, for each text frame of the schematic whose text
 * is a parameter formula.
 */
using Melnotro.Sch.Base.Utils.FormulaEvaluator;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Core.Performance
{
    public partial class ProjectContentTracker
    {
        /// <summary>
        /// Counts the schematic's text frames whose text holds a parameter formula.
        /// </summary>
        private void ProcessTextFrames(SchematicData schematicData, ref int textFramesWithParametersCount)
        {
            foreach (TextFrame textFrame in schematicData.GetObjectsByType<TextFrame>())
            {
                // A frame without SchData passes null as its text.
                if (FormulasUtils.IsTextFrameFormulaString(textFrame.SchData?.GetText()))
                {
                    textFramesWithParametersCount++;
                }
            }
        }
    }
}
