/*
 * Caches the name and description of each model type known to the EDP model type manager. The
 * manager is a static field, so all instances share it, while each instance keeps its own list.
 */
using Melnotro.Edp.Classes;
using Melnotro.Sch.Base.Utils;
using NLog;
using RT_IntegratedLibrary;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.InterfaceProviders
{
    public class ModelTypesProvider : IModelTypesProvider
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly List<(string Name, string Description)> models = new List<(string Name, string Description)>();
        private readonly object syncObj = new object();

        private static readonly IModelTypeManager ModelTypeManager = EDP.Utils.LoadModelTypeManager();

        /// <summary>
        /// Obtains model types from EDP and stores them.
        /// </summary>
        public void Init()
        {
            // The lock makes concurrent Init calls fill the list once. If the manager reports no
            // model types, the list stays empty and a later call tries again.
            lock (syncObj)
            {
                if (models.Count != 0) return;
                for (int i = 0, modelTypeCount = ModelTypeManager.ModelTypeCount(); i < modelTypeCount; i++)
                {
                    // Each model type wrapper is released right after its name and description are
                    // copied; a null entry adds a pair of nulls.
                    using (var modelType = new ComWrapperExt<IModelType>(ModelTypeManager.ModelTypeAt(i), ModelTypeManager))
                    {
                        models.Add((modelType.Value?.NameW(), modelType.Value?.DescriptionW()));
                    }
                }
                Logger.Info("Model types initialized");
            }
        }

        /// <summary>
        /// Returns the stored list itself, which stays empty until Init has run.
        /// </summary>
        public IEnumerable<(string Name, string Description)> GetModelTypes()
        {
            return models;
        }
    }
}
