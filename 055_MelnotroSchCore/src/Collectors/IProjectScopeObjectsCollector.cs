/*
 * Declares paired add and remove registrations that attach collectors to a project-wide lookup by
 * text. Net label, port relative, power object and hidden pin collectors each have an overload,
 * and port relative collectors may also be keyed by a bus prefix.
 */
namespace Melnotro.Sch.Core.Collectors
{
    public interface IProjectScopeObjectsCollector
    {
        void AddCollector(string text, NetLabelsCollector collector);
        void RemoveCollector(string text, NetLabelsCollector collector);
        void AddCollector(string text, PortRelativesBaseCollector collector);
        void RemoveCollector(string text, PortRelativesBaseCollector collector);
        void AddCollectorByBusPrefix(string busPrefix, PortRelativesBaseCollector collector);
        void RemoveCollectorByBusPrefix(string busPrefix, PortRelativesBaseCollector collector);
        void AddCollector(string text, PowerObjectsCollector collector);
        void RemoveCollector(string text, PowerObjectsCollector collector);
        void AddCollector(string text, HiddenPinsCollector collector);
        void RemoveCollector(string text, HiddenPinsCollector collector);
    }
}
