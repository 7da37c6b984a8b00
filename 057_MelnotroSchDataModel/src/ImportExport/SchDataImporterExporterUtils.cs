using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExport
{
    /// <summary>
    /// The object lists a document is written from and read into. The document takes slot 0 of
    /// the base list; every object after it is stored with the slot of the object that contains
    /// it as its owner index, or -1 when it lies on the document itself.
    /// </summary>
    public static class SchDataImporterExporterUtils
    {
        /// <summary>
        /// Walks the document depth first, each container before what it holds, so an owner's slot
        /// is always lower than its children's. Every object goes to the base list.
        /// </summary>
        public static void FillBaseAndAdditionalWarehouses(
            ISchDataDocument document,
            IDataModelEventHandler eventHandler,
            ISchDataObjectList baseWarehouse,
            ISchDataObjectList additionalWarehouse)
        {
            document.SetOwnerIndexForSave(-1);
            baseWarehouse.Add(document);
            if (document is SchDataContainer container)
            {
                AddChildren(container, -1, baseWarehouse);
            }
        }

        private static void AddChildren(SchDataContainer container, int ownerIndex, ISchDataObjectList baseWarehouse)
        {
            for (int i = 0; i < container.Count(); i++)
            {
                ISchDataObject child = container.GetAt(i);
                child.SetOwnerIndexForSave(ownerIndex);
                child.SetOwnerIndexForSaveAdditionalList(false);
                baseWarehouse.Add(child);
                if (child is SchDataContainer childContainer)
                {
                    AddChildren(childContainer, baseWarehouse.Count() - 1, baseWarehouse);
                }
            }
        }

        /// <summary>
        /// The owner indexes only mean something inside one file: they are reset, then the list is
        /// emptied.
        /// </summary>
        public static void ClearBaseWarehouseAfterExport(ISchDataObjectList baseWarehouse)
        {
            for (int i = 0; i < baseWarehouse.Count(); i++)
            {
                baseWarehouse.Get(i)?.SetOwnerIndexForSave(-1);
            }
            baseWarehouse.Clear();
        }
    }
}
