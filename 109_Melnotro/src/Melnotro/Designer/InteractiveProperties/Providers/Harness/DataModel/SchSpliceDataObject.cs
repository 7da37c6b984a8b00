/*
 * Exposes a splice's style as a bindable property; it reuses the label data object's behaviour and
 * adds only a style getter and setter that forward to the wrapped splice.
 */
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    [Export(typeof(IDataObject))]
    public class SchSpliceDataObject : SchLabelDataObject
    {
        public SchSpliceDataObject()
        {
        }

        public SchSpliceDataObject(ISch_Splice parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        { }

        /// <summary>
        /// Hides the base property to retype the wrapped object as a splice; the as-cast gives null
        /// if it is not one.
        /// </summary>
        protected new ISch_Splice ParentObject
        {
            get { return base.ParentObject as ISch_Splice; }
        }

        public override int ObjectId
        {
            get { return 83; }
        }

        public TSpliceObjectStyle Style
        {
            get { return GetStyle(); }
            set { SetStyle(value); }
        }

        private TSpliceObjectStyle GetStyle()
        {
            return ParentObject.GetState_Style();
        }

        private void SetStyle(TSpliceObjectStyle newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Style(val), newValue);
            // Raised after the domain setter, so listeners read the updated style.
            OnPropertyChanged("Style");
        }
    }
}
