/*
 * A component-comment parameter is built through the Create factory, which constructs it and then
 * calls Init. It differs from its base only in setting a color when defaults are applied without a
 * data object.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public class SchComponentComment : SchParameter
    {
        protected SchComponentComment(SchDataParameter dataObject)
            : base(dataObject)
        {
        }

        public static SchComponentComment Create(SchDataParameter dataObject)
        {
            var instance = new SchComponentComment(dataObject);
            instance.Init();

            return instance;
        }

        /// <summary>
        /// This is the factory hook the base uses to build instances. A data object of any other
        /// type becomes null through the as cast.
        /// </summary>
        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataParameter);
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
    }
}
