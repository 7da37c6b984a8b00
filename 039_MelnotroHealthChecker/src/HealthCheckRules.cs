/*
 * Builds a fixed table that maps each health-check scope to the checks it runs and to the data
 * source each group of checks reads from. HealthCheckRules fills itself in its constructor. Each
 * scope gets a HealthCheckScopeDescription, which is a set of DataSourceChecks pairs. Each pair
 * joins one data source from the factory with new check objects that the trait provider makes for
 * a list of check ids. Manual checks and PCB loading get the same full catalogue, while
 * fabrication output gets only an embedded-board group and a polygon group.
 */
namespace Melnotro.HealthChecker
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using DataSources;
    using HealthChecks;
    using HealthChecks.Common;
    using RT_PCB;

    [ExcludeFromCodeCoverage]
    public class HealthCheckRulesBase : Dictionary<THealthCheckScope, IHealthCheckScopeDescription>
    {
    }

    [ExcludeFromCodeCoverage]
    public class HealthCheckRules : HealthCheckRulesBase
    {
        /// <summary>
        /// Both dependencies are stored before the null checks. InitChecks runs only after both
        /// checks pass, because building every group calls into both dependencies.
        /// </summary>
        public HealthCheckRules(IHealthCheckDataSourceFactory argHealthCheckDataSourceFactory, IHealthCheckTraitProvider argHealthCheckTraitFactory)
        {
            healthCheckDataSourceFactory = argHealthCheckDataSourceFactory;
            healthCheckTraitFactory = argHealthCheckTraitFactory;
            if (healthCheckDataSourceFactory == null)
                throw new ArgumentNullException("healthCheckDataSourceFactory");
            if (healthCheckTraitFactory == null)
                throw new ArgumentNullException("healthCheckTraitFactory");
            InitChecks();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so each scope can be added
        /// only once; the three scopes here are distinct.
        /// </summary>
        private void InitChecks()
        {
            Add(THealthCheckScope.ManualChecks, GetAllManualChecks());
            Add(THealthCheckScope.PCBLoading, GetPCBLoadingChecks());
            Add(THealthCheckScope.FabOutput, GetFabricationOutputChecks());
        }

        private IHealthCheckScopeDescription GetAllManualChecks()
        {
            var result = new HealthCheckScopeDescription();
            AddAllChecks(result);
            return result;
        }

        /// <summary>
        /// Calls AddAllChecks again instead of sharing the manual-check description, so PCB loading
        /// gets its own set and its own check instances from fresh Create calls.
        /// </summary>
        private IHealthCheckScopeDescription GetPCBLoadingChecks()
        {
            var result = new HealthCheckScopeDescription();
            AddAllChecks(result);
            return result;
        }

        private IHealthCheckScopeDescription GetFabricationOutputChecks()
        {
            var result = new HealthCheckScopeDescription();
            AddFabricationOutputChecks(result);
            return result;
        }

        /// <summary>
        /// Adds one embedded-board group holding eHC_PanelizedPcbStackDispute and one polygon group
        /// with no ids. The empty list still yields a pair that has a polygon data source and an
        /// empty check list.
        /// </summary>
        private void AddFabricationOutputChecks(HealthCheckScopeDescription argRules)
        {
            var checksToUse = new List<THealthCheckId>()
            {
                THealthCheckId.eHC_PanelizedPcbStackDispute,

            };
            argRules.Add(CreateEmbeddedBoardsChecks(checksToUse));
            var checksToPolygonsUse = new List<THealthCheckId>()
            {

            };
            argRules.Add(CreatePolygonChecks(checksToPolygonsUse));
        }
        /// <summary>
        /// Adds eleven groups, one for each data source builder. The from-to, polygon and board
        /// lists are empty, so those groups carry no checks. Each group gets its own new list, and
        /// the HashSet compares these structs field by field. So all eleven groups stay distinct
        /// even if the factory returned the same data source twice.
        /// </summary>
        private void AddAllChecks(HealthCheckScopeDescription argRules)
        {
            var checksToUse =  new List<THealthCheckId>
            {
                THealthCheckId.eHC_ZeroAreaShapes,
            };
            argRules.Add(CreateRegionChecks(checksToUse));
            var componentChecksToUse = new List<THealthCheckId>
            {
                THealthCheckId.eHC_ComponentOnNonSignalLayer,
                THealthCheckId.eHC_DuplicatedComponentDesignators,
                THealthCheckId.eHC_360degreesAngles,
                THealthCheckId.eHC_ReferencePointOutsideArea
            };
            argRules.Add(CreateComponentChecks(componentChecksToUse));
            var padChecksToUse = new List<THealthCheckId>
            {
                THealthCheckId.eHC_HoleLengthLessSize
            };
            argRules.Add(CreatePadChecks(padChecksToUse));
            var pinPairChecksToUse = new List<THealthCheckId>
            {
                THealthCheckId.eHC_PinPairBroken
            };
            argRules.Add(CreatePinPairChecks(pinPairChecksToUse));
            var lsmChecksToUse = new List<THealthCheckId>
            {
                THealthCheckId.eHC_LayerIndicesDispute
            };
            var fromToChecksToUse = new List<THealthCheckId>
            {
            };
            argRules.Add(CreateFromTosChecks(fromToChecksToUse));
            argRules.Add(CreateLayerStackChecks(lsmChecksToUse));
            var ruleChecksToUse = new List<THealthCheckId>
            {
                THealthCheckId.eHC_RuleBroken,
            };
            argRules.Add(CreateRuleChecks(ruleChecksToUse));
            var embeddedBoardChecksToUse = new List<THealthCheckId>
            {
                THealthCheckId.eHC_PanelizedPcbStackDispute,
            };
            argRules.Add(CreateEmbeddedBoardsChecks(embeddedBoardChecksToUse));
            var viaChecksToUse = new List<THealthCheckId>()
            {
                THealthCheckId.ViaNoDrillSpan
            };
            argRules.Add(CreateViaChecks(viaChecksToUse));
            var polygonChecksToUse = new List<THealthCheckId>
            {
            };
            argRules.Add(CreatePolygonChecks(polygonChecksToUse));
            var boardChecksToUse = new List<THealthCheckId>
            {
            };
            argRules.Add(CreateBoardChecks(boardChecksToUse));
        }

        /// <summary>
        /// The primitive data source is narrowed by a TObjectSet with a single object kind set,
        /// here regions. The other primitive-based builders below differ only in that kind.
        /// </summary>
        private DataSourceChecks CreateRegionChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            TObjectSet set = new TObjectSet();
            set.Set(TObjectId.eRegionObject);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetPrimitiveDataSource(set), checks);
        }

        /// <summary>
        /// Calls the trait provider's Get for each id and then Create on the result, giving one new
        /// check per id in list order. An empty list gives an empty result, and a repeated id gives
        /// a repeated check.
        /// </summary>
        private List<IHealthCheck> GetChecksList(List<THealthCheckId> argChecksToUse)
        {
            List<IHealthCheck> healthChecks = new List<IHealthCheck>();
            foreach (var arg in argChecksToUse)
                healthChecks.Add(healthCheckTraitFactory.Get(arg).Create());
            return healthChecks;
        }

        private DataSourceChecks CreateComponentChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            TObjectSet set = new TObjectSet();
            set.Set(TObjectId.eComponentObject);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetPrimitiveDataSource(set), checks);
        }

        private DataSourceChecks CreatePadChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            TObjectSet set = new TObjectSet();
            set.Set(TObjectId.ePadObject);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetPrimitiveDataSource(set), checks);
        }

        /// <summary>
        /// Pin pairs, from-tos, layer stacks and boards use dedicated factory methods instead of an
        /// object-kind filter.
        /// </summary>
        private DataSourceChecks CreatePinPairChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetPinPairDataSource(), checks);
        }

        private DataSourceChecks CreateFromTosChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetFromTosDataSource(), checks);
        }
        private DataSourceChecks CreateLayerStackChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetLSMDataSource(), checks);
        }

        private DataSourceChecks CreateRuleChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            TObjectSet set = new TObjectSet();
            set.Set(TObjectId.eRuleObject);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetPrimitiveDataSource(set), checks);
        }

        private DataSourceChecks CreateEmbeddedBoardsChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            TObjectSet set = new TObjectSet();
            set.Set(TObjectId.eEmbeddedBoardObject);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetPrimitiveDataSource(set), checks);
        }

        private DataSourceChecks CreateViaChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            TObjectSet set = new TObjectSet();
            set.Set(TObjectId.eViaObject);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetPrimitiveDataSource(set), checks);
        }
        private DataSourceChecks CreatePolygonChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            TObjectSet set = new TObjectSet();
            set.Set(TObjectId.ePolyObject);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetPrimitiveDataSource(set), checks);
        }

        private DataSourceChecks CreateBoardChecks(List<THealthCheckId> argChecksToUse)
        {
            var checks = GetChecksList(argChecksToUse);
            return new DataSourceChecks(healthCheckDataSourceFactory.GetBoardDataSource(), checks);
        }

        private readonly IHealthCheckDataSourceFactory healthCheckDataSourceFactory;
        private readonly IHealthCheckTraitProvider healthCheckTraitFactory;
    }

    [ExcludeFromCodeCoverage]
    public class HealthCheckScopeDescription : IHealthCheckScopeDescription
    {
        public HealthCheckScopeDescription()
        {
            rules = new HashSet<DataSourceChecks>();
        }
        /// <summary>
        /// Adding a pair that equals an existing one field by field leaves the set unchanged.
        /// </summary>
        public void Add(DataSourceChecks argDataSourceChecks)
        {
            rules.Add(argDataSourceChecks);
        }

        public ISet<DataSourceChecks> GetChecksWithDataSource()
        {
            return rules;
        }

        private HashSet<DataSourceChecks> rules;
    }

    [ExcludeFromCodeCoverage]
    public struct DataSourceChecks
    {
        public DataSourceChecks(IHealthCheckDataSource argHealthCheckDataSource, IList<IHealthCheck> argHealthChecks)
        {
            healthCheckDataSource = argHealthCheckDataSource;
            healthChecks = argHealthChecks;
        }

        public IHealthCheckDataSource HealthCheckDataSource
        {
            get { return healthCheckDataSource; }
        }

        public IList<IHealthCheck> HealthChecks
        {
            get { return healthChecks; }
        }

        private readonly IHealthCheckDataSource healthCheckDataSource;
        private readonly IList<IHealthCheck> healthChecks;
    }
}
