/*
 * Builds and hands out the shared schematic helpers behind ISchematicUtils. Helpers made in the
 * constructor are stored in readonly fields, so each getter returns the same object for the life
 * of the instance. Other getters return the static Instance of another class, and FindReplace
 * builds a new object on every call. The static Instance property builds one shared SchCoreUtils
 * when the type is initialised. SetUtils links that instance with an IAdvSchUtils in both
 * directions.
 */
using Melnotro.Sch.Core.Interactive;
using Melnotro.Sch.Core.Performance;
using Melnotro.Sch.Core.SpatialAnalysis;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Melnotro.Sch.DataModel.EngineObjects.Utils.FindReplace;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using NLog;

namespace Melnotro.Sch.Core
{
    using SCHInterfaces;

    public class SchCoreUtils : ISchematicUtils
    {
        /// <summary>
        /// Static NLog logger shared by every instance. LogMsg writes to it at Info level.
        /// </summary>
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// The constructor builds these eight helpers once per SchCoreUtils. The matching getters
        /// return them unchanged, so repeated calls share the same object.
        /// </summary>
        private readonly ISchSaveLoadUtils saveLoadUtils;
        private readonly global::RT_SchInteractive.IInteractiveProcessFactory interactiveProcessFactory;
        private readonly ISpatialAnalysisContextsManager spatialAnalysisContextsManager;
        private readonly ITimeLogger timeLogger;
        private readonly IPainterLogger painterLogger;
        private readonly ICmdLogger cmdLogger;
        private readonly IHitTestLogger hitTestLogger;
        private readonly IWireCreatorLogger wireCreatorLogger;
        
        /// <summary>
        /// Built during type initialisation. The constructor is public, so other instances with
        /// their own helper objects can still be created.
        /// </summary>
        public static SchCoreUtils Instance { get; } = new SchCoreUtils();
        
        public IAdvSchUtils AdvSchUtils { get; private set; }

        public SchCoreUtils()
        {
            saveLoadUtils = new SchSaveLoadUtils();
            interactiveProcessFactory = new InteractiveProcessFactory();
            spatialAnalysisContextsManager = new SpatialAnalysisContextsManager();
            timeLogger = new TimeLogger();
            painterLogger = new PainterLogger();
            cmdLogger = new CmdLogger();
            hitTestLogger = new HitTestLogger();
            wireCreatorLogger = new WireCreatorLogger();
        }

        /// <summary>
        /// The property is assigned before the callback, so argUtils.SetUtils can already read
        /// AdvSchUtils through this object. A null argument leaves the property null and then
        /// throws on the callback.
        /// </summary>
        public void SetUtils(IAdvSchUtils argUtils)
        {
            AdvSchUtils = argUtils;
            argUtils.SetUtils(this);
        }

        public IHotSpotArrayFactory HotSpotArrayFactory()
        {
            return Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot.HotSpotArrayFactory.Instance;
        }

        public IWirerManager WirerManager()
        {
            return Editor.WirerManager.Instance;
        }

        public ITimeLogger TimeLogger()
        {
            return timeLogger;
        }

        public IPainterLogger PainterLogger()
        {
            return painterLogger;
        }

        public ICmdLogger CmdLogger()
        {
            return cmdLogger;
        }

        public IHitTestLogger HitTestLogger()
        {
            return hitTestLogger;
        }

        public IWireCreatorLogger WireCreatorLogger()
        {
            return wireCreatorLogger;
        }

        public void LogMsg(string argMsg)
        {
            Logger.Info(argMsg);
        }

        public ISchSaveLoadUtils SaveLoadUtils()
        {
            return saveLoadUtils;
        }

        /// <summary>
        /// Typed as object, so callers must cast the result to the interactive process factory
        /// interface themselves.
        /// </summary>
        public object InteractiveProcessFactory()
        {
            return interactiveProcessFactory;
        }

        public IBoundingRectangleFactory BoundingRectangleFactory()
        {
            return Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle.BoundingRectangleFactory.Instance;
        }

        /// <summary>
        /// Builds a new FindReplace on each call, with fresh dialogs and a null workspace and
        /// client. Calls therefore share no find/replace state.
        /// </summary>
        public IFindReplace FindReplace()
        {
            return new global::Melnotro.Sch.DataModel.EngineObjects.Utils.FindReplace.FindReplace(
                new Sch.DataModel.EngineObjects.Utils.Dialogs.FindReplaceDialogs(), workspace: null, client: null);
        }

        public IDataModelUtils DataModelUtils()
        {
            return Utils.DataModelUtils.Instance;
        }

        public ISpatialAnalysisContextsManager SpatialAnalysisContextsManager()
        {
            return spatialAnalysisContextsManager;
        }
    }
}
