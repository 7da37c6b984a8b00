/*
 * Binds a PCB stack object (a primitive with a hole and pad/via template links) to the interactive
 * properties panel. Getters read straight from the parent object's state. Setters route the write
 * through InvokeDomainMethod or CallDomainSetter and then raise OnPropertyChanged for the matching
 * property. Mask expansions live in one cache record that is read, changed in one field and
 * written back whole. Per-layer thermal relief calls are forwarded to a helper built at
 * construction, and ending a modification pushes a notification to the properties panel view
 * unless it happens inside a suspended modification.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Edp.Classes.Utils;
using Basic;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public abstract class PcbStackObjectDataObject :
        PcbPrimitiveWithLocationDataObject, IPcbThermalReliefDataObject,
        IPcbCustomReliefDataObject, ITemplateBasedDataObject, IHoleDataObject,
        IStackSolderMaskDataObject
    {
        /// <summary>
        /// A notification that carries only a code, so the properties panel view can be told to
        /// refresh without any extra payload.
        /// </summary>
        private class PcbViewNotificationNoParameter :  DXP.ViewNotification, PCBViewNotificationsInterface.IViewNotification_NoParameter
        {
            public PcbViewNotificationNoParameter(int argCode) : base(argCode) { }
        }

        /// <summary>
        /// Created by OnCreating from both constructors, so it is never null afterwards. When there
        /// is no parent object it is built from nulls.
        /// </summary>
        private ThermalRelieafDataObject thermalRelief;

        /// <summary>
        /// Location is read from and written to the parent stack object's own X/Y state, not stored
        /// in this data object.
        /// </summary>
        protected override int GetLocationX()
        {
            return ParentObject.GetState_XLocation();
        }
        protected override int GetLocationY()
        {
            return ParentObject.GetState_YLocation();
        }
        protected override void SetLocationX(int newValue)
        {
            ParentObject.SetState_XLocation(newValue);
        }
        protected override void SetLocationY(int newValue)
        {
            ParentObject.SetState_YLocation(newValue);
        }

        /// <summary>
        /// The getter returns a new wrapper on each read, or null when no template is linked. The
        /// setter unwraps the wrapped object; if that object is not an IPCB_PadViaTemplate, the
        /// cast gives null and null is what reaches SetTemplate.
        /// </summary>
        public PcbPadViaTemplateInterfaceWrapper PadViaTemplate
        {
            get => this.GetPadViaTemplate();
            set
            {
                var newTemplate = value.WrappedObject as IPCB_PadViaTemplate;
                SetTemplate(newTemplate);
            }
        }

        /// <summary>
        /// Null when the PCB interface offers no pad/via library manager.
        /// </summary>
        public string PadViaLibraryName => this.GetPadLibraryName();

        public int SolderMaskExpansionTop
        {
            get => GetSolderMaskExpansionTop();
            set => SetSolderMaskExpansionTop(value);
        }

        public bool UseSameExpansions
        {
            get => GetUseSameExpansions();
            set => SetUseSameExpansions(value);
        }

        public int SolderMaskExpansionBottom
        {
            get => GetSolderMaskExpansionBottom();
            set => SetSolderMaskExpansionBottom(value);
        }

        /// <summary>
        /// The library manager is held in a ComObjectReleaser, so its COM reference is released
        /// when the using block ends. Returns false instead of failing when no manager is
        /// available.
        /// </summary>
        public bool IsLinkedToLibrary
        {
        get
        {
                using (ComObjectReleaser libraryManagerReleaser = new ComObjectReleaser(BasePcbDataObject.PcbIntf.GetState_PadViaLibraryManager()))
                {
                    IPCB_PadViaLibraryManager padViaLibraryManager = libraryManagerReleaser.Object as IPCB_PadViaLibraryManager;
                    if (padViaLibraryManager == null)
                    {
                        return false;
                    }

                    return padViaLibraryManager.GetLinkedToLibrary(this.ParentObject as IPCB_Primitive);
            }
        }
        }

        public override int PasteMaskExpansion 
        {
            get => GetPasteMaskExpansion();
            set => SetPasteMaskExpansion(value);
        }

        /// <summary>
        /// The linked check runs inside the domain call. A primitive that is not linked to a
        /// library is left untouched.
        /// </summary>
        public void UnlinkFromTemplate()
        {
            InvokeDomainMethod(() =>
            {
                if (!IsLinkedToLibrary)
                {
                    return;
                }
                IPCB_Primitive primitive = this.ParentObject as IPCB_Primitive;
                Board.UnlinkFromTemplate(primitive);
            });
        }

        /// <summary>
        /// Returns null when the primitive has no template link, or when GetTemplate finds no
        /// template for the link's ID.
        /// </summary>
        protected PcbPadViaTemplateInterfaceWrapper GetPadViaTemplate()
        {
            IPCB_PadViaTemplate template = this.GetTemplate();
            if (template != null)
            {
                return new PcbPadViaTemplateInterfaceWrapper(template);
            }
            return null;
        }

        /// <summary>
        /// Uses the same release-on-exit pattern as IsLinkedToLibrary and returns null when no
        /// library manager exists.
        /// </summary>
        public string GetPadLibraryName()
        {
            using (ComObjectReleaser libraryManagerReleaser = new ComObjectReleaser(BasePcbDataObject.PcbIntf.GetState_PadViaLibraryManager()))
            {
                IPCB_PadViaLibraryManager padViaLibraryManager = libraryManagerReleaser.Object as IPCB_PadViaLibraryManager;
                if (padViaLibraryManager == null)
                {
                    return null;
                }
                IPCB_Primitive primitive = this.ParentObject as IPCB_Primitive;
                return padViaLibraryManager.GetLibraryName(primitive);
            }
        }

        private IPCB_PadViaLibrary GetPadViaLibrary()
        {
            IPCB_Primitive primitive = this.ParentObject as IPCB_Primitive;
            IPCB_PadViaLibrary library = this.Board.FindLinkedBoardLibrary(primitive);
            using (new ComObjectReleaser(library))
            {
                return library;
            }              
        }        

        #region SolderMaskExpansion
        /// <summary>
        /// Writes the whole cache and invalidates the parent's cache inside a single domain call.
        /// InvalidateCache comes after the write, so it applies to the values just stored.
        /// </summary>
        private void SetCache(TV7_PadCache newValue)
        {
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_Cache(newValue);
                ParentObject.InvalidateCache();
            });
        }

        private int GetSolderMaskExpansionTop()
        {
            return ParentObject.GetState_Cache().SolderMaskExpansion;
        }

        /// <summary>
        /// Read-modify-write: the current cache is fetched and only the top expansion is changed.
        /// The whole record is then written back, so the bottom, paste and separate-expansion
        /// values keep their present values.
        /// </summary>
        private void SetSolderMaskExpansionTop(int newValue)
        {
            TV7_PadCache cache = ParentObject.GetState_Cache();
            cache.SolderMaskExpansion = newValue;
            SetCache(cache);
            OnPropertyChanged(nameof(this.SolderMaskExpansionTop));
        }

        private int GetSolderMaskExpansionBottom()
        {
            return ParentObject.GetState_Cache().SolderMaskBottomExpansion;
        }

        private void SetSolderMaskExpansionBottom(int newValue)
        {
            TV7_PadCache cache = ParentObject.GetState_Cache();
            cache.SolderMaskBottomExpansion = newValue;
            SetCache(cache);
            OnPropertyChanged(nameof(this.SolderMaskExpansionBottom));
        }

        /// <summary>
        /// Stored inverted. Setting UseSameExpansions to true writes UseSeparateExpansions = false,
        /// and the getter negates it back to true.
        /// </summary>
        private bool GetUseSameExpansions()
        {
            return !ParentObject.GetState_Cache().UseSeparateExpansions;
        }

        private void SetUseSameExpansions(bool newValue)
        {
            TV7_PadCache cache = ParentObject.GetState_Cache();
            cache.UseSeparateExpansions = !newValue;
            SetCache(cache);
            OnPropertyChanged(nameof(this.UseSameExpansions));
        }

        private int GetPasteMaskExpansion()
        {
            return ParentObject.GetState_Cache().PasteMaskExpansion;
        }

        private void SetPasteMaskExpansion(int newValue)
        {
            TV7_PadCache cache = ParentObject.GetState_Cache();
            cache.PasteMaskExpansion = newValue;
            SetCache(cache);
            OnPropertyChanged(nameof(this.PasteMaskExpansion));
        }
        #endregion

        #region IPcbThermalReliefDataObject

        /// <summary>
        /// Writes go through InvokeDomainMethod, while reads such as GetThermalReliefData call the
        /// helper directly.
        /// </summary>
        public void SetThermalReliefData(TV7_Layer layer, RT_PCB.TPadViaThermalReliefData data)
        {
            InvokeDomainMethod(() => thermalRelief.SetThermalReliefData(layer, data));
        }

        public RT_PCB.TPadViaThermalReliefData GetThermalReliefData(TV7_Layer layer)
        {
            return thermalRelief.GetThermalReliefData(layer);
        }
        #endregion

        #region IPcbCustomReliefDataObject

        /// <summary>
        /// Overload with the parameters in the opposite order. It forwards to the layer-first
        /// version, so both interfaces share one write path.
        /// </summary>
        public void SetThermalReliefData(RT_PCB.TPadViaThermalReliefData thermalReliefData, TV7_Layer layer)
        {
            SetThermalReliefData(layer, thermalReliefData);
        }

        public bool GetIsCustomThermalRelief(TV7_Layer layer)
        {
            return thermalRelief.GetIsCustomThermalRelief(layer);
        }

        public void SetIsCustomThermalRelief(TV7_Layer layer, bool value)
        {
            InvokeDomainMethod(() => thermalRelief.SetIsCustomThermalRelief(layer, value));
        }

        /// <summary>
        /// Delegated as is. Any change made through the ref argument is not wrapped in a domain
        /// call here.
        /// </summary>
        public bool EditThremalReliefData(TV7_Layer layer,
            ref RT_PCB.TPadViaThermalReliefData thermalReliefData)
        {
            return thermalRelief.EditThremalReliefData(layer, ref thermalReliefData);
        }

        public bool IsEditingThremalReliefData
        {
            get { return thermalRelief.IsEditingThremalReliefData; }
        }

        /// <summary>
        /// The base modification ends first, so the panel is notified only after the changes have
        /// been committed.
        /// </summary>
        public override void EndModify()
        {
            base.EndModify();
            NotifyPropertiesView();
        }

        /// <summary>
        /// Ends the modification like EndModify but skips the properties panel notification.
        /// EndSuspendModify uses it for this reason.
        /// </summary>
        protected void EndModifyWithoutViewNotification()
        {
            base.EndModify();
        }

        /// <summary>
        /// Walks board, IPCB_Board2, server window, server document and the named view. Each step
        /// uses a null-conditional or as-cast, so a missing link ends the chain quietly and no
        /// notification is sent.
        /// </summary>
        private void NotifyPropertiesView()
        {
            RT_ClientServerInterface.IServerDocumentView propertiesPanelView = ((this.Board as PCBInterfaces.IPCB_Board2)?.GetState_ServerWindow() as RT_ClientServerInterface.IServerDocument)?.GetViewByName("PCBInteractivePropertiesPanelView");
            if (propertiesPanelView == null)
            {
                return;
            }
            propertiesPanelView.ReceiveNotification(new PcbViewNotificationNoParameter(4));
        }

        /// <summary>
        /// Acts only when the parent object implements IPCB_PolygonThermalRelief; otherwise the
        /// call does nothing.
        /// </summary>
        public void EditCustomRelief(TV7_Layer layer)
        {
            (this.ParentObject as RT_PCB.IPCB_PolygonThermalRelief)?.EditCustomReliefOnLayer(layer);
        }

        /// <summary>
        /// True only when custom relief is supported, the layer's relief is defined as custom and
        /// it connects to the plane with a relief. Any other connect style hides the edit option.
        /// </summary>
        public bool ShowEditCustomReliefInfo(TV7_Layer layer)
        {
            if (!PcbHelper.IsCustomThermalReliefSupported())
            {
                return false;
            }

            RT_PCB.TPadViaThermalReliefData reliefData = GetThermalReliefData(layer);
            return (reliefData.DefinedType == RT_PCB.TThermalReliefDefinedType.ThReliefDefined_Custom) &&
            (reliefData.ConnectStyle == RT_PCB.TPlaneConnectStyle.eReliefConnectToPlane);
        }
        /// <summary>
        /// Adds two conditions to ShowEditCustomReliefInfo: exactly one object must be selected and
        /// the layer must be a signal layer. If Board is null, the comparison with 1 sees null, so
        /// the method returns false.
        /// </summary>
        public bool CanEditCustomReliefInfo(TV7_Layer layer)
        {
            if (!ShowEditCustomReliefInfo(layer) || this.Board?.SelectedObjectsCount() != 1)
            {
                return false;
            }

            global::PCB.V7_Layer parentObjectLayer = new global::PCB.V7_Layer(layer);
            if (!parentObjectLayer.IsSignalLayer())
            {
                return false;
            }

            return true;
        }
        #endregion
        /// <summary>
        /// Outside dialog mode the suspended section is wrapped in BeginModify/EndModify.
        /// BeginModify opens before the base suspend, and the matching end closes after the base
        /// resume, so the two stay nested.
        /// </summary>
        public override void BeginSuspendModify()
        {
            if (DisplayMode != PropertiesPanelDisplayMode.DialogProperties)
            {
                BeginModify();
            }
            base.BeginSuspendModify();
        }
        /// <summary>
        /// Resumes the base first and then closes the outer modification. The variant without a
        /// panel notification is used here.
        /// </summary>
        public override void EndSuspendModify()
        {
            base.EndSuspendModify();
            if (DisplayMode != PropertiesPanelDisplayMode.DialogProperties)
            {
                EndModifyWithoutViewNotification();
            }
        }

        /// <summary>
        /// Returns null when the primitive has no template link. The link's COM reference is
        /// released once its template ID has been read, and the template is then looked up by that
        /// ID.
        /// </summary>
        public IPCB_PadViaTemplate GetTemplate()
        {
            IPCB_PadViaTemplateLink templateLink = this.ParentObject.GetState_TemplateLink();
            if (templateLink == null)
            {
                return null;
            }

            using (new ComObjectReleaser(templateLink))
            {
                string id = templateLink.GetState_TemplateID();
                return GetPadViaTemplateById(id);
            }
        }

        /// <summary>
        /// The default is no filter; derived types can override this to narrow the templates
        /// offered.
        /// </summary>
        public virtual PadViaTemplateFilter GetTemplateFilter()
        {
            return null;
        }

        /// <summary>
        /// Linking runs inside a domain call so it takes part in the current modification handling.
        /// </summary>
        public void SetTemplate(IPCB_PadViaTemplate template)
        {
            InvokeDomainMethod(() =>
            {
                IPCB_Primitive primitive = this.ParentObject as IPCB_Primitive;
                Board.LinkToTemplate(primitive, template);                
            });
            
        }

        /// <summary>
        /// With no parent object, OnCreating builds the thermal relief helper from nulls.
        /// </summary>
        public PcbStackObjectDataObject()
        {
            OnCreating();
        }
        /// <summary>
        /// The parent is handed to the base as an IPCB_Primitive. The ParentObject property below
        /// casts it back to a stack object.
        /// </summary>
        public PcbStackObjectDataObject(RT_PCB.IPCB_StackObject parentObject, IDataObjectHelper DataObjectHelper) : 
            base(parentObject as RT_PCB.IPCB_Primitive, DataObjectHelper)
        {
            OnCreating();
        }
        /// <summary>
        /// Hides the base property with a typed view. It yields null if the base parent is not an
        /// IPCB_StackObject.
        /// </summary>
        protected RT_PCB.IPCB_StackObject ParentObject
        {
            get => base.ParentObject as RT_PCB.IPCB_StackObject;
        }
        #region IHoleDataObject

        /// <summary>
        /// The hole size, tolerances and mode properties each pair a direct state read with a
        /// domain setter followed by a change notification.
        /// </summary>
        public int HoleSize
        {
            get => GetHoleSize();
            set => SetHoleSize(value);
        }

        public int HolePositiveTolerance
        {
            get => GetHolePositiveTolerance();
            set => SetHolePositiveTolerance(value);
        }

        public int HoleNegativeTolerance
        {
            get => GetHoleNegativeTolerance();
            set => SetHoleNegativeTolerance(value);
        }

        public RT_PCB.TPadMode Mode
        {
            get => GetMode();
            set => SetMode(value);
        }
        #endregion
        #region IStackSolderMaskDataObject    

        /// <summary>
        /// Whether the solder mask expansion is measured from the hole edge, read from and written
        /// to the parent's state.
        /// </summary>
        public bool SolderMaskExpansionFromHoleEdge
        {
            get => GetSolderMaskExpansionFromHoleEdge();
            set => SetSolderMaskExpansionFromHoleEdge(value);
        }
        #endregion

        #region IPrimitiveSolderMaskDataObject

        /// <summary>
        /// The tenting and test-point flags are stored on the IPCB_Primitive side of the parent, so
        /// their accessors cast before calling state methods.
        /// </summary>
        public bool IsTentingBottom
        {

            get => GetIsTentingBottom();
            set => SetIsTentingBottom(value);

        }

        public bool IsTentingTop
        {

            get => GetIsTentingTop();

            set => SetIsTentingTop(value);

        }

        public bool IsFabricationTestPointTop
        {
            get => GetIsFabricationTestPointTop();
            set => SetIsFabricationTestPointTop(value);
        }

        public bool IsFabricationTestPointBottom
        {
            get => GetIsFabricationTestPointBottom();
            set => SetIsFabricationTestPointBottom(value);
        }

        public bool IsAssemblyTestPointTop
        {

            get => GetIsAssemblyTestPointTop();

            set => SetIsAssemblyTestPointTop(value);
        }

        public bool IsAssemblyTestPointBottom
        {
            get => GetIsAssemblyTestPointBottom();

            set => SetIsAssemblyTestPointBottom(value);
        }
        #endregion
        /// <summary>
        /// The helper receives the primitive and the board that primitive belongs to. With no
        /// parent object, both arguments are null.
        /// </summary>
        private void OnCreating()
        {
            if (this.ParentObject != null)
            {
                IPCB_Primitive primitive = this.ParentObject as IPCB_Primitive;
                thermalRelief = new ThermalRelieafDataObject( primitive.GetState_Board(), primitive);
            }
            else
            {
                thermalRelief = new ThermalRelieafDataObject(null, null);
            }
        }

        #region IHoleDataObject
        private int GetHoleSize()
        {
            return ParentObject.GetState_HoleSize();
        }

        /// <summary>
        /// CallDomainSetter applies the value through the lambda. The property change is raised
        /// afterwards, so listeners read the stored value.
        /// </summary>
        private void SetHoleSize(int newValue)
        {
            this.CallDomainSetter<int>(
                val => { ParentObject.SetState_HoleSize(val); }, newValue);
            OnPropertyChanged(nameof(HoleSize));
        }

        private int GetHolePositiveTolerance()
        {
            return ParentObject.GetState_HolePositiveTolerance();
        }

        private void SetHolePositiveTolerance(int newValue)
        {
            this.CallDomainSetter<int>(
               val => { ParentObject.SetState_HolePositiveTolerance(val); }, newValue);
            OnPropertyChanged(nameof(HolePositiveTolerance));
        }

        private int GetHoleNegativeTolerance()
        {
            return ParentObject.GetState_HoleNegativeTolerance();
        }

        private void SetHoleNegativeTolerance(int newValue)
        {
            this.CallDomainSetter<int>(
               val => { ParentObject.SetState_HoleNegativeTolerance(val); }, newValue);
            OnPropertyChanged(nameof(HoleNegativeTolerance));
        }

        private RT_PCB.TPadMode GetMode()
        {
            return ParentObject.GetState_Mode();
        }

        private void SetMode(RT_PCB.TPadMode newValue)
        {
            this.CallDomainSetter<RT_PCB.TPadMode>(
               val => { ParentObject.SetState_Mode(val); }, newValue);
            OnPropertyChanged(nameof(Mode));
        }
        #endregion IHoleDataObject

        #region IStackSolderMaskDataObject

        /// <summary>
        /// Read straight from the parent's state, without a domain call.
        /// </summary>
        private bool GetSolderMaskExpansionFromHoleEdge()
        {
            return ParentObject.GetState_SolderMaskExpansionFromHoleEdge();
        }

        private void SetSolderMaskExpansionFromHoleEdge(bool newValue)
        {
            this.CallDomainSetter<bool>(
                val => { ParentObject.SetState_SolderMaskExpansionFromHoleEdge(val); }, newValue);
            OnPropertyChanged(nameof(SolderMaskExpansionFromHoleEdge));
        }

        #endregion
        #region IPrimitiveSolderMaskDataObject
        /// <summary>
        /// Each flag getter reads the parent's state directly. Each setter uses CallDomainSetter
        /// followed by OnPropertyChanged, like the hole setters.
        /// </summary>
        private bool GetIsTentingBottom()
        {
            return (this.ParentObject as IPCB_Primitive).GetState_IsTenting_Bottom();

        }

        private void SetIsTentingBottom(bool newValue)
        {
            this.CallDomainSetter<bool>(
                val => { (this.ParentObject as IPCB_Primitive).SetState_IsTenting_Bottom(val); }, newValue);
            OnPropertyChanged(nameof(IsTentingBottom));
        }

        private bool GetIsTentingTop()
        {
            return (this.ParentObject as IPCB_Primitive).GetState_IsTenting_Top();

        }

        private void SetIsTentingTop(bool newValue)
        {
            this.CallDomainSetter<bool>(
                val => { (this.ParentObject as IPCB_Primitive).SetState_IsTenting_Top(val); }, newValue);
            OnPropertyChanged(nameof(IsTentingTop));
        }

        private bool GetIsFabricationTestPointTop()
        {

            return (this.ParentObject as IPCB_Primitive).GetState_IsTestPoint_Top();

        }

        private void SetIsFabricationTestPointTop(bool newValue)
        {
            this.CallDomainSetter<bool>(
                val => { (this.ParentObject as IPCB_Primitive).SetState_IsTestPoint_Top(val); }, newValue);
            OnPropertyChanged(nameof(IsFabricationTestPointTop));
        }

        private bool GetIsFabricationTestPointBottom()
        {

            return (this.ParentObject as IPCB_Primitive).GetState_IsTestPoint_Bottom();

        }

        /// <summary>
        /// Has no access modifier, so it is private like the other setters.
        /// </summary>
        void SetIsFabricationTestPointBottom(bool newValue)
        {
            this.CallDomainSetter<bool>(
                val => { (this.ParentObject as IPCB_Primitive).SetState_IsTestPoint_Bottom(val); }, newValue);
            OnPropertyChanged(nameof(IsFabricationTestPointBottom));
        }

        private bool GetIsAssemblyTestPointTop()
        {

            return (this.ParentObject as IPCB_Primitive).GetState_IsAssyTestPoint_Top();

        }

        void SetIsAssemblyTestPointTop(bool newValue)
        {
            this.CallDomainSetter<bool>(
                val => { (this.ParentObject as IPCB_Primitive).SetState_IsAssyTestPoint_Top(val); }, newValue);
            OnPropertyChanged(nameof(IsAssemblyTestPointTop));
        }

        private bool GetIsAssemblyTestPointBottom()
        {
            return (this.ParentObject as IPCB_Primitive).GetState_IsAssyTestPoint_Bottom();

        }

        void SetIsAssemblyTestPointBottom(bool newValue)
        {
            this.CallDomainSetter<bool>(
                val => { (this.ParentObject as IPCB_Primitive).SetState_IsAssyTestPoint_Bottom(val); }, newValue);
            OnPropertyChanged(nameof(IsAssemblyTestPointBottom));
        }
        #endregion
    }
}
