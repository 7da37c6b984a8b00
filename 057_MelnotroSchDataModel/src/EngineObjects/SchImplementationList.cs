/*
 * Wraps a SchDataImplementationList as a container of a component's implementations and reports
 * itself as an implementation list. GetImplementations walks the children in order and yields only
 * those that are SchImplementation, skipping any other child.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// The list of a component's implementations (models); the implementations are its children.
    /// </summary>
    public class SchImplementationList : SchBasicContainer
    {
        protected SchImplementationList(SchDataImplementationList dataObject)
            : base(dataObject)
        {
        }

        public static SchImplementationList Create(SchDataImplementationList dataObject)
        {
            var instance = new SchImplementationList(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataImplementationList);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eImplementationList;
        }

        /// <summary>
        /// Lazy, with ObjectsCount read again on each step, so children added or removed during
        /// iteration change what is yielded.
        /// </summary>
        public IEnumerable<SchImplementation> GetImplementations()
        {
            for (int i = 0; i < ObjectsCount(); i++)
            {
                if (GetObject(i) is SchImplementation implementation)
                {
                    yield return implementation;
                }
            }
        }
    }
}
