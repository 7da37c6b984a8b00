/*
 * Adapts a PCB linear dimension for property editing by supplying the choice lists the dimension
 * base class asks for: linear units, the complex text-position set and every arrow position. Text
 * formats and the formatted sample both come from DimensionTextFormat.Linear applied to the
 * parent. Rotation maps onto the parent's angle state, which satisfies IPcbPrimitiveWithRotation.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLinearDimensionDataObject : PcbDimensionDataObject, IPcbPrimitiveWithRotation
    {
        protected override IEnumerable<BaseWrapper<TDimensionUnit>> GetDimensionUnits()
        {
            return DimensionUnit.CreateWrappers(DimensionUnit.LinearDimensionUnitsSet);
        }

        protected override IEnumerable<BaseWrapper<TDimensionTextPosition>> GetTextPositions()
        {
            return DimensionTextPosition.CreateWrappers(DimensionTextPosition.ComplexTextPositionsSet);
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
            // A fixed literal, independent of the parent's current units or value.
            return "10 (mil)";
        }

        protected override string GetFormattedTextSample()
        {
            return DimensionTextFormat.Linear.GetDimensionFormattedString(ParentObject);
        }

        public PcbLinearDimensionDataObject() : base() { }
        public PcbLinearDimensionDataObject(IPCB_LinearDimension parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// This hides rather than overrides, so the members here keep using this cast even when a
        /// subclass narrows ParentObject further.
        /// </summary>
        protected new IPCB_LinearDimension ParentObject => base.ParentObject as IPCB_LinearDimension;

        public override int ObjectId => 3011;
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
            // The angle is written first and the Rotation notification follows, so listeners
            // re-reading the getter see the new state.
            CallDomainSetter<double>(val => ParentObject.SetState_Angle(val), newValue);
            OnPropertyChanged("Rotation");

        }
    }
}
