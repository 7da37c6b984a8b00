using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Base of the texts that belong to another object (sheet names, file names, harness connector
    /// types, parameters): a label that the host can place by itself.
    /// </summary>
    public abstract class SchComplexTextDataObject : SchLabelDataObject
    {
        protected SchComplexTextDataObject() { }

        protected SchComplexTextDataObject(ISch_ComplexText parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        protected new ISch_ComplexText ParentObject => base.ParentObject as ISch_ComplexText;

        public bool Autoposition
        {
            get => ParentObject.GetState_Autoposition();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Autoposition(val), value);
                OnPropertyChanged();
            }
        }
    }
}
