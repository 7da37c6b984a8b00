/*
 * Presents a sheet entry to the properties panel. Net parameters, rules, classes and net flags
 * forward to a SchNetRelatedDataObject. OnCreating creates that object in both constructors and
 * also looks up the entry's "CrossRef" parameter. Cross-reference hidden state switches between
 * the object's defaults in Settings display mode and the concrete CrossRef parameter otherwise.
 * Line and fill members map onto the base Color and AreaColor, while width and the solid flag are
 * held locally.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Linq;

// *** The file is generated during build by the T4 processor. Any changes might be lost.

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public  class  SchSheetEntryDataObject : SchGraphicalObjectDataObject,  ISchFont,  IWrapperGroupEditDataObject<SchParameterWrapper>, IDataObject,  INetParametersSource,  ILineStyleDataObject,  IFillDataObject
    {
		/// <summary>
		/// Created by OnCreating; every net-related member below dereferences it.
		/// </summary>
		private SchNetRelatedDataObject netRelatedDataObject;

		/// <summary>
		/// Set only when ParentObject is an ISchSheetEntry; the cross-reference getters treat a
		/// null value as not hidden and not locked.
		/// </summary>
		private SCHInterfaces.ISchParameter crossRef;
		
		public SchParameterWrapperCollection NetParameters
        {
            get => netRelatedDataObject.NetParameters;
        }

        public SchParameterWrapperCollection NetRules
        {
            get => netRelatedDataObject.NetRules;
        }

        public SchParameterWrapperCollection NetClasses
        {
            get => netRelatedDataObject.NetClasses;
        }

        public uint PhysicalColor
        {
            get => netRelatedDataObject.PhysicalColor;
            set => netRelatedDataObject.PhysicalColor = value;
        }

        public string PhysicalName
        {
            get => netRelatedDataObject.PhysicalName;
        }

        public string NetName
        {
            get => netRelatedDataObject.NetName;
        }

        public string DifferentialPair
        {
            get => netRelatedDataObject.GetDifferentialPairName();
        }

        public bool HighSpeed
        {
            get => netRelatedDataObject.HighSpeed;
            set => netRelatedDataObject.HighSpeed = value;
        }

        public double HighSpeedValue
        {
            get => netRelatedDataObject.HighSpeedValue;
            set => netRelatedDataObject.HighSpeedValue = value;
        }

        public bool PowerNet
        {
            get => netRelatedDataObject.PowerNet;
            set => netRelatedDataObject.PowerNet = value;
        }

        public double PowerNetValue
        {
            get => netRelatedDataObject.PowerNetValue;
            set => netRelatedDataObject.PowerNetValue = value;
        }

        public SchParameterWrapper AddParameter(string name, string value)
        {
            return netRelatedDataObject.AddParameter(name, value);
        }

        public bool EditParameter(SchParameterWrapper parameter)
        {
            // Editing bypasses the net helper: the wrapped object is cast to IBasicContainer and
            // Import_FromUser runs on it, and the method returns false when the object is not a
            // container.
            return (parameter.WrappedObject as SCHInterfaces.IBasicContainer)?.Import_FromUser() ?? false;
        }

        public bool EditRule(SchParameterWrapper parameter)
        {
            return netRelatedDataObject.EditRule(parameter);
        }

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter)
        {
            return netRelatedDataObject.AddParameterCopy(parameter);
        }

        public bool IsReadOnly
        {
            get => netRelatedDataObject.IsReadOnly;
        }

        public bool IsPhysicalColorReadOnly
        {
            get => netRelatedDataObject.IsPhysicalColorReadOnly;
        }

        public void RemoveWrapper(SchParameterWrapper wrapper)
        {
            netRelatedDataObject.RemoveWrapper(wrapper);
        }
		
		/// <summary>
		/// Cached font wrapper, built on first access to Font.
		/// </summary>
		private SchFontWrapper font;
		
		public string FontPropertyName 
		{
			get => "Font";
		}
		
		public SchFontWrapper Font 
		{
			// GetFont receives this object, so the wrapper reads and writes through the font and
			// text color methods below.
			get => font ??= SchFontWrapper.GetFont(this);
		}

		public int GetFontId()
		{
			return ParentObject.GetState_TextFontID();
		}

		public void SetFontId(int fontId)
		{
			// The setters skip the write when there is no parent, but the getters do not check.
			if (ParentObject != null)
            {
				InvokeDomainMethod(() =>
            	{
					ParentObject.SetState_TextFontID(fontId);
				});
			}
		}

		public uint GetTextColor()
		{
			return ParentObject.GetState_TextColor();
		}

		public void SetTextColor(uint textColor)
		{
			if (ParentObject != null)
            {
				InvokeDomainMethod(() =>
            	{
					ParentObject.SetState_TextColor(textColor);
				});
			}
		}

        public IEnumerable<SchHarnessTypeWrapper> HarnessTypes
        {
            get
            {
                // Harnesses come from the project of the current document's name, and a null
                // Document passes a null name. Select is lazy, so each enumeration creates new
                // wrappers.
                return DataObjectHelper.SchHelperService.GetHarnessListFromProject(Document?.GetState_DocumentName()).Select(h => new SchHarnessTypeWrapper(h));
            }
        }

        public bool IsCrossRefHidden
        {
            get => GetIsCrossRefHidden();
            set => SetIsCrossRefHidden(value);
        }

        private bool GetIsCrossRefHidden()
        {
            // In Settings mode the value is the object's default for the unit system derived from
            // MeasurementSystem; it is false when the parent is not an ISchCrossReferenceObject.
            if (DisplayMode == PropertiesPanelDisplayMode.Settings)
            {
                var unitSystem = InteractiveProperties.Common.Converter.MeasurementToUnitSystem(this.MeasurementSystem);
                return (ParentObject as SCHInterfaces.ISchCrossReferenceObject)?.GetState_DefaultCrossRefHidden(unitSystem) ?? false;
            }

            // Outside Settings mode the value is the CrossRef parameter's own hidden flag, or
            // false without one.
            return crossRef?.GetState_IsHidden() ?? false;
        }

        private void SetIsCrossRefHidden(bool value)
        {
            if (DisplayMode == PropertiesPanelDisplayMode.Settings)
            {
                var unitSystem = InteractiveProperties.Common.Converter.MeasurementToUnitSystem(this.MeasurementSystem);
                (ParentObject as SCHInterfaces.ISchCrossReferenceObject)?.SetState_DefaultCrossRefHidden(unitSystem, value);
            }
            else
            {
                // The domain call targets the CrossRef parameter, since that is the object being
                // changed.
                InvokeDomainMethod(crossRef as ISch_GraphicalObject, () => { crossRef.SetState_IsHidden(value); });
            }
            
            // Raised in both modes.
            OnPropertyChanged();
        }

        public bool IsCrossRefLocked
        {
            // Counts as locked when the read-only state is LocalLock or UserLock. The setter
            // writes LocalLock or None, so clearing the lock also removes a UserLock.
            get => crossRef?.GetState_ReadOnlyState() == TParameter_ReadOnlyState.LocalLock || crossRef?.GetState_ReadOnlyState() == TParameter_ReadOnlyState.UserLock;
            set
            {
                InvokeDomainMethod(crossRef as ISch_GraphicalObject, () =>
                {
                    crossRef?.SetState_ReadOnlyState(value ? TParameter_ReadOnlyState.LocalLock : TParameter_ReadOnlyState.None);
                });
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The line color editor is labeled "Border Color"; the flags below hide the line-style
        /// visibility, width and solid editors.
        /// </summary>
        public string LineStyleName
        {
            get
            {
                return "Border Color";
            }
        }

        public bool ShowLineStyleVisible
        {
            get
            {
                return false;
            }
        }

        public bool IsLineVisible { get; set; }

        public bool ShowLineWidth
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// LineWidth and IsSolid are held only in this object and never reach the sheet entry.
        /// </summary>
        public Rt_Schematic.TSize LineWidth { get; set; }

        /// <summary>
        /// Line color is an alias for the base Color property, and fill color is an alias for
        /// AreaColor.
        /// </summary>
        public uint LineColor
        {
            get
            {
                return Color;
            }
            set
            {
                Color = value;
            }
        }

        public bool ShowIsSolid
        {
            get
            {
                return false;
            }
        }

        public bool IsSolid { get; set; }

        public uint FillColor
        {
            get
            {
                return AreaColor;
            }
            set
            {
                AreaColor = value;
            }
        }

        public bool IsOnReuseSheetSymbol
        {
            // True only when the owning sheet symbol is a reuse sheet symbol.
            get { return ParentObject.GetState_OwnerSchSheetSymbol() is Rt_Schematic.ISch_ReuseSheetSymbol; }
        }

        /// <summary>
        /// Both constructors call OnCreating, so the net helper and the crossRef lookup are set up
        /// whichever one is used.
        /// </summary>
        public SchSheetEntryDataObject()
        {
            OnCreating();
        }

        public SchSheetEntryDataObject(Rt_Schematic.ISch_SheetEntry parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        protected new Rt_Schematic.ISch_SheetEntry ParentObject
        {
            get { return base.ParentObject as Rt_Schematic.ISch_SheetEntry; }
        }

        public override int ObjectId
        {
            get
            {
                return 40;
            }
        }

        public string Name
        {
            get
            {
                return GetName();
            }
            set
            {
                SetName(value);
            }
        }
        public int DistanceFromTop
        {
            get
            {
                return GetDistanceFromTop();
            }
            set
            {
                SetDistanceFromTop(value);
            }
        }
        public string HarnessType
        {
            get
            {
                return GetHarnessType();
            }
            set
            {
                SetHarnessType(value);
            }
        }
        public Rt_Schematic.TPortIO IOType
        {
            get
            {
                return GetIOType();
            }
            set
            {
                SetIOType(value);
            }
        }
        public Rt_Schematic.TArrowKind ArrowKind
        {
            get
            {
                return GetArrowKind();
            }
            set
            {
                SetArrowKind(value);
            }
        }
        public bool HarnessTypeInferred
        {
            get
            {
                return GetHarnessTypeInferred();
            }
            set
            {
                SetHarnessTypeInferred(value);
            }
        }
        public string CrossRef
        {
            get
            {
                return GetCrossRef();
            }
            set
            {
                SetCrossRef(value);
            }
        }

        private void OnCreating()
        {
            // Created before the cross-reference lookup and without depending on it.
            this.netRelatedDataObject = new SchNetRelatedDataObject(this, ParentObject);
            
			if (ParentObject is SCHInterfaces.ISchSheetEntry sheetEntry)
            {
                // The cross-reference is found by the parameter name "CrossRef".
                this.crossRef = sheetEntry.GetState_ParameterByName("CrossRef");
            }
        }

        private string GetName()
        {
            return ParentObject.GetState_Name();
        }
        /// <summary>
        /// The setters below do no equality check, so each assignment writes and raises a
        /// notification.
        /// </summary>
        private void SetName(string newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_Name(val);
            }, newValue);
            OnPropertyChanged();
        }
        private int GetDistanceFromTop()
        {
            return ParentObject.GetState_DistanceFromTop();
        }
        private void SetDistanceFromTop(int newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_DistanceFromTop(val);
            }, newValue);
            OnPropertyChanged();
        }
        private string GetHarnessType()
        {
            return ParentObject.GetState_HarnessType();
        }
        private void SetHarnessType(string newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_HarnessType(val);
            }, newValue);
            OnPropertyChanged();
        }
        private Rt_Schematic.TPortIO GetIOType()
        {
            return ParentObject.GetState_IOType();
        }
        private void SetIOType(Rt_Schematic.TPortIO newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_IOType(val);
            }, newValue);
            OnPropertyChanged();
        }
        private Rt_Schematic.TArrowKind GetArrowKind()
        {
            return ParentObject.GetState_ArrowKind();
        }
        private void SetArrowKind(Rt_Schematic.TArrowKind newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_ArrowKind(val);
            }, newValue);
            OnPropertyChanged();
        }
        private bool GetHarnessTypeInferred()
        {
            // Harness inference is read through the IBasicEntry interface, not through
            // ISch_SheetEntry.
            return (ParentObject as SCHInterfaces.IBasicEntry).GetState_HarnessTypeInferred();
        }
        private void SetHarnessTypeInferred(bool newValue)
        {
            CallDomainSetter(val =>
            {
                (ParentObject as SCHInterfaces.IBasicEntry).SetState_HarnessTypeInferred(val);
            }, newValue);
            OnPropertyChanged();
        }
        private string GetCrossRef()
        {
            return ParentObject.GetState_CrossRef();
        }
        private void SetCrossRef(string newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_CrossRef(val);
            }, newValue);
            OnPropertyChanged();
        }
    }
}
