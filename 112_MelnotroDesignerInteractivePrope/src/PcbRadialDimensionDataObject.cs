/*
 * Supplies the property-panel choices for radial PCB dimensions by overriding the base state
 * loaders. Unit, text-position and arrow-position options come from fixed sets wrapped for
 * display, while text formats and the sample string are computed from the typed parent with the
 * linear formatter. AngleStep keeps no local copy: it is read from the parent on every get and
 * written through CallDomainSetter before a change notification is raised.
 */
using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbRadialDimensionDataObject : PcbDimensionDataObject
    {
        #region StateLoaders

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
            // Uses the linear formatter, not a radial-specific one, and passes the typed parent.
            return DimensionTextFormat.Linear.CreateTextFormatWrappers(this.ParentObject);
        }

        protected override string GetDefaultTextFormat()
        {
            return "10 (mil)";
        }

        protected override string GetFormattedTextSample()
        {
            return DimensionTextFormat.Linear.GetDimensionFormattedString(this.ParentObject);
        }

        #endregion
        #region Constructors

        public PcbRadialDimensionDataObject() { }
        public PcbRadialDimensionDataObject(IPCB_RadialDimension parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        { }

        #endregion
        #region Properties

        /// <summary>
        /// Typed view of the base parent; null if the stored parent is not an IPCB_RadialDimension,
        /// in which case reading AngleStep throws.
        /// </summary>
        protected new IPCB_RadialDimension ParentObject { get { return base.ParentObject as IPCB_RadialDimension; } }
        public override int ObjectId { get { return 3013; } }

        public double AngleStep
        {
            get
            {
                return GetAngleStep();
            }
            set
            {
                SetAngleStep(value);
            }
        }

        private double GetAngleStep()
        {
            return this.ParentObject.GetState_AngleStep();
        }

        private void SetAngleStep(double newValue)
        {
            // The parent is updated only inside the lambda handed to CallDomainSetter, along with
            // the new value.
            this.CallDomainSetter<double>(val =>
            {
                this.ParentObject.SetState_AngleStep(val);
            }, newValue);
            // Raised after the setter call, so a view that re-reads AngleStep gets the value
            // queried afresh from the parent.
            OnPropertyChanged("AngleStep");
        }

        #endregion
    }
}
