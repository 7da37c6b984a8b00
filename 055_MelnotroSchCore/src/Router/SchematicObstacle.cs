/*
 * Builds and maintains a routing ObstacleCollection for one schematic. Build visits every
 * schematic object with an ObstacleBuilderVisitor. Connection objects go to the connection counts,
 * which RouterPathSearch uses to price turns, and all other objects go to the general obstacle
 * costs. Add and Remove later apply single-object changes through the same visitor, so a removal
 * mirrors the earlier addition for the same object.
 */
using System;
using System.Diagnostics;
using Melnotro.Sch.Core.Design;
using Logger = NLog.Logger;
using LogManager = NLog.LogManager;

namespace Melnotro.Sch.Core.Router
{
    public class SchematicObstacle
    {
        private readonly int gridSize;
        private readonly IDataProvider dataProvider;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        internal ObstacleCollection Obstacles { get; }

        private SchematicObstacle(int gridSize, IDataProvider dataProvider)
        {
            this.gridSize = gridSize;
            this.dataProvider = dataProvider;
            Obstacles = new ObstacleCollection();
        }

        /// <summary>
        /// Uses the schematic's grid and the schematic itself as the data provider, then logs how
        /// long the build took.
        /// </summary>
        public static SchematicObstacle Build(SchematicData schematic)
        {
            var sw = Stopwatch.StartNew();
            var schematicObstacle = new SchematicObstacle(schematic.Grid, schematic);
            foreach (var schObject in schematic.GetObjects())
            {
                schObject.Accept(new ObstacleBuilderVisitor(schematic.Grid, schematic)
                {
                    Action = GetAddAction(schObject, schematicObstacle.Obstacles)
                });
            }
            Logger.Info("Obstacle build: : {0} ms", (int) sw.ElapsedMilliseconds);
            return schematicObstacle;
        }

        /// <summary>
        /// Connection objects need their own add and remove actions so that they land in the
        /// connection counts instead of the general cost table.
        /// </summary>
        private static Action<int, int, int> GetAddAction(SchematicObject schObject, ObstacleCollection obstacle)
        {
            return schObject switch
            {
                Connection _ => obstacle.AddConnection,
                _ => obstacle.Add
            };
        }

        private static Action<int, int, int> GetRemoveAction(SchematicObject schObject, ObstacleCollection obstacle)
        {
            return schObject switch
            {
                Connection _ => obstacle.RemoveConnection,
                _ => obstacle.Remove
            };
        }

        public void Add(SchematicObject schObject)
        {
            schObject.Accept(new ObstacleBuilderVisitor(gridSize, dataProvider)
            {
                Action = GetAddAction(schObject, Obstacles)
            });
        }

        public void Remove(SchematicObject schObject)
        {
            schObject.Accept(new ObstacleBuilderVisitor(gridSize, dataProvider)
            {
                Action = GetRemoveAction(schObject, Obstacles)
            });
        }
    }
}
