using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.VirtualParameters
{
    /// <summary>
    /// Holds the one virtual parameter of an object that shows one (an
    /// ISchVirtualParametersContainer), making it on first use.
    /// </summary>
    public class SchVirtualParameterContainerImplementation<T> where T : SchVirtualParameter, new()
    {
        private T virtualParameter;

        public void AddOrModifyVirtualParameter(ISch_BasicContainer container, string text, uint color, bool isHidden)
        {
            bool isNew = virtualParameter == null;
            if (isNew)
            {
                virtualParameter = new T();
            }
            virtualParameter.Update(container, text, color, isHidden, isNew);
        }

        public void ClearVirtualParameter()
        {
            virtualParameter?.DestroyObject();
            virtualParameter = null;
        }

        public ISchVirtualParameter GetVirtualParameter()
        {
            return virtualParameter;
        }
    }
}
