/*
 * Opens the object a model link points to and hands it out together with the link's release
 * method. It serves three kinds of library object through one generic helper.
 */
using Melnotro.PinsPanel.Utils;
using Rt_AdvSim;
using Rt_ComponentLibrary;
using Rt_Schematic;
using RT_PCB;

namespace Melnotro.PinsPanel.Infrastructure
{
    /// <summary>
    /// Opens the library object a model link names; disposing the value releases it.
    /// </summary>
    public static class ModelLinkHelper
    {
        public static bool TryGetSchComponent(IModelLink link, out DisposableValue<ISch_Component> value) => TryOpen(link, out value);

        public static bool TryGetPcbLibComponent(IModelLink link, out DisposableValue<IPCB_LibComponent> value) => TryOpen(link, out value);

        public static bool TryGetSimImplementation(IModelLink link, out DisposableValue<ISimImplementationFile> value) => TryOpen(link, out value);

        private static bool TryOpen<T>(IModelLink link, out DisposableValue<T> value) where T : class
        {
            value = null;
            // A null link, a null result or an object of another type all give false with a null
            // value.
            var modelObject = link?.OpenModelObject() as T;
            if (modelObject == null)
            {
                return false;
            }

            value = new DisposableValue<T>(modelObject, link.ReleaseModelObject);
            return true;
        }
    }
}
