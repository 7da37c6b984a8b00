/*
 * Wraps a SchDataImplementationMap as the container of one implementation's pin-map entries and
 * reports itself as an implementation map. SchImplementation creates one through Create(null) the
 * first time its map is written, then adds and removes SchMapDefiner children and reads the
 * entries back through DataObject.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// The pin map of an implementation; its map definers are its children.
    /// </summary>
    public class SchImplementationMap : SchBasicContainer
    {
        public new SchDataImplementationMap DataObject
        {
            get
            {
                // Null when the wrapped data object is of another type, since the cast uses as.
                return GetDataObject() as SchDataImplementationMap;
            }
        }

        protected SchImplementationMap(SchDataImplementationMap dataObject)
            : base(dataObject)
        {
        }

        public static SchImplementationMap Create(SchDataImplementationMap dataObject)
        {
            var instance = new SchImplementationMap(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataImplementationMap);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eImplementationMap;
        }
    }
}
