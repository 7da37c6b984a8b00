/*
 * Holds an IEEE symbol's kind, mirroring flag, line width, 90-degree orientation and integer scale
 * factor. CopyFieldsTo runs the base copy first and then passes all five values onto another
 * symbol. SetDefault picks the dot symbol, a scale factor chosen by unit system, zero orientation
 * and line width, and no mirroring. It also applies the directive colour from the shared colour
 * preferences.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataSymbol : SchDataGraphicalObject, ISchDataSymbol
    {
        private bool isMirrored;

        private TSize lineWidth;

        private TRotationBy90 orientation;

        private int scaleFactor;

        private TIeeeSymbol symbol;

        public SchDataSymbol(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public bool GetIsMirrored()
        {
            return this.isMirrored;
        }

        public void SetIsMirrored(bool argValue)
        {
            this.isMirrored = argValue;
        }

        public TSize GetLineWidth()
        {
            return this.lineWidth;
        }

        public void SetLineWidth(TSize argValue)
        {
            this.lineWidth = argValue;
        }

        public TRotationBy90 GetOrientation()
        {
            return this.orientation;
        }

        public void SetOrientation(TRotationBy90 argValue)
        {
            this.orientation = argValue;
        }

        public int GetScaleFactor()
        {
            return this.scaleFactor;
        }

        public void SetScaleFactor(int argValue)
        {
            this.scaleFactor = argValue;
        }

        public TIeeeSymbol GetSymbol()
        {
            return this.symbol;
        }

        public void SetSymbol(TIeeeSymbol argValue)
        {
            this.symbol = argValue;
        }

        public override void CopyFieldsTo(ISchDataObject argDataObject)
        {
            base.CopyFieldsTo(argDataObject);
            // A target that is not a symbol keeps only the base fields copied above.
            if (!(argDataObject is ISchDataSymbol schDataSymbol))
            {
                return;
            }

            schDataSymbol.SetOrientation(this.orientation);
            schDataSymbol.SetSymbol(this.symbol);
            schDataSymbol.SetIsMirrored(this.isMirrored);
            schDataSymbol.SetLineWidth(this.lineWidth);
            schDataSymbol.SetScaleFactor(this.scaleFactor);
        }

        public override void SetDefault(TUnitSystem argUnit)
        {
            base.SetDefault(argUnit);
            this.symbol = TIeeeSymbol.cIeeeDot;
            // The default scale is looked up by the argUnit passed in, so the same symbol can get
            // a different default scale under another unit system.
            this.scaleFactor = Consts.cDefaultIEESymbolScale[argUnit];
            this.orientation = 0;
            this.lineWidth = 0;
            this.isMirrored = false;
            // Set after base.SetDefault, so this colour replaces any colour the base defaults
            // assigned.
            this.SetColor(SchDataColorPreferences.Instance.GetDirective());
        }
    }
}
