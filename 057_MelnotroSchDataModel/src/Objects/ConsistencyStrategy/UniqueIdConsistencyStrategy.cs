using System;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using NLog;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.ConsistencyStrategy
{
    /// <summary>
    /// Issues new unique ids for objects whose ids clash within their scope.
    /// </summary>
    public class UniqueIdConsistencyStrategy
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A set of UniqueId Generators
        /// </summary>
        protected IUniqueIdGeneratorsProvider GeneratorsProvider { get; }
        /// <summary>
        /// Null when built through the public constructor.
        /// </summary>
        protected IFixUniqueIdsContext Context { get; }

        /// <summary>
        /// Creates a UniqueId consistency strategy
        /// </summary>
        /// <param name="generatorsProvider">Storage of UniqueId generators that will be used to generate new values for
        /// invalid UniqueId objects detected in the document</param>
        public UniqueIdConsistencyStrategy(IUniqueIdGeneratorsProvider generatorsProvider)
        {
            GeneratorsProvider = generatorsProvider;
        }

        protected UniqueIdConsistencyStrategy(IUniqueIdGeneratorsProvider generatorsProvider, IFixUniqueIdsContext context)
            : this(generatorsProvider)
        {
            Context = context;
        }

        public bool FixUniqueId(ISchDataObject dataObject)
        {
            return RegenerateUniqueId(dataObject);
        }

        protected bool RegenerateUniqueId(ISchDataObject dataObject)
        {
            // Sheets are checked against project-wide ids; every other object only within its
            // schematic.
            var generatorService = dataObject is ISchDataSheet
                ? GeneratorsProvider.ProjectScopeGenerator
                : GeneratorsProvider.SchematicScopeGenerator;
            var uniqueId = dataObject.GetUniqueId();

            // do not change UniqueId of parameter
            if (dataObject is ISchDataParameter)
            {
                // Parameter ids are recorded so others cannot take them, but never changed.
                if (!String.IsNullOrEmpty(uniqueId))
                {
                    generatorService.AddUnmanagedUniqueId(uniqueId, dataObject);
                }

                // False only for parameters; all other objects return true even if no change was
                // needed.
                return false;
            }

            var handle = UniqueIdGeneratorUtils.GetSchHandleForMapping(dataObject, Context);

            if (generatorService.IsRegenerationOfUniqueIdRequired(uniqueId, handle, dataObject, out var generatedUniqueId, out var mapNewUniqueId))
            {
                RegenerateUniqueId(dataObject, generatedUniqueId, generatorService);
                // Mapping is recorded only when an old id existed to map from.
                if (mapNewUniqueId && !String.IsNullOrEmpty(uniqueId))
                    AddMappingInfo(uniqueId, generatedUniqueId, dataObject.GetObjectID());
            }

            return true;
        }

        /// <summary>
        /// A virtual method that executes a type-specific way of regenerating UniqueId objects.
        /// Generally, in most cases this method is not specific and will work for any ISchDataObject.
        ///
        /// Additional type-checking is performed to let the schematic implementation safety update 
        /// a proper object type.
        /// </summary>
        protected virtual void RegenerateUniqueId(ISchDataObject dataObject, string newUniqueId, IUniqueIdGenerator generator)
        {
            // Objects that cannot take a new id keep the old one without any error.
            var uniqueIdOwner = dataObject as IUniqueIdOwner;
            if (uniqueIdOwner == null) return;

            uniqueIdOwner.UpdateUniqueId(newUniqueId);
        }

        protected virtual void AddMappingInfo(string oldUniqueId, string newUniqueId, TObjectId objectType)
        {
        }
    }
}
