/*
 * Exposes a part-to-part mating map and forwards reads and writes to the wrapped
 * IDrawingObjectMatedPartMap. It covers the part, its mated part chosen from AvailableParts, and
 * the pin mappings, each wrapped in a new SdMatedPinsWrapper. Without a suitable object, reads
 * fall back to null, false or an empty array.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdMatedPartsWrapper: BaseExtrernalInterfaceWrapper, ISdMatedParts, IHierarchySource
   {
      public SdMatedPartsWrapper(object containedObject) : base(containedObject)
      {
      }

      public SdMatedPartsWrapper(string emptyValue) : base(emptyValue)
      {
      }

      public new IDrawingObjectMatedPartMap ParentObject => WrappedObject as IDrawingObjectMatedPartMap;

      public string Part => ParentObject?.GetPart();

      public KeyValuePair? MatedPart
      {
         get => ParentObject?.GetMatedPart();
         set
         {
            // When editing is not allowed the value is dropped. The notification below still runs,
            // so a bound view re-reads and shows the unchanged mated part.
            if (CanEditMatedPart)
            {
               ParentObject?.SetMatedPart(value);
            }
            NotifyPropertiesChanged();
         }
      }

      public KeyValuePair[] AvailableParts => ParentObject?.GetAvailableParts();

      /// <summary>
      /// Empty without a ParentObject; each read creates fresh pin wrappers.
      /// </summary>
      public ISdMatedPins[] MatedPinsCollection => (ParentObject?.GetMatedPins() ?? new IDrawingObjectMatedPinMap[0]).Select(pinsMap => new SdMatedPinsWrapper(pinsMap)).Cast<ISdMatedPins>().ToArray();

      public bool ShowDetail
      {
         get => ParentObject?.GetIsDetailView() ?? false;
         set
         {
            ParentObject?.SetIsDetailView(value);
            NotifyPropertyChanged(nameof(ShowDetail));
            // ShowDetail is raised on its own first because NotifyPropertiesChanged does not
            // include it.
            NotifyPropertiesChanged();
         }
      }

      /// <summary>
      /// Falls back to false, so a wrapper without a suitable object refuses every MatedPart write.
      /// </summary>
      public bool CanEditMatedPart => ParentObject?.CanEditMatedPart() ?? false;
      public void NotifyPropertiesChanged()
      {
         NotifyPropertyChanged(nameof(Part));
         NotifyPropertyChanged(nameof(MatedPart));
         NotifyPropertyChanged(nameof(MatedPinsCollection));
      }
   }
}
