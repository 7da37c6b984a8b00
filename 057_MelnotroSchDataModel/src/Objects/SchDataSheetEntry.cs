/*
 * Holds a sheet entry's arrow kind, port I/O direction and arrow style on top of the base entry
 * data, and carries them across copies. The copy constructor clones these three fields directly.
 * CopyFieldsTo first runs the base copy, then pushes these fields and the side through the
 * target's setters. SetDefault runs the base defaults and then resets all four values to zero.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataSheetEntry : SchDataBasicEntry, ISchDataSheetEntry
    {
        private TArrowKind arrowKind;

        private TPortIO portIOType;

        private TPortArrowStyle style;

        public SchDataSheetEntry(ISch_BasicContainer owner, TObjectId objectId)
            : base(owner, objectId)
        {
        }

        /// <summary>
        /// Copies only the three entry fields here; the side and the other base data come from the
        /// base copy constructor.
        /// </summary>
        public SchDataSheetEntry(SchDataSheetEntry dataSheetEntry) : base(dataSheetEntry)
        {
            this.arrowKind = dataSheetEntry.arrowKind;
            this.portIOType = dataSheetEntry.portIOType;
            this.style = dataSheetEntry.style;
        }

        public TArrowKind GetArrowKind()
        {
            return this.arrowKind;
        }

        public TPortIO GetIOType()
        {
            return this.portIOType;
        }

        public TPortArrowStyle GetStyle()
        {
            return this.style;
        }

        public void SetArrowKind(TArrowKind argValue)
        {
            this.arrowKind = argValue;
        }

        public void SetIOType(TPortIO argValue)
        {
            this.portIOType = argValue;
        }

        public void SetStyle(TPortArrowStyle argValue)
        {
            this.style = argValue;
        }

        public override void CopyFieldsTo(ISchDataObject argDataObject)
        {
            base.CopyFieldsTo(argDataObject);
            // A target that is not a sheet entry still gets the base fields from the call above;
            // only the entry-specific values are skipped.
            if (!(argDataObject is ISchDataSheetEntry schDataSheetEntry))
            {
                return;
            }

            schDataSheetEntry.SetStyle(this.style);
            schDataSheetEntry.SetIOType(this.portIOType);
            // Side is not a field of this class, so it is read through GetSide and written through
            // the target's SetSide.
            schDataSheetEntry.SetSide(this.GetSide());
            schDataSheetEntry.SetArrowKind(this.arrowKind);
        }

        public override void SetDefault(TUnitSystem argUnit)
        {
            base.SetDefault(argUnit);
            this.portIOType = 0;
            this.style = 0;
            this.SetSide(0);
            this.arrowKind = 0;
        }
    }
}
