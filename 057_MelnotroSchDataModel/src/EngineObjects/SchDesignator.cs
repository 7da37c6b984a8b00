/*
 * Designator parameter of a component: Init fixes its type to string, and when it is created
 * without a data object it is also named "Designator" and locked. Its display string comes, in
 * order, from an override, the current container component's full part designator, a designator
 * calculated from the original container component and the multi-part preferences, and finally the
 * raw text. It also keeps a physical designator string that is never null, and it turns off
 * hyperlinks.
 */
using Rt_Schematic;
using SCHInterfaces;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public class SchDesignator : SchParameter, IDesignator, ISch_Designator
    {
        public new SchDataDesignator DataObject
        {
            get
            {
                return GetDataObject() as SchDataDesignator;
            }
        }

        /// <summary>
        /// Held only on this object, not on the data object; the setter turns null into empty.
        /// </summary>
        private string physicalDesignator = string.Empty;

        protected SchDesignator(SchDataDesignator dataObject)
            : base(dataObject)
        {
        }

        public static SchDesignator Create(SchDataDesignator dataObject)
        {
            var instance = new SchDesignator(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataDesignator);
        }

        /// <summary>
        /// The parameter type is set on every Init. The name and lock apply only to objects not
        /// built from a data object, so restored values are kept.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            SetState_ParamType(TParameterType.eSchString);

            if (!this.CreatedByDataObject)
            {
                SetState_Name("Designator");
                SetState_ReadOnlyState(TParameter_ReadOnlyState.eParameter_ReadOnlyState_Locked);
            }
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eParameter_Designator;
        }

        public override bool IsEditableInPhysicalDocument()
        {
            return true;
        }

        public override string GetState_DisplayString()
        {
            string overrideDisplayString = GetState_OverrideDisplayString();
            if (!string.IsNullOrEmpty(overrideDisplayString))
            {
                return overrideDisplayString;
            }

            // A designator inside a component shows that component's full part designator for its
            // current part.
            SchComponent schComponent = GetState_Container() as SchComponent;
            if (schComponent != null)
            {
                return schComponent.FullPartDesignator(schComponent.DataObject.GetCurrentPartID());
            }

            // Otherwise use the component it originally belonged to, computing the part designator
            // from its part count and current part with the preferences' naming method and
            // separator. With no such component, fall back to the raw text.
            schComponent = GetState_OriginalContainer() as SchComponent;
            if (schComponent == null)
            {
                return GetState_Text();
            }

            return SchComponent.CalculatePartDesignator(
                this,
                schComponent.DataObject.GetPartCount(),
                schComponent.DataObject.GetCurrentPartID(),
                Preferences.SchDataPreferences.Instance.GetMultiPartNamingMethod(),
                Preferences.SchDataPreferences.Instance.GetMultiPartSeparator());
        }

        public string GetState_PhysicalDesignator()
        {
            return this.physicalDesignator;
        }

        public void SetState_PhysicalDesignator(string value)
        {
            this.physicalDesignator = value ?? string.Empty;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);

            if (!byDataObject)
            {
                // Move the property that is NOT stored on DataObject to here.
                SetState_Color(0x00800000);
            }
        }

        protected override bool CanHyperlink()
        {
            return false;
        }
    }
}
