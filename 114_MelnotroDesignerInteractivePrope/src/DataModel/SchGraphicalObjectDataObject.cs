/*
 * Wraps a schematic graphical object so that edits to its properties run inside a transaction and
 * are bracketed by robot begin-modify and end-modify messages. Each InvokeDomainMethod overload
 * opens a transaction, then sends begin-modify, invalidates and pre-processes the target, and runs
 * the edit. In finally blocks it then post-processes, invalidates and sends end-modify (or a
 * canceled message), and closes the transaction last. Opening and closing a transaction also wrap
 * a process-control PreProcess/PostProcess pair. X and Y turn an absolute coordinate into a
 * relative move, and robot messages are skipped entirely while IsEmbeddedProperties is set.
 */
using SCHInterfaces;
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Core;
using Rt_Schematic;
using Melnotro.Edp.Classes.Utils;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
	public abstract class SchGraphicalObjectDataObject : SchBasicContainerDataObject, ILocationDataObject, IDataObject
	{
        #region Update

        /// <summary>
        /// Begin-modify goes out before invalidation and pre-processing, the reverse of the order
        /// used in AfterInvokeDomainMethod, so the notifications bracket all work on the object.
        /// </summary>
        void BeforeInvokeDomainMethod(ISch_BasicContainer schBasicContainer)
        {
            SendRobotMessage(schBasicContainer, SchMessageID.eMessage_BeginModify);
            (schBasicContainer as ISch_GraphicalObject)?.GraphicallyInvalidate();
            schBasicContainer?.PreProcess_Import_FromUser();
        }

        /// <summary>
        /// When canceled, only the canceled message is sent, with no post-processing, invalidation
        /// or end-modify. A null schDocument skips only the document invalidation.
        /// </summary>
        void AfterInvokeDomainMethod(ISch_BasicContainer schBasicContainer, ISch_Document schDocument, bool canceled = false)
        {
            if (canceled)
            {
                SendRobotMessage(schBasicContainer, SchMessageID.eMessage_Canceled);
                return;
            }

            schBasicContainer?.PostProcess_Import_FromUser();
            (schBasicContainer as ISch_GraphicalObject)?.GraphicallyInvalidate();
            schDocument?.GraphicallyInvalidate();

            SendRobotMessage(schBasicContainer, SchMessageID.eMessage_EndModify);
        }

        /// <summary>
        /// Returns without a transaction when nothing is wrapped. The inner finally runs the
        /// after-steps even if method throws, and the outer finally closes the transaction even if
        /// those after-steps throw.
        /// </summary>
        public override void InvokeDomainMethod(Action method)
        {
            if (ParentObject == null)
            {
                return;
            }

            BeginTransaction();
            try
            {
                BeforeInvokeDomainMethod(ParentObject);
                try
                {
                    method();
                }
                finally
                {
                    var schDoc = ParentObject?.GetState_OwnerSchDocument();
                    // The owner is passed on for invalidation only when its object id is
                    // eSchDocument. Any other kind of owner becomes null, so only the object
                    // itself is invalidated.
                    if (schDoc?.GetState_ObjectId() != TObjectId.eSchDocument)
                    {
                        schDoc = null;
                    }
                    AfterInvokeDomainMethod(ParentObject, schDoc);
                }
            }
            finally
            {
                EndTransaction();
            }
        }

        /// <summary>
        /// Writes a value to a child of the wrapped object, such as its designator, inside that
        /// child's own modification.
        /// </summary>
        protected void WrapAndCallDomainSetter(ISch_BasicContainer target, Action<object> setter, object value)
        {
            // Goes through the ISch_BasicContainer overload, so the messages and
            // pre/post-processing apply to target rather than to the wrapped object.
            InvokeDomainMethod(target, () => setter(value));
        }

        /// <summary>
        /// Same sequence as the parameterless overload, but on the given container, and it never
        /// invalidates the owning document.
        /// </summary>
        public void InvokeDomainMethod(ISch_BasicContainer parentObject, Action method)
        {
            if (parentObject == null)
            {
                return;
            }

            BeginTransaction();
            try
            {
                BeforeInvokeDomainMethod(parentObject);
                try
                {
                    method();
                }
                finally
                {
                    AfterInvokeDomainMethod(parentObject, null);
                }
            }
            finally
            {
                EndTransaction();
            }
        }

        /// <summary>
        /// A false return from method counts as canceled and leads to a canceled message instead of
        /// end-modify. If method throws, canceled stays false and the normal end-modify path runs.
        /// </summary>
        public void InvokeDomainMethod(ISch_GraphicalObject parentObject, Func<bool> method)
        {
            if (parentObject == null)
            {
                return;
            }

            BeginTransaction();
            try
            {
                BeforeInvokeDomainMethod(parentObject);
                var canceled = false;
                try
                {
                    canceled = !method();
                }
                finally
                {
                    AfterInvokeDomainMethod(parentObject, null, canceled);
                }
            }
            finally
            {
                EndTransaction();
            }
        }

        /// <summary>
        /// parentObjects must not be null. An empty list returns before any transaction opens.
        /// Every object gets its before-steps ahead of the single call to method, and its
        /// after-steps once method is done.
        /// </summary>
        public void InvokeDomainMethod(IList<ISch_GraphicalObject> parentObjects, Action method)
        {
            if (parentObjects.Count == 0)
            {
                return;
            }

            BeginTransaction();
            try
            {
                foreach (var parentObject in parentObjects)
                {
                    BeforeInvokeDomainMethod(parentObject);
                }

                try
                {
                    method();
                }
                finally
                {
                    foreach (var parentObject in parentObjects)
                    {
                        AfterInvokeDomainMethod(parentObject, null);
                    }
                }
            }
            finally
            {
                EndTransaction();
            }
        }
        #endregion

        /// <summary>
        /// Passing null as prim makes the first message fall back to ParentObject, so the wrapped
        /// object is notified before each listed object. The list is not checked for emptiness.
        /// </summary>
        protected void InvokeSourceChangeAction(IList<ISch_GraphicalObject> parentObjects, Action action)
        {
            BeginTransaction();
            try
            {
                SendRobotMessage(SchMessageID.eMessage_BeginModify, null);
                foreach (var parentObject in parentObjects)
                {
                    SendRobotMessage(parentObject as ISch_BasicContainer, SchMessageID.eMessage_BeginModify);
                }
                action();
            }
            finally
            {
                foreach (var parentObject in parentObjects)
                {
                    SendRobotMessage(parentObject as ISch_BasicContainer, SchMessageID.eMessage_EndModify);
                }
                SendRobotMessage(SchMessageID.eMessage_EndModify, null);
                EndTransaction();
            }
        }

        #region Support

        /// <summary>
        /// Per-update calls do nothing; only group updates open and close a transaction.
        /// </summary>
        public override void BeginUpdate()
        {
        }

        public override void EndUpdate()
        {
        }

        public override void BeginGroupUpdate()
        {
            BeginTransaction();
        }

        public override void EndGroupUpdate()
        {
            EndTransaction();
        }
        #endregion

        #region Properties

        public int X
        {
            get { return GetX(); }
            set { SetX(value); }
        }
        public int Y
        {
            get { return GetY(); }
            set { SetY(value); }
        }
        #endregion

        #region Methods

        #region X
        private int GetX()
        {
            return ParentObject.GetState_Location().X;
        }

        /// <summary>
        /// The delta is taken from the current X inside the transaction. For example, X = 100 and
        /// newValue = 150 gives MoveByXY(50, 0). PropertyChanged is raised even when the value is
        /// unchanged.
        /// </summary>
        private void SetX(int newValue)
        {
            InvokeDomainMethod(() =>
            {
                var dx = newValue - X;
                var dy = 0;
                (ParentObject as IGraphicalObject).MoveByXY(dx, dy);
            });
            OnPropertyChanged(nameof(X));
        }
        #endregion


        #region Y
        private int GetY()
        {
            return ParentObject.GetState_Location().Y;
        }

        /// <summary>
        /// For example, Y = 40 and newValue = 10 gives dy = -30, so the object moves by (0, -30).
        /// </summary>
        private void SetY(int newValue)
        {
            InvokeDomainMethod(() =>
            {
                var dx = 0;
                var dy = newValue - Y;
                (ParentObject as IGraphicalObject).MoveByXY(dx, dy);
            });
            OnPropertyChanged(nameof(Y));
        }
        #endregion

        #endregion

        #region Helpers

        /// <summary>
        /// Null when nothing is wrapped or when the owner is not an ISch_Lib.
        /// </summary>
        protected ISch_Lib OwnerSchLibrary => ParentObject?.GetState_OwnerSchDocument() as ISch_Lib;

        /// <summary>
        /// The base begins first and PreProcess follows, while DoEndTransaction runs PostProcess
        /// before the base end, so the two calls nest properly.
        /// </summary>
        protected override void DoBeginTransaction()
        {
            base.DoBeginTransaction();

            // The matching PostProcess in DoEndTransaction uses the same null check as this call.
            SchProcessControl?.PreProcess(null, null);
        }

        protected override void DoEndTransaction()
        {
            SchProcessControl?.PostProcess(null, null);

            base.DoEndTransaction();
        }

        /// <summary>
        /// Uses ParentObject when prim is null, and sends nothing if that is also null.
        /// </summary>
        protected void SendRobotMessage(ushort messageId, ISch_GraphicalObject prim = null)
        {
            var pPrim = prim ?? ParentObject;
            if (IsEmbeddedProperties || pPrim == null)
            {
                return;
            }

            SendRobotMessage(pPrim, messageId);
        }

        /// <summary>
        /// The robot manager is fetched on every call, and the using block releases it even if
        /// SendMessage throws. source may be null, because callers pass the results of as-casts.
        /// </summary>
        protected void SendRobotMessage(ISch_BasicContainer source, ushort messageId)
        {
            if (IsEmbeddedProperties)
            {
                return;
            }

            var robotManager = SchIntf.GetState_RobotManager();
            using (new ComObjectReleaser(robotManager))
            {
                robotManager.SendMessage(source, null, messageId, null);
            }
            
        }
        #endregion

        /// <summary>
        /// Without a Document, UniqueId stays as it is. Otherwise the value goes through the
        /// UniqueId setter, which raises PropertyChanged.
        /// </summary>
        public void GenerateUniqueId()
        {
            if (Document == null) return;

            UniqueId = Document.GenerateUniqueID();
        }

        public SchGraphicalObjectDataObject()
        {

        }

        public SchGraphicalObjectDataObject(ISch_GraphicalObject parentObject, IDataObjectHelper DataObjectHelper) 
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Hides the base property and gives null when the wrapped object is not an
        /// ISch_GraphicalObject, which makes the null-guarded methods return early.
        /// </summary>
        protected new ISch_GraphicalObject ParentObject
        {
            get { return base.ParentObject as ISch_GraphicalObject; }
        }

        public uint Color
        {
            get { return GetColor(); }
            set { SetColor(value); }
        }
        public uint AreaColor
        {
            get { return GetAreaColor(); }
            set { SetAreaColor(value); }
        }
        public bool Locked
        {
            get { return GetLocked(); }
            set { SetLocked(value); }
        }
        public string UniqueId
        {
            get { return GetUniqueId(); }
            set { SetUniqueId(value); }
        }
        #region Color
        private uint GetColor()
        {
            return ParentObject.GetState_Color();
        }
        /// <summary>
        /// The new value goes to the object through CallDomainSetter, and the change notification
        /// is raised afterwards. AreaColor, Locked and UniqueId follow the same pattern.
        /// </summary>
        private void SetColor(uint newValue)
        {
            this.CallDomainSetter<uint>((val) =>
            {
                ParentObject.SetState_Color(val);
            }, newValue);

            OnPropertyChanged(nameof(Color));
        }
        #endregion
        #region AreaColor
        private uint GetAreaColor()
        {
            return ParentObject.GetState_AreaColor();
        }
        private void SetAreaColor(uint newValue)
        {
            this.CallDomainSetter<uint>((val) =>
            {
                ParentObject.SetState_AreaColor(val);
            }, newValue);

            OnPropertyChanged(nameof(AreaColor));
        }
        #endregion
        #region Locked
        /// <summary>
        /// Reads the graphical lock flag of the object.
        /// </summary>
        private bool GetLocked()
        {
            return ParentObject.GetState_GraphicallyLocked();
        }
        private void SetLocked(bool newValue)
        {
            this.CallDomainSetter<bool>((val) =>
            {
                ParentObject.SetState_GraphicallyLocked(val);
            }, newValue);

            OnPropertyChanged(nameof(Locked));
        }
        #endregion
        #region UniqueId
        private string GetUniqueId()
        {
            return ParentObject.GetState_UniqueId();
        }
        private void SetUniqueId(string newValue)
        {
            this.CallDomainSetter<string>((val) =>
            {
                ParentObject.SetState_UniqueId(val);
            }, newValue);

            OnPropertyChanged(nameof(UniqueId));
        }
        #endregion
    }
}
