/*
 * Holds the set of schematic data objects that an edit acts on, plus one open-transaction flag,
 * and leaves the edit operations themselves to subclasses. Several entry points turn a graphical
 * object, a clipboard container, a selection or an interface list into data objects, and those
 * four all end in the virtual SetObjects, where null entries are dropped. BeginTransaction sets
 * the flag and StoreChanges or RevertChanges clears it, so a begin must be closed by one of those
 * two before another begin succeeds.
 */
using RT_SafeInterfaceList;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Basic;
using NLog;
using NLog.Fluent;
using rt_basic;
using RT_CommonInterfaces;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using System.Collections.Generic;
using System.Linq;
using ISchDocument = SCHInterfaces.ISchDocument;

namespace Melnotro.Sch.DataModel.Editor
{
    public abstract class BaseCommandManager : ISchCommandManagerExt
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null until SetObjects first runs, so GetObjects returns null before then.
        /// </summary>
        private IReadOnlyList<ISchDataObject> dataObjects;
        /// <summary>
        /// A flag rather than a counter: a begin while one is open is refused, not nested.
        /// </summary>
        private bool inTransaction;

        #region ISchCommandManager members

        public abstract void UpdatePinsAndReroute();

        public abstract void Move(int argDx,
                                  int argDy);

        public abstract void Rotate(TLocation argCenter,
                                    Rt_Schematic.TRotationBy90 argRotation);

        public abstract void Mirror(TLocation argAxis);

        public abstract void AlignToGrid();

        public abstract void ForwardChanges(IGraphicalObject argObject);

        public abstract void UpdateSchData();

        public abstract void EnableRobots(bool argEnable);

        public virtual void SetObjects(IReadOnlyList<ISchDataObject> dataObjects)
        {
            // Copied so later changes to the caller's list do not alter the edited set. An object
            // that owns no data object comes as a null entry and is left out.
            this.dataObjects = dataObjects.Where(dataObject => dataObject != null).ToList();
        }

        public void SetObject(IGraphicalObject obj)
        {
            // A clipboard container stands for its contents, so its children are edited rather
            // than the container itself.
            if (obj is IClipBoardContainer container)
            {
                SetObjectsFromContainer(container);
                return;
            }

            // An object that is not an IDataObjectOwner gives a null entry, which SetObjects drops.
            SetObjects(new List<ISchDataObject>
                       {
                           (obj as IDataObjectOwner)?.GetDataObject()
                       });
        }

        private void SetObjectsFromContainer(IGraphicalObject container)
        {
            // Eld_AllChildrens makes the walk reach every nested child, not only direct ones; each
            // child that is not an IDataObjectOwner becomes a null entry.
            SchIterator iter = new SchIterator(container) { Depth = TLookupDepth.Eld_AllChildrens };
            SetObjects(iter.GetObjects<IGraphicalObject>().Select(s => (s as IDataObjectOwner)?.GetDataObject()).ToList());
        }

        public void SetSelectedObjects(ISelectedObjects selectedObjects)
        {
            // The selection is read by index through its At accessor, up to its Count.
            SetObjects(selectedObjects.Count().GetObjects(selectedObjects.At).Select(s => (s as IDataObjectOwner)?.GetDataObject()).ToList());
        }

        public void SetObjectList(ISafeInterfaceList list)
        {
            SetObjects(list.GetItems<IGraphicalObject>().Select(s => (s as IDataObjectOwner)?.GetDataObject()).ToList());
        }

        public void SetObjects(IWideStrings argObjects)
        {
            return;
        }

        public bool BeginTransaction(TSchCommandType argCommandType)
        {
            // A second begin while one is open returns false and leaves the open transaction as it
            // is.
            if (inTransaction)
            {
                return false;
            }

            inTransaction = true;
            return true;
        }

        public virtual void StoreChanges()
        {
            // Clearing the flag is what lets the next BeginTransaction succeed; the override in
            // EngineObjectsCommandManager calls this after its own work.
            inTransaction = false;
        }

        public virtual void RevertChanges()
        {
            inTransaction = false;
        }

        protected IReadOnlyList<ISchDataObject> GetObjects()
        {
            return dataObjects;
        }
        #endregion
    }
}
