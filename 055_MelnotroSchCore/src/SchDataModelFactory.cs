/*
 * Creates the data-model objects, returning shared singletons. Its static constructor runs
 * ModelContext.Init once, before the type is first used.
 */
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using RT_SchDataModel;

namespace Melnotro.Sch.Core
{
    public class SchDataModelFactory : ISchDataModelFactory
    {
        static SchDataModelFactory()
        {
            ModelContext.Init();
        }


        public ISchDataModel CreateDataModel()
        {
            return SchDataModel2.Instance;
        }

        public IObjectsFactory CreateObjectFactory()
        {
            return ObjectsFactory.Instance;
        }

        public object CreateSchematicUtils()
        {
            return SchCoreUtils.Instance;
        }
    }
}
