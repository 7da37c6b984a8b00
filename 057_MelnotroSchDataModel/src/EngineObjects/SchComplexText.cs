using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Label that belongs to another object, such as a component's parameter or a sheet symbol's
    /// name. It can be hidden, and while autopositioned it follows its owner when the owner turns
    /// or mirrors.
    /// </summary>
    public abstract class SchComplexText : SchLabel, ISch_ComplexText, IComplexText
    {
        public new SchDataComplexText DataObject
        {
            get
            {
                return GetDataObject() as SchDataComplexText;
            }
        }

        protected SchComplexText(SchDataComplexText dataObject)
            : base(dataObject)
        {
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key is processed; the result is true if any was.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "IsHidden", SetState_IsHidden, GetState_IsHidden)
                   | ParameterUtils.Process(parameters, "Autoposition", SetState_Autoposition, GetState_Autoposition);
        }

        public bool GetState_IsHidden()
        {
            return DataObject.GetIsHidden();
        }

        public void SetState_IsHidden(bool isHidden)
        {
            DataObject.SetIsHidden(isHidden);
        }

        public bool GetState_Autoposition()
        {
            return DataObject.GetAutoposition();
        }

        public void SetState_Autoposition(bool value)
        {
            DataObject.SetAutoposition(value);
        }

        public TTextHorzAnchor GetState_TextHorzAnchor()
        {
            return DataObject.GetTextHorzAnchor();
        }

        public TTextVertAnchor GetState_TextVertAnchor()
        {
            return DataObject.GetTextVertAnchor();
        }
    }
}
