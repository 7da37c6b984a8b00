/*
 * Wraps a SchDataParameterList as a container of parameters that reports itself as a parameter
 * list and adds no state of its own.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// A list of parameters held outside a graphical object; the parameters are its children.
    /// </summary>
    public class SchParameterList : SchBasicContainer
    {
        protected SchParameterList(SchDataParameterList dataObject)
            : base(dataObject)
        {
        }

        public static SchParameterList Create(SchDataParameterList dataObject)
        {
            var instance = new SchParameterList(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            // A data object of another type reaches Create as null through the as cast.
            return Create(dataObject as SchDataParameterList);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eParameterList;
        }
    }
}
