/*
 * Exposes one pin mapping of a mated part: the pin, the pin it is mated to and the pins it may be
 * mated to. All of these are read from or written to the wrapped IDrawingObjectMatedPinMap.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdMatedPinsWrapper: BaseExtrernalInterfaceWrapper, ISdMatedPins
   {
      public SdMatedPinsWrapper(object containedObject) : base(containedObject)
      {
      }

      public SdMatedPinsWrapper(string emptyValue) : base(emptyValue)
      {
      }

      public new IDrawingObjectMatedPinMap ParentObject => WrappedObject as IDrawingObjectMatedPinMap;

      public string Pin => ParentObject.GetPin();

      public bool ComparePin(IDrawingObjectMatedPinMap other)
      {
         // Hands the comparison to the wrapped map and passes the raw map, not a wrapper.
         return ParentObject.ComparePin(other);
      }

      public KeyValuePair? MatedPin
      {
         get => ParentObject?.GetMatedPin();
         set
         {
            ParentObject?.SetMatedPin(value);
            NotifyPropertyChanged(nameof(MatedPin));
            // AvailablePins is announced as well, so a bound pick list is read again after each
            // change.
            NotifyPropertyChanged(nameof(AvailablePins));
         }
      }

      public KeyValuePair[] AvailablePins => ParentObject?.GetAvailablePins();

      public void NotifyPropertiesChanged()
      {
         NotifyPropertyChanged(nameof(Pin));
         NotifyPropertyChanged(nameof(MatedPin));
         NotifyPropertyChanged(nameof(AvailablePins));
      }
   }
}
