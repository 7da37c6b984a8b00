/*
 * Compares schematic symbols by adding orientation, symbol kind, scale factor and line width to
 * the properties registered by the graphical-object comparer.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    /// <summary>
    /// Comparer for symbols.
    /// Symbol in a schematic sheet.
    /// </summary>
    internal class SchSymbolComparer : SchGraphicalObjectComparer<ISch_Symbol>
    {
        public SchSymbolComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            // Inherited graphical-object properties are registered before these four.
            base.RegisterProperties();

            RegisterProperty("Rotation", obj => obj.GetState_Orientation());
            RegisterProperty("Symbol", obj => obj.GetState_Symbol());
            RegisterProperty("ScaleFactor", obj => obj.GetState_ScaleFactor());
            RegisterProperty("LineWidth", obj => obj.GetState_LineWidth());
        }
    }
}
