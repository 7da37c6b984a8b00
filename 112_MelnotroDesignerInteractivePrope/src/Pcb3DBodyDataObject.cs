/*
 * Presents a PCB component body as a bindable data object for property editing. Getters read
 * values from the wrapped body or from its 3D model, and setters pass changes through
 * CallDomainSetter or InvokeDomainMethod, then raise a property-changed notification. Model values
 * (rotations, model standoff, sphere and cylinder sizes, source, file name and vault GUIDs) are
 * fetched from ParentObject.GetModel() again on every access, and each use sits inside a
 * ComObjectReleaser scope. With no model, getters return defaults and setters leave the model
 * alone. Location maps onto the body's snap point, and changing the model type saves and restores
 * the generic override colour through a field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using Basic;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    public class Pcb3DBodyDataObject : PcbPrimitiveWithLocationDataObject, IVaultItemRevision, IPcb3dBodyOwner
    {
        #region Collection Properties

        /// <summary>
        /// Computed again on every read, so each access builds a new list from the board's current
        /// layers.
        /// </summary>
        public IEnumerable<PcbLayerWrapper> Layers => GetLayers();

        /// <summary>
        /// Gets the board's mechanical layers, filters them with ApplyValidLayerSet using the
        /// parent body as a layer restriction, and wraps each remaining layer with its name, colour
        /// and route-tool-path flag.
        /// </summary>
        private IEnumerable<PcbLayerWrapper> GetLayers()
        {
            var layers = new List<PcbLayerWrapper>();
            var helperService = ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService;
            var mechLayers = helperService.GetMechanicalLayers(Board);
            // The `as` cast yields null if the parent body is not an IPCB_LayerRestriction, and
            // that null is passed straight to the filter.
            var fullLayerSet = helperService.ApplyValidLayerSet(mechLayers, ParentObject as PCBInterfaces.IPCB_LayerRestriction);

            foreach (var layerObject in fullLayerSet)
            {
                // Each layer object gets its own releaser scope, which ends once its data has been
                // copied into the wrapper.
                using (new ComObjectReleaser(layerObject))
                {
                    var layer = layerObject.V7_LayerID();

                    layers.Add(new PcbLayerWrapper(layer,
                                                   layerObject.GetState_LayerName(),
                                                   ColorUtils.PcbColorToColor(layer.LayerColor()),
                                                   LayerHelper.IsRouteToolPathLayer(layer, Board)));
                }
            }

            return layers;
        }

        /// <summary>
        /// Created in OnCreating during construction and disposed in Dispose.
        /// </summary>
        public Pcb3DBodySnapPointsWrapper SnapPoints { get; private set; }

        #endregion


        #region Custom Properties

        public int TextureCenterX
        {
            get => GetTextureCenterX();
            set => SetTextureCenterX(value);
        }

        /// <summary>
        /// Falls back to 90 only when SystemOptions is null, because the `?.` then yields null; a
        /// value read from the options is used as it is.
        /// </summary>
        public double RotationStep => SystemOptions?.GetState_RotationStep() ?? 90;

        public int TextureCenterY
        {
            get => GetTextureCenterY();
            set => SetTextureCenterY(value);
        }

        public int TextureSizeX
        {
            get => GetTextureSizeX();
            set => SetTextureSizeX(value);
        }

        public int TextureSizeY
        {
            get => GetTextureSizeY();
            set => SetTextureSizeY(value);
        }

        public int CylinderRadius
        {
            get => GetCylinderRadius();
            set => SetCylinderRadius(value);
        }

        public int CylinderHeight
        {
            get => GetCylinderHeight();
            set => SetCylinderHeight(value);
        }

        public int SphereRadius
        {
            get => GetSphereRadius();
            set => SetSphereRadius(value);
        }

        public double RotationX
        {
            get => GetRotationX();
            set => SetRotationX(value);
        }

        public double RotationY
        {
            get => GetRotationY();
            set => SetRotationY(value);
        }

        public double RotationZ
        {
            get => GetRotationZ();
            set => SetRotationZ(value);
        }

        public int StandoffHeight
        {
            get => GetStandoffHeight();
            set => SetStandoffHeight(value);
        }

        private int GetStandoffHeight()
        {
            return ParentObject.GetStandoffHeight();
        }

        /// <summary>
        /// Returns early when the value is unchanged, so no domain call or notification happens for
        /// a repeated value.
        /// </summary>
        private void SetStandoffHeight(int newValue)
        {
            if (newValue == StandoffHeight)
            {
                return;
            }

            CallDomainSetter(val => { ParentObject.SetStandoffHeight(val); }, newValue);

            OnPropertyChanged(nameof(StandoffHeight));
        }

        // model state is double
        private double GetRotationX()
        {
            var model = ParentObject.GetModel();
            if (model == null)
            {
                return 0.0;
            }

            using (new ComObjectReleaser(model))
            {
                model.GetState(out var xr, out _, out _, out _);
                return xr;
            }
        }

        /// <summary>
        /// The early return triggers only on an exactly equal value: a difference below
        /// Double.Epsilon can only be zero.
        /// </summary>
        private void SetRotationX(double newValue)
        {
            if (Math.Abs(newValue - RotationX) < Double.Epsilon)
            {
                return;
            }

            InvokeDomainMethod(() =>
            {
                var model = ParentObject.GetModel();
                if (model == null)
                {
                    return;
                }

                using (new ComObjectReleaser(model))
                {
                    // Read-modify-write: the other two rotations and the standoff are read back
                    // and passed through unchanged, so only X changes. Writing constants here
                    // would overwrite them.
                    model.GetState(out _, out var yr, out var zr, out var standoff);
                    model.SetState(newValue, yr, zr, standoff);
                }
            });

            // Raised even if the model was null and nothing was written.
            OnPropertyChanged(nameof(RotationX));
        }

        // model state is double
        private double GetRotationY()
        {
            var model = ParentObject.GetModel();
            if (model == null)
            {
                return 0.0;
            }

            using (new ComObjectReleaser(model))
            {
                model.GetState(out double _, out var yr, out double _, out int _);
                return yr;
            }
        }

        /// <summary>
        /// Same read-modify-write pattern as SetRotationX, with Y as the replaced value.
        /// </summary>
        private void SetRotationY(double newValue)
        {
            if (Math.Abs(newValue - RotationY) < Double.Epsilon)
            {
                return;
            }

            InvokeDomainMethod(() =>
            {
                var model = ParentObject.GetModel();
                if (model == null)
                {
                    return;
                }

                using (new ComObjectReleaser(model))
                {
                    model.GetState(out var xr, out _, out var zr, out var standoff);
                    model.SetState(xr, newValue, zr, standoff);
                }
            });

            OnPropertyChanged(nameof(RotationY));
        }

        // model state is double
        private double GetRotationZ()
        {
            var model = ParentObject.GetModel();
            if (model == null)
            {
                return 0.0;
            }

            using (new ComObjectReleaser(model))
            {
                model.GetState(out double _, out double _, out double zr, out int _);
                return zr;
            }
        }

        /// <summary>
        /// Same read-modify-write pattern as SetRotationX, with Z as the replaced value.
        /// </summary>
        private void SetRotationZ(double newValue)
        {
            if (Math.Abs(newValue - RotationZ) < Double.Epsilon)
            {
                return;
            }

            InvokeDomainMethod(() =>
            {
                var model = ParentObject.GetModel();
                if (model == null)
                {
                    return;
                }

                using (new ComObjectReleaser(model))
                {
                    model.GetState(out var xr, out var yr, out _, out var standoff);
                    model.SetState(xr, yr, newValue, standoff);
                }
            });

            OnPropertyChanged(nameof(RotationZ));
        }

        /// <summary>
        /// Returns 0 when there is no model or when the model is not a sphere, because the `as`
        /// cast then gives null.
        /// </summary>
        private int GetSphereRadius()
        {
            var sphereModel = ParentObject.GetModel() as PCBInterfaces.IPCB_ModelProperties_Sphere;
            if (sphereModel == null)
            {
                return 0;
            }

            using (new ComObjectReleaser(sphereModel))
            {
                return sphereModel.GetState_Radius();
            }
        }

        /// <summary>
        /// Has no equality check, so every assignment goes through the domain call and raises a
        /// notification.
        /// </summary>
        private void SetSphereRadius(int newValue)
        {
            InvokeDomainMethod(() =>
            {
                var sphereModel = ParentObject.GetModel() as PCBInterfaces.IPCB_ModelProperties_Sphere;
                if (sphereModel == null)
                {
                    return;
                }

                using (new ComObjectReleaser(sphereModel))
                    sphereModel.SetState_Radius(newValue);

                // The model is rebuilt after the radius is written. A non-sphere model returns
                // earlier and is not rebuilt.
                ParentObject.RecreateModel();
            });

            OnPropertyChanged(nameof(SphereRadius));
        }

        /// <summary>
        /// The pattern match gives 0 for a missing or non-cylinder model.
        /// </summary>
        private int GetCylinderRadius()
        {
            if (!(ParentObject.GetModel() is PCBInterfaces.IPCB_ModelProperties_Cylinder cylinderModel))
            {
                return 0;
            }

            using (new ComObjectReleaser(cylinderModel))
            {
                return cylinderModel.GetState_Radius();
            }
        }

        /// <summary>
        /// Writes the radius, then rebuilds the model. Skips both when the model is not a cylinder,
        /// but still raises the notification.
        /// </summary>
        private void SetCylinderRadius(int newValue)
        {
            InvokeDomainMethod(() =>
            {
                if (!(ParentObject.GetModel() is PCBInterfaces.IPCB_ModelProperties_Cylinder cylinderModel))
                {
                    return;
                }

                using (new ComObjectReleaser(cylinderModel))
                {
                    cylinderModel.SetState_Radius(newValue);
                }

                ParentObject.RecreateModel();
            });

            OnPropertyChanged(nameof(CylinderRadius));
        }

        private int GetCylinderHeight()
        {
            if (!(ParentObject.GetModel() is PCBInterfaces.IPCB_ModelProperties_Cylinder cylinderModel))
            {
                return 0;
            }

            using (new ComObjectReleaser(cylinderModel))
            {
                return cylinderModel.GetState_Height();
            }
        }

        /// <summary>
        /// Same flow as SetCylinderRadius, applied to the cylinder height.
        /// </summary>
        private void SetCylinderHeight(int newValue)
        {
            InvokeDomainMethod(() =>
            {
                if (!(ParentObject.GetModel() is PCBInterfaces.IPCB_ModelProperties_Cylinder cylinderModel))
                {
                    return;
                }

                using (new ComObjectReleaser(cylinderModel))
                {
                    cylinderModel.SetState_Height(newValue);
                }

                ParentObject.RecreateModel();
            });

            OnPropertyChanged(nameof(CylinderHeight));
        }

        private int GetTextureCenterX()
        {
            return ParentObject.GetTextureCenter().x;
        }

        /// <summary>
        /// Builds a full point from the new X and the current Y, because the body only accepts the
        /// centre as one point. The notification raised is for TextureCenter, not TextureCenterX.
        /// </summary>
        private void SetTextureCenterX(int newValue)
        {
            SetTextureCenter(new TCoordPoint { x = newValue, y = GetTextureCenterY() });
        }

        private int GetTextureCenterY()
        {
            return ParentObject.GetTextureCenter().y;
        }

        /// <summary>
        /// Mirror of SetTextureCenterX: keeps the current X and replaces Y.
        /// </summary>
        private void SetTextureCenterY(int newValue)
        {
            SetTextureCenter(new TCoordPoint { x = GetTextureCenterX(), y = newValue });
        }

        private int GetTextureSizeX()
        {
            return ParentObject.GetTextureSize().x;
        }

        /// <summary>
        /// Keeps the current Y size and replaces X, then passes the whole size point through
        /// SetTextureSize.
        /// </summary>
        private void SetTextureSizeX(int newValue)
        {
            SetTextureSize(new TCoordPoint { x = newValue, y = GetTextureSizeY() });
        }

        private int GetTextureSizeY()
        {
            return ParentObject.GetTextureSize().y;
        }

        /// <summary>
        /// Keeps the current X size and replaces Y.
        /// </summary>
        private void SetTextureSizeY(int newValue)
        {
            SetTextureSize(new TCoordPoint { x = GetTextureSizeX(), y = newValue });
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// embed defaults to true; the ModelFileName setter passes its own value.
        /// </summary>
        public void LoadModelFromFile(string fileName, bool embed = true)
        {
            InvokeDomainMethod(() => { ParentObject.LoadGenericModelFromFile(fileName, embed); });
        }

        #endregion

        #region Custom Properties

        public TModelSource ModelSource
        {
            get => GetModelSource();
            set => SetModelSource(value);
        }

        /// <summary>
        /// With no model, reports eModelSource_Component as the default.
        /// </summary>
        private TModelSource GetModelSource()
        {
            var model = ParentObject.GetModel();
            if (model == null)
            {
                return TModelSource.eModelSource_Component;
            }

            using (new ComObjectReleaser(model))
            {
                return model.GetModelSource();
            }
        }

        /// <summary>
        /// With no model the lambda does nothing, but ModelSource still raises a change
        /// notification.
        /// </summary>
        private void SetModelSource(TModelSource newValue)
        {
            InvokeDomainMethod(() =>
            {
                var model = ParentObject.GetModel();
                if (model == null)
                {
                    return;
                }

                using (new ComObjectReleaser(model))
                {
                    model.SetModelSource(newValue);
                }
            });

            OnPropertyChanged(nameof(ModelSource));
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// The getter returns null with no model.
        /// </summary>
        public string ModelFileName
        {
            get => GetModelFileName();
            set
            {
                // Paths that do not exist are ignored silently, with no load and no notification.
                if (File.Exists(value))
                {
                    // Embeds the file only when the current source is the component. With no
                    // model, GetModelSource returns component, so the file is embedded.
                    LoadModelFromFile(value, GetModelSource() == TModelSource.eModelSource_Component);
                }
            }
        }

        private string GetModelFileName()
        {
            var model = ParentObject.GetModel();
            if (model == null)
            {
                return null;
            }

            using (new ComObjectReleaser(model))
            {
                return model.GetFileName();
            }
        }

        #endregion

        /// <summary>
        /// These three GUID properties return null when there is no model, through the
        /// null-conditional call.
        /// </summary>
        public string VaultGUID => ParentObject.GetModel()?.GetVaultGUID();

        public string RevisionGUID => ParentObject.GetModel()?.GetItemRevisionGUID();

        public string ItemGUID => ParentObject.GetModel()?.GetItemGUID();

        /// <summary>
        /// Writes the vault, item and revision GUIDs onto the model, rebuilds the model, and then
        /// sets the body identifier to the revision's HRID. Does nothing if there is no model.
        /// </summary>
        public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
        {
            InvokeDomainMethod(() =>
            {
                var model = ParentObject.GetModel();
                if (model == null)
                {
                    return;
                }

                using (new ComObjectReleaser(model))
                {
                    model.SetVaultGUID(updateData.VaultGuid);
                    model.SetItemGUID(updateData.ItemGuid);
                    model.SetItemRevisionGUID(updateData.RevisionGuid);
                }

                ParentObject.RecreateModel();
                ParentObject.SetState_Identifier(updateData.RevisionHrid);
            });
        }

        public void UpdateModelFromDisk()
        {
            ParentObject.UpdateModelFromDisk();
        }

        /// <summary>
        /// The standoff stored as the fourth value of the model state, separate from
        /// StandoffHeight, which is read from the body itself.
        /// </summary>
        public int ModelStandoffHeight
        {
            get => GetModelStandoffHeight();
            set => SetModelStandoffHeight(value);
        }

        private int GetModelStandoffHeight()
        {
            var model = ParentObject.GetModel();
            if (model == null)
            {
                return 0;
            }

            using (new ComObjectReleaser(model))
            {
                model.GetState(out var _, out var _, out var _, out var standoff);
                return standoff;
            }
        }

        /// <summary>
        /// Skips unchanged values, then rewrites the model state with all three rotations kept and
        /// only the standoff replaced.
        /// </summary>
        private void SetModelStandoffHeight(int newValue)
        {
            if (newValue == ModelStandoffHeight)
            {
                return;
            }

            InvokeDomainMethod(() =>
            {
                var model = ParentObject.GetModel();
                if (model == null)
                {
                    return;
                }

                using (new ComObjectReleaser(model))
                {
                    model.GetState(out var xr, out var yr, out var zr, out var standoff);
                    model.SetState(xr, yr, zr, newValue);
                }
            });

            OnPropertyChanged(nameof(ModelStandoffHeight));
        }

        #region PcbPrimitiveWithLocationDataObject

        /// <summary>
        /// For a body in a PCB library that is not on the board, the snap point is stored relative
        /// to the library origin. Example: origin 1000 and snap X 50 give location 1050.
        /// </summary>
        protected override int GetLocationX()
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                return ParentObject.GetState_SnapPointX() + LibraryBoardOrigin;
            }

            return ParentObject.GetState_SnapPointX();
        }

        protected override int GetLocationY()
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                return ParentObject.GetState_SnapPointY() + LibraryBoardOrigin;
            }

            return ParentObject.GetState_SnapPointY();
        }

        /// <summary>
        /// Inverse of GetLocationX: setting 1050 with origin 1000 stores snap X 50, so a get after
        /// a set returns the same value.
        /// </summary>
        protected override void SetLocationX(int newValue)
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                ParentObject.SetState_SnapPointX(newValue - LibraryBoardOrigin);
            }
            else
            {
                ParentObject.SetState_SnapPointX(newValue);
            }
        }

        /// <summary>
        /// Same offset rule as SetLocationX, applied to the Y snap point.
        /// </summary>
        protected override void SetLocationY(int newValue)
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                ParentObject.SetState_SnapPointY(newValue - LibraryBoardOrigin);
            }
            else
            {
                ParentObject.SetState_SnapPointY(newValue);
            }
        }

        #endregion

        /// <summary>
        /// Forwards fileName by reference, so the parent's choice comes back through it; the bool
        /// comes straight from ParentObject.ChooseModel.
        /// </summary>
        public bool ChooseModelFile(ref string fileName)
        {
            return ParentObject.ChooseModel(ref fileName);
        }

        public bool ChooseFile(ref string fileName)
        {
            return ParentObject.ChooseFile(ref fileName);
        }

        /// <summary>
        /// The setter has no equality check; the notification fires after the domain call on every
        /// assignment.
        /// </summary>
        public T3DModelType ModelType
        {
            get => ParentObject.GetState_ModelType();
            set
            {
                InvokeDomainMethod(() => SetModelType(value));
                OnPropertyChanged(nameof(ModelType));
            }
        }

        /// <summary>
        /// Go through the BodyOpacity3D property, so setting the opacity also uses CallDomainSetter
        /// and raises a change notification.
        /// </summary>
        public float GetBody3dOpacity()
        {
            return BodyOpacity3D;
        }

        public void SetBody3dOpacity(float opacity)
        {
            BodyOpacity3D = opacity;
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        protected override void Dispose(bool disposing)
        {
            SnapPoints?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Order matters: the override colour is captured under the old type and reapplied under
        /// the new one. Each step acts only when the type it sees is generic.
        /// </summary>
        private void SetModelType(T3DModelType value)
        {
            SaveModelState();
            ParentObject.SetState_ModelType(value);
            LoadModelState();
        }

        /// <summary>
        /// Per instance and false until a generic body's type is first changed. Switching to
        /// generic from a non-generic type, with nothing saved earlier, therefore sets the override
        /// colour to false.
        /// </summary>
        private bool defaultGenericOverrideColor = false;

        /// <summary>
        /// Example: generic changed to another type saves the current override colour. A later
        /// change back to generic restores it in LoadModelState.
        /// </summary>
        private void SaveModelState()
        {
            if (ParentObject.GetState_ModelType() == T3DModelType.e3DModelType_Generic)
                defaultGenericOverrideColor = ParentObject.GetOverrideColor();
        }

        private void LoadModelState()
        {
            if (ParentObject.GetState_ModelType() == T3DModelType.e3DModelType_Generic)
                ParentObject.SetOverrideColor(defaultGenericOverrideColor);
        }

        public RT_PCB.IPCB_ComponentBody ComponentBody => ParentObject;

        #region Constructors

        /// <summary>
        /// The parameterless path leaves the base ParentObject unset, so OnCreating builds the snap
        /// points from an empty string.
        /// </summary>
        public Pcb3DBodyDataObject()
        {
            OnCreating();
        }

        public Pcb3DBodyDataObject(RT_PCB.IPCB_ComponentBody parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        #endregion

        /// <summary>
        /// Hides the base property with a typed view; the `as` cast returns null if the stored
        /// parent is some other type.
        /// </summary>
        protected new RT_PCB.IPCB_ComponentBody ParentObject => base.ParentObject as RT_PCB.IPCB_ComponentBody;

        public override int ObjectId
        {
            // Fixed value, returned for every instance.
            get { return 12; }
        }

        #region Properties

        public string Identifier
        {
            get => GetIdentifier();
            set => SetIdentifier(value);
        }

        public TBoardSide BoardSide
        {
            get => GetBoardSide();
            set => SetBoardSide(value);
        }

        public int OverallHeight
        {
            get => GetOverallHeight();
            set => SetOverallHeight(value);
        }

        public uint BodyColor3D
        {
            get => GetBodyColor3D();
            set => SetBodyColor3D(value);
        }

        public bool OverrideColor
        {
            get => GetOverrideColor();
            set => SetOverrideColor(value);
        }

        public string Texture
        {
            get => GetTexture();
            set => SetTexture(value);
        }

        public TCoordPoint TextureCenter
        {
            get => GetTextureCenter();
            set => SetTextureCenter(value);
        }

        public TCoordPoint TextureSize
        {
            get => GetTextureSize();
            set => SetTextureSize(value);
        }

        public double TextureRotation
        {
            get => GetTextureRotation();
            set => SetTextureRotation(value);
        }

        public float BodyOpacity3D
        {
            get => GetBodyOpacity3D();
            set => SetBodyOpacity3D(value);
        }

        #endregion

        /// <summary>
        /// Picks the snap-point wrapper's constructor by whether a parent body exists; it runs from
        /// both constructors after the base constructor.
        /// </summary>
        private void OnCreating()
        {
            SnapPoints = (ParentObject == null)
                ? new Pcb3DBodySnapPointsWrapper(String.Empty, this)
                : new Pcb3DBodySnapPointsWrapper(ParentObject, this);
        }

        #region Private Methods

        private string GetIdentifier()
        {
            return ParentObject.GetState_Identifier();
        }

        private void SetIdentifier(string newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_Identifier(val); }, newValue);

            OnPropertyChanged(nameof(Identifier));
        }

        private TBoardSide GetBoardSide()
        {
            return ParentObject.GetBodyProjection();
        }

        /// <summary>
        /// The board side maps onto the body's projection setting.
        /// </summary>
        private void SetBoardSide(TBoardSide newValue)
        {
            CallDomainSetter(val => { ParentObject.SetBodyProjection(val); }, newValue);

            OnPropertyChanged(nameof(BoardSide));
        }

        private int GetOverallHeight()
        {
            return ParentObject.GetOverallHeight();
        }

        private void SetOverallHeight(int newValue)
        {
            CallDomainSetter(val => { ParentObject.SetOverallHeight(val); }, newValue);

            OnPropertyChanged(nameof(OverallHeight));
        }

        private uint GetBodyColor3D()
        {
            return ParentObject.GetBodyColor3D();
        }

        private void SetBodyColor3D(uint newValue)
        {
            CallDomainSetter(val => { ParentObject.SetBodyColor3D(val); }, newValue);

            OnPropertyChanged(nameof(BodyColor3D));
        }

        private bool GetOverrideColor()
        {
            return ParentObject.GetOverrideColor();
        }

        private void SetOverrideColor(bool newValue)
        {
            CallDomainSetter(val => { ParentObject.SetOverrideColor(val); }, newValue);

            OnPropertyChanged(nameof(OverrideColor));
        }

        private string GetTexture()
        {
            return ParentObject.GetTexture();
        }

        /// <summary>
        /// Paths that do not exist are ignored with no notification. For an existing file, any
        /// texture size of 10 or less is first replaced by the body's bounding box size. Example:
        /// x1 = 0 and x2 = 5000 with TextureSizeX 0 give TextureSizeX 5000.
        /// </summary>
        private void SetTexture(string newValue)
        {
            if (File.Exists(newValue))
            {
                InvokeDomainMethod(() =>
                {
                    var boardCoord = ParentObject.BoundingRectangle();

                    // These assignments run through the TextureSizeX and TextureSizeY setters, so
                    // each one goes through SetTextureSize and its own domain call inside this
                    // method.
                    if (TextureSizeX <= 10)
                    {
                        TextureSizeX = boardCoord.x2 - boardCoord.x1;
                    }

                    if (TextureSizeY <= 10)
                    {
                        TextureSizeY = boardCoord.y2 - boardCoord.y1;
                    }

                    // The texture is applied after the sizes are adjusted.
                    ParentObject.SetTexture(newValue);
                });


                OnPropertyChanged(nameof(Texture));
                // The size notifications are raised even when neither size was changed.
                OnPropertyChanged(nameof(TextureSizeX));
                OnPropertyChanged(nameof(TextureSizeY));
            }
        }

        private TCoordPoint GetTextureCenter()
        {
            return ParentObject.GetTextureCenter();
        }

        private void SetTextureCenter(TCoordPoint newValue)
        {
            CallDomainSetter(val => { ParentObject.SetTextureCenter(val); }, newValue);

            OnPropertyChanged(nameof(TextureCenter));
        }

        private TCoordPoint GetTextureSize()
        {
            return ParentObject.GetTextureSize();
        }

        private void SetTextureSize(TCoordPoint newValue)
        {
            CallDomainSetter(val => { ParentObject.SetTextureSize(val); }, newValue);

            OnPropertyChanged(nameof(TextureSize));
        }

        private double GetTextureRotation()
        {
            return ParentObject.GetTextureRotation();
        }

        private void SetTextureRotation(double newValue)
        {
            CallDomainSetter(val => { ParentObject.SetTextureRotation(val); }, newValue);

            OnPropertyChanged(nameof(TextureRotation));
        }

        private float GetBodyOpacity3D()
        {
            return ParentObject.GetBodyOpacity3D();
        }

        /// <summary>
        /// The target of SetBody3dOpacity; the value is passed on without range checks.
        /// </summary>
        private void SetBodyOpacity3D(float newValue)
        {
            CallDomainSetter(val => { ParentObject.SetBodyOpacity3D(val); }, newValue);

            OnPropertyChanged(nameof(BodyOpacity3D));
        }

        #endregion
    }
}
