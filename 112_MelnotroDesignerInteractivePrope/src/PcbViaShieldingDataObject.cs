/*
 * Binds a via shielding object and its options to a property view. Initialize must run first,
 * because it fetches the options object and the template via that most properties read and write.
 * Each setter passes its value through CallDomainSetter and then raises a change notification
 * under the property's name. The constraint-area and rebuild flags live on the shielding object
 * itself, not on the options. CanApply checks these values together before shielding is applied,
 * and Dispose releases the options COM object.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using PCB;
using RT_PCB;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.DataHelpers;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// PCB Via Shielding via Template binding
    /// </summary>
    public class PcbViaShieldingDataObject : PcbViaTemplateBasedDataObject, IPcbViaShieldingDataObject
    {
        /// <summary>
        /// Null until Initialize has run, or if the parent's options are not
        /// IPCB_ViaShieldingOptions2. Released and cleared in Dispose.
        /// </summary>
        private IPCB_ViaShieldingOptions2 options;

        #region Constructors

        public PcbViaShieldingDataObject()
        {
        }

        /// <summary>
        /// The shielding object is passed to the base as an IPCB_Primitive; ParentObject casts it
        /// back and is null for any other type.
        /// </summary>
        public PcbViaShieldingDataObject(IPCB_ViaShieldingSU2 parentObject, IDataObjectHelper DataObjectHelper)
            : base((IPCB_Primitive)parentObject, DataObjectHelper)
        {
        }

        protected IPCB_ViaShieldingSU2 ParentObject => base.ParentObject as IPCB_ViaShieldingSU2;

        #endregion

        public override int ObjectId => 1103;

        protected override void Dispose(bool disposing)
        {
            // The options COM reference is released and cleared before the base disposes.
            ComObjectReleaser.ReleaseComObject(options);
            options = null;
            base.Dispose(disposing);
        }
        

        public override void Initialize()
        {
            // The base initializes first. If the parent is not a shielding object, the method
            // returns early and options stays null.
            base.Initialize();

            if (ParentObject == null)
                return;

            options = ParentObject.GetState_Options() as IPCB_ViaShieldingOptions2;
            // TemplateVia becomes null when no options were obtained.
            TemplateVia = options?.GetState_TemplateVia();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="applyImmediately"></param>
        /// <returns></returns>
        public bool EditArea(bool applyImmediately = true)
        {
            // With applyImmediately, the pre-process step runs before the area is defined. The
            // post-process step runs only when DefineConstraintArea succeeds; on failure the
            // method returns false without it.
            if (applyImmediately) 
                (ParentObject as IPCB_Primitive2).Import_FromUser_PreProcess();

            if (ParentObject.DefineConstraintArea())
            {
                if (applyImmediately) 
                    (ParentObject as IPCB_Primitive2).Import_FromUser_PostProcess();

                return true;
            }


            return false;
        }

        public override IDataObject GetAccumulateChangesProxy(bool isPlacing)
        {
            // No accumulating proxy is returned while placing; otherwise a new proxy wraps this
            // object.
            return isPlacing ? null : new PcbViaShieldingDataObjectAccumulateChangesProxy(this);
        }

        #region Const properties

        /// <summary>
        /// Each property here forwards to an options getter and setter, though some names differ:
        /// RowSpacing maps to RowStep, Grid to Step, AddShielding to AddCopper, AddClearanceCutout
        /// to AddPolyCutout and SelectedObjects to MultipleObjects.
        /// </summary>
        public int RowSpacing
        {
            get => GetRowSpacing();
            set => SetRowSpacing(value);
        }

        public bool Stagger
        {
            get => GetStagger();
            set => SetStagger(value);
        }

        public int Distance
        {
            get => GetDistance();
            set => SetDistance(value);
        }

        public int Grid
        {
            get => GetGrid();
            set => SetGrid(value);
        }

        public int RowCount
        {
            get => GetRowCount();
            set => SetRowCount(value);
        }

        public bool AddShielding
        {
            get => GetAddShielding();
            set => SetAddShielding(value);
        }

        public bool AddClearanceCutout
        {
            get => GetAddClearanceCutout();
            set => SetAddClearanceCutout(value);
        }

        public bool SelectedObjects
        {
            get => GetSelectedObjects();
            set => SetSelectedObjects(value);
        }

        public IPCB_Net TemplateViaNet
        {
            get => GetTemplateViaNet();
            set => SetTemplateViaNet(value);
        }

        public string TemplateViaNetName
        {
            get => GetTemplateViaNetName();
            set => SetTemplateViaNetName(value);
        }

        public override IPCB_Net Net
        {
            get => GetNet();
            set => SetNet(value);
        }

        /// <summary>
        /// Read-only count from the options object; it has no setter.
        /// </summary>
        public int ObjectsCount => GetObjectsCount();

        #endregion

        #region Set/Get properties
        /// <summary>
        /// EqualPitch maps to the options' KeepEqualViaPitch and IsInner to FillInnerArea.
        /// IsConstrainArea and NeedRebuild read the shielding object itself.
        /// </summary>
        public bool EqualPitch
        {
            get => GetEqualPitch();
            set => SetEqualPitch(value);
        }


        public int ViaPitch
        {
            get => GetViaPitch();
            set => SetViaPitch(value);
        }

        public bool IsInner
        {
            get => GetIsInner();
            set => SetIsInner(value);
        }

        public bool IsConstrainArea
        {
            get => GetIsConstrainArea();
            set => SetIsConstrainArea(value);
        }

        public bool NeedRebuild
        {
            get => GetNeedRebuild();
            set => SetNeedRebuild(value);
        }
        #endregion

        #region Set/Get methods
        
        private int GetRowSpacing()
        {
            return options.GetState_RowStep();
        }

        private void SetRowSpacing(int newValue)
        {
            // The notification name must match the property name exactly, or bound views will not
            // refresh; every setter below follows the same two steps.
            CallDomainSetter(val => options.SetState_RowStep(val), newValue);
            OnPropertyChanged("RowSpacing");
        }

        private bool GetStagger()
        {
            return options.GetState_Stagger();
        }

        private void SetStagger(bool newValue)
        {
            CallDomainSetter(val => options.SetState_Stagger(val), newValue);
            OnPropertyChanged("Stagger");
        }

        private int GetDistance()
        {
            return options.GetState_Distance();
        }

        private void SetDistance(int newValue)
        {
            CallDomainSetter(val => options.SetState_Distance(val), newValue);
            OnPropertyChanged("Distance");
        }

        private int GetGrid()
        {
            return options.GetState_Step();
        }

        private void SetGrid(int newValue)
        {
            CallDomainSetter(val => options.SetState_Step(val), newValue);
            OnPropertyChanged("Grid");
        }

        private int GetRowCount()
        {
            return options.GetState_RowCount();
        }

        private void SetRowCount(int newValue)
        {
            CallDomainSetter(val => options.SetState_RowCount(val), newValue);
            OnPropertyChanged("RowCount");
        }

        private bool GetAddShielding()
        {
            return options.GetState_AddCopper();
        }

        private void SetAddShielding(bool newValue)
        {
            CallDomainSetter(val => options.SetState_AddCopper(val), newValue);
            OnPropertyChanged("AddShielding");
        }

        private bool GetAddClearanceCutout()
        {
            return options.GetState_AddPolyCutout();
        }

        private void SetAddClearanceCutout(bool newValue)
        {
            CallDomainSetter(val => options.SetState_AddPolyCutout(val), newValue);
            OnPropertyChanged("AddClearanceCutout");
        }

        private bool GetSelectedObjects()
        {
            return options.GetState_MultipleObjects();
        }

        private void SetSelectedObjects(bool newValue)
        {
            CallDomainSetter(val => options.SetState_MultipleObjects(val), newValue);
            OnPropertyChanged("SelectedObjects");
        }

        private IPCB_Net GetTemplateViaNet()
        {
            return options.GetState_ViaNet();
        }

        private void SetTemplateViaNet(IPCB_Net newValue)
        {
            CallDomainSetter(val => options.SetState_ViaNet(val), newValue);
            OnPropertyChanged("TemplateViaNet");
        }

        private string GetTemplateViaNetName()
        {
            return options.GetState_ViaNetName();
        }

        private void SetTemplateViaNetName(string newValue)
        {
            CallDomainSetter(val => options.SetState_ViaNetName(val), newValue);
            OnPropertyChanged("TemplateViaNetName");
        }

        protected override string GetNetClassName()
        {
            // Uses the Net property, which reads the net from the options.
            return ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetClassNameForNet(Net, Board);
        }

        private int GetObjectsCount()
        {
            return options.GetState_ObjectCount();
        }

        /// <summary>
        /// Needs a net unless SelectedObjects is on, and needs a template via. With IsInner on and
        /// a template via net name set, that name must match the net's name by ordinal comparison;
        /// a null Net fails this check. Finally, the via pitch must be at least the hole size:
        /// pitch 20 with hole 12 passes, and pitch 10 fails.
        /// </summary>
        public bool CanApply()
        {
            if (!SelectedObjects && Net == null)
                return false;

            if (TemplateVia == null)
                return false;

            if (IsInner && TemplateViaNetName != null && !TemplateViaNetName.Equals(Net?.GetState_Name(), StringComparison.Ordinal))
                return false;

            return ViaPitch >= HoleSize;
        }

        private IPCB_Net GetNet()
        {
            return options.GetState_Net();
        }

        private void SetNet(IPCB_Net newValue)
        {
            CallDomainSetter(val => options.SetState_Net(val), newValue);
            OnPropertyChanged("Net");
        }
        #endregion

        private bool GetEqualPitch()
        {
            return options.GetState_KeepEqualViaPitch();
        }

        private void SetEqualPitch(bool newValue)
        {
            CallDomainSetter(val => options.SetState_KeepEqualViaPitch(val), newValue);
            OnPropertyChanged("EqualPitch");
        }
        
        private int GetViaPitch()
        {
            return options.GetState_ViaPitch();
        }

        private void SetViaPitch(int newValue)
        {
            CallDomainSetter(val => options.SetState_ViaPitch(val), newValue);
            OnPropertyChanged("ViaPitch");
        }

        private bool GetIsInner()
        {
            return options.GetState_FillInnerArea();
        }

        private void SetIsInner(bool newValue)
        {
            CallDomainSetter(val => options.SetState_FillInnerArea(val), newValue);
            OnPropertyChanged("IsInner");
        }

        public void AddTemplateLayerPair(IPCB_DrillLayerPair pcbLayerPair)
        {
            // Only the pair's low and high layers are passed on, not its type. The call bypasses
            // CallDomainSetter and raises no change notification.
            options.AddNewTemplateLayerPair(PcbLayerHelper.GetState_LowLayerV7(pcbLayerPair), PcbLayerHelper.GetState_HighLayerV7(pcbLayerPair));
        }

        public IPCB_DrillLayerPair GetTemplateLayerPair(int index)
        {
            return options.GetState_TemplateLayerPairByIndex(index);
        }

        public void ClearTemplateLayerPairs()
        {
            // Also bypasses CallDomainSetter and sends no notification; GetTemplateLayerPairsCount
            // reflects the change.
            options.ClearTemplateLayerPairs();
        }

        public int GetTemplateLayerPairsCount()
        {
            return options.GetState_TemplateLayerPairsCount();
        }

        private bool GetIsConstrainArea()
        {
            return ParentObject.GetState_IsConstraintArea();
        }

        private void SetIsConstrainArea(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_IsConstraintArea(val), newValue);
            OnPropertyChanged("IsConstrainArea");
        }

        private bool GetNeedRebuild()
        {
            return ParentObject.GetState_NeedRebuild();
        }

        private void SetNeedRebuild(bool newValue)
        {
            // The flag is stored on the shielding object, not in the options.
            CallDomainSetter(val => ParentObject.SetState_NeedRebuild(val), newValue);
            OnPropertyChanged("NeedRebuild");
        }

        /// <summary>
        /// Shielding objects always ask for the display mode to change while they are being placed.
        /// </summary>
        public override bool ShouldChangeDisplayModeWhenPlacing() => true;
    }
}
