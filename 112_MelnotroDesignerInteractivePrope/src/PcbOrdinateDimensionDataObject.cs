/*
 * Adapts an IPCB_DatumDimension for property editing, offering linear units, every arrow position
 * and only the simple text-position set. The text-position set is the one difference from the
 * linear dimension object's choice lists. Formats, the formatted sample and the fixed default
 * format reuse DimensionTextFormat.Linear against the datum parent, and Rotation reads and writes
 * the parent's angle.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbOrdinateDimensionDataObject : PcbDimensionDataObject, IPcbPrimitiveWithRotation
    {
        protected override IEnumerable<BaseWrapper<TDimensionUnit>> GetDimensionUnits()
        {
            return DimensionUnit.CreateWrappers(DimensionUnit.LinearDimensionUnitsSet);
        }

        protected override IEnumerable<BaseWrapper<TDimensionTextPosition>> GetTextPositions()
        {
            return DimensionTextPosition.CreateWrappers(DimensionTextPosition.SimpleTextPositionsSet);
        }

        protected override IEnumerable<BaseWrapper<TDimensionArrowPosition>> GetArrowPositions()
        {
            return DimensionArrowPosition.CreateWrappers(DimensionArrowPosition.AllArrowPositionsSet);
        }

        protected override IEnumerable<BaseWrapper<string>> GetTextFormats()
        {
            return DimensionTextFormat.Linear.CreateTextFormatWrappers(ParentObject);
        }

        protected override string GetDefaultTextFormat()
        {
            return "10 (mil)";
        }

        protected override string GetFormattedTextSample()
        {
            return DimensionTextFormat.Linear.GetDimensionFormattedString(ParentObject);
        }

        public PcbOrdinateDimensionDataObject() : base() { }
        public PcbOrdinateDimensionDataObject(IPCB_DatumDimension parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// Null when the stored parent is not a datum dimension. The text-format helpers then
        /// receive null, and the rotation accessors dereference it directly.
        /// </summary>
        protected new IPCB_DatumDimension ParentObject => base.ParentObject as IPCB_DatumDimension;

        /// <summary>
        /// Distinct from the values returned by the other dimension objects shown here.
        /// </summary>
        public override int ObjectId => 3015;
        public double Rotation
        {
            get { return GetRotation(); }
            set { SetRotation(value); }
        }

        private double GetRotation()
        {
            return ParentObject.GetState_Angle();
        }
        private void SetRotation(double newValue)
        {
            // Writes the angle before notifying, matching the other rotation setter.
            CallDomainSetter<double>(val => ParentObject.SetState_Angle(val), newValue);
            OnPropertyChanged("Rotation");

        }
    }
}
