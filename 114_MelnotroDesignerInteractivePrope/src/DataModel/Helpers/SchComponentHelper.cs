/*
 * Lazily yields a component's first-level child pins of the given object type whose owner part
 * display mode equals the component's current display mode. The iterator is created on the
 * component and destroyed in the finally block. That block runs when enumeration completes or when
 * the caller disposes the enumerator early. A null iterator yields nothing.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers
{
    using Rt_Schematic;
    using Melnotro.Edp.Interfaces.Extensions;

    public static class SchComponentHelper
    {
        public static IEnumerable<T> EnumerateDisplayModePins<T>(this ISch_Component component,
            Rt_Schematic.TObjectId objectId) where T : class, ISch_Pin
        {
            ISch_Iterator iterator = component.SchIterator_Create();
            if (iterator == null)
            {
                yield break;
            }

            try
            {
                var objectSet = new Rt_Schematic.TObjectSet(objectId);
                iterator.AddFilter_ObjectSet(ref objectSet);

                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                foreach (var pin in iterator.GetSchObjects<T>()
                             .Where(pin =>
                                 pin.GetState_OwnerPartDisplayMode() == component.GetState_DisplayMode()))
                {
                    yield return pin;
                }
            }
            finally
            {
                component.SchIterator_Destroy(ref iterator);
            }
        }
    }
}
