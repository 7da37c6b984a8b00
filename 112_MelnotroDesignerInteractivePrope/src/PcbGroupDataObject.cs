/*
 * Abstract base for data objects that wrap a PCB group, giving subclasses a typed ParentObject.
 */
using System.Xml.Serialization;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    [XmlRoot(nameof(PcbGroupDataObject))]
    public abstract partial class PcbGroupDataObject : PcbPrimitiveDataObject
    {
        public PcbGroupDataObject()
        {
        }

        public PcbGroupDataObject(IPCB_Group /*t:ParentObject*/ parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        { }

        /// <summary>
        /// The as-cast yields null if the base holds something other than an IPCB_Group.
        /// </summary>
        protected new IPCB_Group /*t:ParentObject*/ ParentObject { get => base.ParentObject as IPCB_Group /*t:ParentObject*/; }
    }
}
