/*
 * Trait for checks whose records point at one primitive; such checks are navigable, and navigation
 * highlights that primitive on the board. GetPrimitiveIfAvailable is the shared guard that derived
 * traits reuse. It yields the primitive only when the board is alive, the record is a primitive
 * record and the primitive still lives on the board.
 */
using RT_PCB;
using DXP;
using RT_Workspace;
using PCBInterfaces;
using Melnotro.HealthChecker.Converters;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class HealthCheckTraitPrimitive : HealthCheckTraitBase
    {
        public HealthCheckTraitPrimitive(RT_ProductFeatureInterfaces.IProductFeatures argProductFeatures, RT_PCB.IPCB_Board argBoard)
            : base(argProductFeatures, argBoard)
        {
        }

        public override bool IsNavigatable()
        {
            return true;
        }

        public override void NavigateTo(RT_PCB.IPCB_HealthCheckRecord argRecord, int argPos)
        {
            IPCB_Primitive prim = GetPrimitiveIfAvailable(argRecord);

            if (prim == null)
            {
                return;
            }

            // The highlight list is applied once with an empty method set before the primitive is
            // added. After adding it, the list is applied again with the flash and select methods.
            Board.SetState_Navigate_HighlightObjectList(new THighlightMethodSet(), true);
            Board.AddObjectToHighlightObjectList(prim);
            var methodSet = new THighlightMethodSet(new[] { THighlightMethod.eHighlightMethod_Flash, THighlightMethod.eHighlightMethod_Select });
            Board.SetState_Navigate_HighlightObjectList(methodSet, true);
        }

        protected IPCB_Primitive GetPrimitiveIfAvailable(IPCB_HealthCheckRecord argRecord)
        {
            if (!IsBoardAlive())
            {
                return null;
            }

            // A record of any other type yields null, so NavigateTo does nothing for it.
            var prim = argRecord as IPCB_HealthCheckPrimitiveRecord;
            if (prim == null)
            {
                return null;
            }

            var primitive = prim.GetPrimitive();
            if (!RecordToIssuesConverterUtils.IsPrimitiveInBoardAlive(primitive))
            {
                return null;
            }

            return primitive;
        }
    }
}
