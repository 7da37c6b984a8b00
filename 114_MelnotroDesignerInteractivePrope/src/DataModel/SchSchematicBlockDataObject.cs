/*
 * Presents a schematic block to the properties panel as bindable properties. Getters read live
 * state from the block or its designator parameter. Setters write through CallDomainSetter,
 * InvokeDomainMethod or WrapAndCallDomainSetter and then raise OnPropertyChanged. Initialize must
 * run with a non-null ParentObject before any designator or parameter member is used, because it
 * captures the designator and builds the group implementation that the parameter members forward
 * to. Power object name maps are built lazily and cached until InvalidatePowerObjectsNameMaps
 * clears them, and edits to a map's NewName are written back to the block.
 */
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

// *** The file is generated during build by the T4 processor. Any changes might be lost.

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// ParentObject is narrowed to ISch_SchematicBlock further down, so every block read and write
    /// in this class goes through that interface.
    /// </summary>
    public class SchSchematicBlockDataObject : SchGraphicalObjectDataObject,  IWrapperGroupEditDataObject<SchParameterWrapper>, IDataObject,  INavigableToParameterDataObject,  INavigableDataObject,  IDesignatorDataObject,  IDescriptionDataObject,  IReuseBlockVaultSourceDataObject,  IVaultSourceDataObject,  IVaultItemRevision,  ILineStyleDataObject,  IFillDataObject,  IOrientationDataObject,  IParametersDataObject,  IReuseBlockDataObject,  IPowerObjectNameMappingDataObject
    {
		/// <summary>
		/// Stays null until Initialize runs with a non-null ParentObject; Parameters,
		/// ReloadParameters, AddParameter, EditParameter, ExistsParameterName and RemoveWrapper all
		/// dereference it.
		/// </summary>
		private SchParametrizedGroupDataObjectImplementation parametrizedGroupImplementation;

		public override void Initialize()
        {
            base.Initialize();

            // With no parent object, neither designator nor the group implementation is created,
            // so members built on them cannot be used on such an instance.
            if (ParentObject != null)
            {
                designator = ParentObject.GetState_SchDesignator();

                // The filter method limits the managed collection to parameters whose type is
                // ParameterType.Parameter; the reuse-block builder creates the wrappers.
                parametrizedGroupImplementation = new SchParametrizedGroupDataObjectImplementation(
                    this,
                    ParentObject,
                    IsSupportedParameter,
                    new SchReuseBlockParameterWrapperBuilder());
            }
        }
		
		/// <summary>
		/// Filter handed to the group implementation; any parameter classified as another
		/// ParameterType is left out of Parameters.
		/// </summary>
		private bool IsSupportedParameter(ISch_Parameter parameter)
        {
            return SchParameterHelper.GetParameterType(parameter) == ParameterType.Parameter;
        }

        public  bool  DesignatorVisible
        {
            // Visibility is the inverse of the designator parameter's hidden flag.
            get => !designator.GetState_IsHidden();
            set
            {
                // Returning early on an unchanged value skips both the domain write and the change
                // notification.
                if (DesignatorVisible == value)
                    return;
            
                CallDomainSetter(val => 
                {
                    // The value is inverted on the way in: setting DesignatorVisible to true
                    // stores IsHidden false.
                    designator.SetState_IsHidden(!val);
                }, value);
                
                OnPropertyChanged();
            }
        }

        public  bool  ShowDesignatorLocked
        {
            get => true;
        }

        public  bool  DesignatorLocked
        {
            get => ParentObject.GetState_DesignatorLocked();
            set
            {
                if (DesignatorLocked == value)
                    return;
                // Both writes share one domain call, so the block's lock flag and the designator's
                // read-only state change together: true gives LocalLock and false gives Unlocked.
                InvokeDomainMethod(() =>
                {
                    ParentObject.SetState_DesignatorLocked(value);
                    designator.SetState_ReadOnlyState(value 
                        ? TParameter_ReadOnlyState.LocalLock 
                        : TParameter_ReadOnlyState.Unlocked);
                });
                OnPropertyChanged();
            }
        }

        public  string  DesignItemId
        {
            get => ParentObject.GetState_DesignItemId();
            set
            {
                if (DesignItemId == value)
                    return;
            
                CallDomainSetter(val => 
                {
                    ParentObject.SetState_DesignItemId(val);
                }, value);
                
                OnPropertyChanged();
            }
        }

        public  SCHInterfaces.ISchDocument  CurrentDocument
        {
            // The as-cast yields null when Document is not an ISchDocument.
            get => Document as SCHInterfaces.ISchDocument;
        }

        public  SCHInterfaces.IGraphicalObject  WrappedGraphicalObject
        {
            get => ParentObject as SCHInterfaces.IGraphicalObject;
        }

        public  SCHInterfaces.IGraphicalObject  WrappedContainerGraphicalObject
        {
            // Null when there is no parent, or when the parent's basic container is not an
            // IGraphicalObject.
            get => ParentObject?.GetState_SchBasicContainer() as SCHInterfaces.IGraphicalObject;
        }

		/// <summary>
		/// Resolves a parameter name, ignoring case, to a graphical object for navigation, or
		/// returns null when nothing matches.
		/// </summary>
		public SCHInterfaces.IGraphicalObject GetParameterByName(string parameterName)
		{
			// "Designator" is answered from the captured designator field before the parameter
			// scan, so a parameter with that name is never reached.
			if (string.Equals(parameterName, "Designator", StringComparison.OrdinalIgnoreCase))
				return designator as SCHInterfaces.IGraphicalObject;

			// Returns the first match while enumerating the block's parameters; for example
			// "value" matches a parameter named "Value".
			foreach (var param in SchHelper.GetAllParameters(ParentObject, true))
			{
				if (string.Equals(param.GetState_Name(), parameterName, StringComparison.OrdinalIgnoreCase))
					return param as SCHInterfaces.IGraphicalObject;

                // Each non-matching parameter is released as a COM object as the loop moves on;
                // the matching one is returned unreleased.
                Melnotro.Edp.Classes.Utils.ComObjectReleaser.ReleaseComObject(param);
            }

			return null;
		}

        public  bool  VaultSourceReadOnly
        {
            get => true;
        }

        public  string  SourceLibraryName
        {
            get => ParentObject.GetState_SourceLibraryName();
        }

        public  string  SchSnippetRevisionGUID
        {
            get => ParentObject.GetState_SchSnippetItemRevisionGUID();
        }

        public  string  SchSnippetItemGUID
        {
            get => ParentObject.GetState_SchSnippetItemGUID();
        }

        public  string  PcbSnippetRevisionGUID
        {
            get => ParentObject.GetState_PcbSnippetItemRevisionGUID();
        }

        public  string  PcbSnippetItemGUID
        {
            get => ParentObject.GetState_PcbSnippetItemGUID();
        }

        public async System.Threading.Tasks.Task UpdateToVaultItemRevision(Melnotro.Edp.Interfaces.DataHelpers.IVaultHelperService vaultHelperService, Common.Contracts.UpdateReuseBlockItemRevisionData updateData, int selectedObjectsCount)
        {
            // ReloadParameters runs only after the helper's task completes, so the wrappers
            // reflect the parameters of the updated revision; if the helper throws, the reload is
            // skipped.
            await SchReuseBlockHelper.UpdateToVaultItemRevision(vaultHelperService, updateData, ParentObject, this, selectedObjectsCount);
            ReloadParameters();
        }

        /// <summary>
        /// This label and the Show* flags below are fixed values that tell the panel which editors
        /// to offer: line width and solid fill are shown, line-style visibility is not.
        /// </summary>
        public string LineStyleName
        {
            get
            {
                return "Line Style";
            }
        }

        public bool ShowLineStyleVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Held only in this object; it is never written to the block.
        /// </summary>
        public bool IsLineVisible { get; set; }

        public bool ShowLineWidth
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Line color maps to the block's Color state, and fill color maps to AreaColor.
        /// </summary>
        public uint LineColor
        {
            get
            {
                return ParentObject.GetState_Color();
                
            }
            set
            {
                if (LineColor == value)
                    return;

                CallDomainSetter(val => {
                    ParentObject.SetState_Color(val);
                }, value);
                
                OnPropertyChanged();
            }
        }

        public bool ShowIsSolid
        {
            get
            {
                return true;
            }
        }

        public uint FillColor
        {
            get
            {
                return ParentObject.GetState_AreaColor();
            }
            set
            {
                if (FillColor == value)
                    return;

                CallDomainSetter(val => {
                    ParentObject.SetState_AreaColor(val);
                }, value);
                
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Orientation and Rotation both read and write the block's Orientation state; only this
        /// setter skips unchanged values.
        /// </summary>
        public TRotationBy90 Orientation
		{
			get => ParentObject.GetState_Orientation();
			set
			{
                if (Orientation == value)
                    return;

				CallDomainSetter(val => {
					ParentObject.SetState_Orientation(val);
				}, value);
				
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// Valid only after Initialize has built the group implementation.
        /// </summary>
        public SchParameterWrapperCollection Parameters
        {
            get
            {
                return parametrizedGroupImplementation.Parameters;
            }
        }

        public void ReloadParameters()
        {
            parametrizedGroupImplementation.ReloadParameters();
        }

        public SchParameterWrapper AddParameter(string name, string value)
        {
            return parametrizedGroupImplementation.AddParameter(name, value);
        }

        public bool EditParameter(SchParameterWrapper parameter)
        {
            return parametrizedGroupImplementation.EditParameter(parameter);
        }

        public bool ExistsParameterName(string parameterName)
        {
            return parametrizedGroupImplementation.ExistsParameterName(parameterName);
        }

        public void RemoveWrapper(SchParameterWrapper parameter)
        {
            parametrizedGroupImplementation.RemoveWrapper(parameter);
        }
        public  string  ReuseBlockName
        {
            // Null when the parent does not implement ISchReuseBlockImplementation.
            get => (ParentObject as SCHInterfaces.ISchReuseBlockImplementation)?.GetState_BlockServerName();
        }

        /// <summary>
        /// Captured in Initialize; the designator text, autoposition, rotation, visibility and lock
        /// members all act on this parameter instead of on the block.
        /// </summary>
        private Rt_Schematic.ISch_Parameter designator;

        /// <summary>
        /// Cache that is null until the first read and again after InvalidatePowerObjectsNameMaps.
        /// </summary>
        private IReadOnlyList<SchPowerObjectNameMap> powerObjectsNameMaps;
        public  IReadOnlyList<SchPowerObjectNameMap>  PowerObjectsNameMaps
        {
            // Builds the list once and passes the change handler to the helper. The hard cast
            // requires ParentObject to implement ISchematicReuseBlock.
            get => powerObjectsNameMaps ??= SchReuseBlockHelper.GetPowerObjectNameMaps((Melnotro.Edp.Interfaces.SchematicInterfaces.ISchematicReuseBlock)ParentObject, PowerObjectNameMapOnPropertyChanged);
        }

        /// <summary>
        /// Nesting depth of PowerObjectNameMapOnPropertyChanged, used to report analytics once per
        /// outermost change.
        /// </summary>
        private int mappingUpdateProcessDepth;
        private void PowerObjectNameMapOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Incremented before the domain call, so a notification raised while the write runs
            // enters with depth 2.
            mappingUpdateProcessDepth += 1;
            try
            {
                InvokeDomainMethod(() =>
                {
                    // Only NewName changes are written back to the block; any other property name
                    // passes through without a domain write.
                    if (e.PropertyName == nameof(SchPowerObjectNameMap.NewName))
                    {
                        var mapping = (SchPowerObjectNameMap) sender;
                        SchReuseBlockHelper.UpdatePowerObjectNameMap((Melnotro.Edp.Interfaces.SchematicInterfaces.ISchematicReuseBlock)ParentObject, mapping);
                    }
                });
                // Only the outermost call records the analytics event, regardless of which
                // property changed. For example, an inner notification triggered by
                // UpdatePowerObjectNameMap sees depth 2 and does not report.
                if (mappingUpdateProcessDepth == 1)
                {
                    Dxp.Classes.Analytics.TrackServerScopeFeature("ReuseBlock", "PowerObjectsMappingUpdate");
                }
            }
            finally
            {
                // The finally block restores the depth even when the domain call throws, so later
                // changes still report.
                mappingUpdateProcessDepth -= 1;
            }
        }
        public void InvalidatePowerObjectsNameMaps()
        {
            // The next read of PowerObjectsNameMaps rebuilds the list through the helper.
            powerObjectsNameMaps = null;
        }
        public SchSchematicBlockDataObject()
        {
            
        }

        public SchSchematicBlockDataObject(Rt_Schematic.ISch_SchematicBlock parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            
        }

        /// <summary>
        /// The as-cast returns null when the underlying object is not a schematic block.
        /// </summary>
        protected new Rt_Schematic.ISch_SchematicBlock ParentObject
        {
            get { return base.ParentObject as Rt_Schematic.ISch_SchematicBlock; }
        }

        public override int ObjectId
        {
            get
            {
                return 112;
            }
        }

        /// <summary>
        /// Description and the block GUID members read and write the block's Block* states, which
        /// are separate from the snippet GUID properties above.
        /// </summary>
        public string Description
        {
            get
            {
                return GetDescription();
            }
            set
            {
                SetDescription(value);
            }
        }
        public Rt_Schematic.TRotationBy90 Rotation
        {
            get
            {
                return GetRotation();
            }
            set
            {
                SetRotation(value);
            }
        }
        public Rt_Schematic.TSize LineWidth
        {
            get
            {
                return GetLineWidth();
            }
            set
            {
                SetLineWidth(value);
            }
        }
        public Rt_Schematic.TLineStyle LineStyle
        {
            get
            {
                return GetLineStyle();
            }
            set
            {
                SetLineStyle(value);
            }
        }
        public bool IsSolid
        {
            get
            {
                return GetIsSolid();
            }
            set
            {
                SetIsSolid(value);
            }
        }
        public bool Transparent
        {
            get
            {
                return GetTransparent();
            }
            set
            {
                SetTransparent(value);
            }
        }
        public string VaultGUID
        {
            get
            {
                return GetVaultGUID();
            }
            set
            {
                SetVaultGUID(value);
            }
        }
        public string ItemGUID
        {
            get
            {
                return GetItemGUID();
            }
            set
            {
                SetItemGUID(value);
            }
        }
        public string RevisionGUID
        {
            get
            {
                return GetRevisionGUID();
            }
            set
            {
                SetRevisionGUID(value);
            }
        }
        /// <summary>
        /// Text, autoposition and rotation come from the designator parameter captured in
        /// Initialize, not from the block.
        /// </summary>
        public string Designator
        {
            get
            {
                return GetDesignator();
            }
            set
            {
                SetDesignator(value);
            }
        }
        public bool DesignatorAutoposition
        {
            get
            {
                return GetDesignatorAutoposition();
            }
            set
            {
                SetDesignatorAutoposition(value);
            }
        }
        public Rt_Schematic.TRotationBy90 DesignatorRotation
        {
            get
            {
                return GetDesignatorRotation();
            }
            set
            {
                SetDesignatorRotation(value);
            }
        }

        private string GetDescription()
        {
            return ParentObject.GetState_BlockDescription();
        }
        /// <summary>
        /// Unlike the setters higher up, this setter and the others below it do no equality check,
        /// so every assignment writes and raises a notification.
        /// </summary>
        private void SetDescription(string newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_BlockDescription(val);
            }, newValue);
            OnPropertyChanged();
        }
        private Rt_Schematic.TRotationBy90 GetRotation()
        {
            return ParentObject.GetState_Orientation();
        }
        private void SetRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_Orientation(val);
            }, newValue);
            OnPropertyChanged();
        }
        private Rt_Schematic.TSize GetLineWidth()
        {
            return ParentObject.GetState_LineWidth();
        }
        private void SetLineWidth(Rt_Schematic.TSize newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_LineWidth(val);
            }, newValue);
            OnPropertyChanged();
        }
        private Rt_Schematic.TLineStyle GetLineStyle()
        {
            return ParentObject.GetState_LineStyle();
        }
        private void SetLineStyle(Rt_Schematic.TLineStyle newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_LineStyle(val);
            }, newValue);
            OnPropertyChanged();
        }
        private bool GetIsSolid()
        {
            return ParentObject.GetState_IsSolid();
        }
        private void SetIsSolid(bool newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_IsSolid(val);
            }, newValue);
            OnPropertyChanged();
        }
        private bool GetTransparent()
        {
            return ParentObject.GetState_Transparent();
        }
        private void SetTransparent(bool newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_Transparent(val);
            }, newValue);
            OnPropertyChanged();
        }
        private string GetVaultGUID()
        {
            return ParentObject.GetState_BlockVaultGUID();
        }
        private void SetVaultGUID(string newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_BlockVaultGUID(val);
            }, newValue);
            OnPropertyChanged();
        }
        private string GetItemGUID()
        {
            return ParentObject.GetState_BlockItemGUID();
        }
        private void SetItemGUID(string newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_BlockItemGUID(val);
            }, newValue);
            OnPropertyChanged();
        }
        private string GetRevisionGUID()
        {
            return ParentObject.GetState_BlockItemRevisionGUID();
        }
        private void SetRevisionGUID(string newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_BlockItemRevisionGUID(val);
            }, newValue);
            OnPropertyChanged();
        }
        private string GetDesignator()
        {
            return designator.GetState_Text();
        }
        private void SetDesignator(string newValue)
        {
            // The designator is passed as the target because the change applies to the parameter
            // and not to the block; the callback receives an object, so it casts back.
            WrapAndCallDomainSetter(designator, val =>
            {
                designator.SetState_Text((string)val);
            }, newValue);
            OnPropertyChanged();
        }
        private bool GetDesignatorAutoposition()
        {
            return designator.GetState_Autoposition();
        }
        private void SetDesignatorAutoposition(bool newValue)
        {
            WrapAndCallDomainSetter(designator, val =>
            {
                designator.SetState_Autoposition((bool)val);
            }, newValue);
            OnPropertyChanged();
        }
        private Rt_Schematic.TRotationBy90 GetDesignatorRotation()
        {
            return designator.GetState_Orientation();
        }
        private void SetDesignatorRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            WrapAndCallDomainSetter(designator, val =>
            {
                designator.SetState_Orientation((Rt_Schematic.TRotationBy90)val);
            }, newValue);
            OnPropertyChanged();
        }
    }
}
