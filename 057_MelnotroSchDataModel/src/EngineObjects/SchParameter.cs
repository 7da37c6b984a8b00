using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Named value shown as text: a parameter of a component, pin, port, sheet or implementation.
    /// The read-only state tells editors what the user may change; the setters here do not check
    /// it, so the program itself can always update a locked parameter.
    /// </summary>
    public class SchParameter : SchComplexText, ISch_Parameter, ISchParameter
    {
        public new SchDataParameter DataObject
        {
            get
            {
                return GetDataObject() as SchDataParameter;
            }
        }

        protected SchParameter(SchDataParameter dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// Init must run after construction, so instances are expected to come from here rather
        /// than the constructor. Without a data object a new one is made.
        /// </summary>
        public static SchParameter Create(SchDataParameter dataObject = null)
        {
            var instance = new SchParameter(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataParameter);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSchParameter;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key is processed; the result is true if any was.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Name", SetState_Name)
                   | ParameterUtils.Process(parameters, "ShowName", SetState_ShowName, GetState_ShowName)
                   | ParameterUtils.Process(parameters, "ParamType", delegate(int v) { SetState_ParamType((TParameterType)v); })
                   | ParameterUtils.Process(parameters, "ReadOnlyState", delegate(int v) { SetState_ReadOnlyState((TParameter_ReadOnlyState)v); })
                   | ParameterUtils.Process(parameters, "AllowLibrarySynchronize", SetState_AllowLibrarySynchronize, GetState_AllowLibrarySynchronize)
                   | ParameterUtils.Process(parameters, "AllowDatabaseSynchronize", SetState_AllowDatabaseSynchronize, GetState_AllowDatabaseSynchronize);
        }

        /// <summary>
        /// Only a designator may be edited in a compiled (physical) document.
        /// </summary>
        public virtual bool IsEditableInPhysicalDocument()
        {
            return false;
        }

        public string GetState_Name()
        {
            return DataObject.GetName();
        }

        public void SetState_Name(string value)
        {
            DataObject.SetName(value);
        }

        public TParameterType GetState_ParamType()
        {
            return DataObject.GetParamType();
        }

        public void SetState_ParamType(TParameterType value)
        {
            DataObject.SetParamType(value);
        }

        public bool GetState_ShowName()
        {
            return DataObject.GetShowName();
        }

        public void SetState_ShowName(bool value)
        {
            InvalidateTextRectIfNotEqual(DataObject.GetShowName(), value);
            DataObject.SetShowName(value);
        }

        public TParameter_ReadOnlyState GetState_ReadOnlyState()
        {
            return DataObject.GetReadOnlyState();
        }

        public void SetState_ReadOnlyState(TParameter_ReadOnlyState value)
        {
            DataObject.SetReadOnlyState(value);
        }

        public bool GetState_ValueIsReadOnly()
        {
            return (GetState_ReadOnlyState() & TParameter_ReadOnlyState.eParameter_ReadOnlyStateValue) != 0;
        }

        public bool GetState_AllowLibrarySynchronize()
        {
            return DataObject.GetAllowLibrarySynchronize();
        }

        public void SetState_AllowLibrarySynchronize(bool value)
        {
            DataObject.SetAllowLibrarySynchronize(value);
        }

        public bool GetState_AllowDatabaseSynchronize()
        {
            return DataObject.GetAllowDatabaseSynchronize();
        }

        public void SetState_AllowDatabaseSynchronize(bool value)
        {
            DataObject.SetAllowDatabaseSynchronize(value);
        }

        public bool GetState_IsConfigurable()
        {
            return DataObject.GetIsConfigurable();
        }

        public bool GetState_IsRule()
        {
            return DataObject.GetIsRule();
        }

        /// <summary>
        /// A parameter is a system parameter when it is marked so, or when its name is one of the
        /// document system parameter names (compared without regard to case).
        /// </summary>
        public bool GetState_IsSystemParameter()
        {
            if ((GetState_ReadOnlyState() & TParameter_ReadOnlyState.eParameter_ReadOnlyState_SystemParameter) != 0)
            {
                return true;
            }

            string name = GetState_Name();
            return RT_Workspace.Consts.cSystemParameterNames.Values.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A parameter copies its visibility along with the label's font, colours and orientation.
        /// </summary>
        public override void CopyTo_DisplayAttributes(ILabel l)
        {
            base.CopyTo_DisplayAttributes(l);
            if (l is IComplexText complexText)
            {
                complexText.SetState_IsHidden(GetState_IsHidden());
            }
        }

        /// <summary>
        /// The attributes the placement preferences carry over beside the display ones: whether the
        /// name shows and whether the parameter is hidden.
        /// </summary>
        public void CopyTo_PreferenceAttributes(ISchParameter target)
        {
            target.SetState_ShowName(GetState_ShowName());
            target.SetState_IsHidden(GetState_IsHidden());
        }

        public string GetState_Description()
        {
            return DataObject.GetDescription();
        }

        public void SetState_Description(string value)
        {
            DataObject.SetDescription(value);
        }

        ISch_BasicContainer ISch_Parameter.GetState_Container()
        {
            return GetState_Container() as ISch_BasicContainer;
        }

        public ISch_Parameter GetSafeParameterObject()
        {
            return this;
        }

        public void RestoreFromCopy(ISch_Parameter source)
        {
            I_RestoreFromCopy((IBasicContainer)source);
        }
    }
}
