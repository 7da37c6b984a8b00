/*
 * A collector that does nothing for every add and remove request, for code that needs an
 * IProjectScopeObjectsCollector. A collector given this one still updates its own occurrence map
 * through TryAdd and TryRemove, but no project-wide registration takes place.
 */
namespace Melnotro.Sch.Core.Collectors
{
    internal class EmptyProjectScopeObjectsCollector : IProjectScopeObjectsCollector
    {
        /// <summary>
        /// Every method here has an empty body, so calling them any number of times, in any order,
        /// has no effect.
        /// </summary>
        public void AddCollector(string text, NetLabelsCollector collector)
        {
        }

        public void RemoveCollector(string text, NetLabelsCollector collector)
        {
        }

        public void AddCollector(string text, PortRelativesBaseCollector collector)
        {
        }

        public void RemoveCollector(string text, PortRelativesBaseCollector collector)
        {
        }

        public void AddCollectorByBusPrefix(string busPrefix, PortRelativesBaseCollector collector)
        {
        }

        public void RemoveCollectorByBusPrefix(string busPrefix, PortRelativesBaseCollector collector)
        {
        }

        public void AddCollector(string text, PowerObjectsCollector collector)
        {
        }

        public void RemoveCollector(string text, PowerObjectsCollector collector)
        {
        }

        public void AddCollector(string text, HiddenPinsCollector collector)
        {
        }

        public void RemoveCollector(string text, HiddenPinsCollector collector)
        {
        }
    }
}
