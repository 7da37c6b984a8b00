using RT_ClientServerInterface;
using Rt_ComponentLibrary;

namespace Melnotro.PinsPanel.Infrastructure
{
    /// <summary>
    /// Tells the other panels that a library component changed.
    /// </summary>
    public class LibraryComponentNotification : INotification
    {
        public LibraryComponentNotification(int code, IComponentDefinition component)
        {
            Code = code;
            Component = component;
        }

        public int Code { get; }

        public IComponentDefinition Component { get; }
    }
}
