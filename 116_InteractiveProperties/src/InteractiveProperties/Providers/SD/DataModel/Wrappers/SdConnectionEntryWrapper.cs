/*
 * Exposes one connection entry to the property view and forwards each read and write to the
 * wrapped IDrawingObjectConnectionEntry through ParentObject. Every accessor uses null-conditional
 * calls. A wrapper built from the string constructor, or around an object of another type,
 * therefore reads as 0, null, false or eUndefined and ignores writes. Writes to IsVisible,
 * TerminationType and Mated raise their own change event. Writes to Designator and IsMaleEntryType
 * raise none.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdConnectionEntryWrapper: BaseExtrernalInterfaceWrapper,ISdConnectionEntry
   {
      public SdConnectionEntryWrapper(object containedObject):base(containedObject)
      {

      }

      public SdConnectionEntryWrapper(string emptyValue):base(emptyValue)
      {
          
      }

      /// <summary>
      /// The cast yields null when the wrapped object is not an IDrawingObjectConnectionEntry, and
      /// every fallback below relies on that.
      /// </summary>
      protected new IDrawingObjectConnectionEntry ParentObject => WrappedObject as IDrawingObjectConnectionEntry;

      #region Base Properties
      public void NotifyPropertiesChanged()
      {
         NotifyPropertyChanged(nameof(Designator));
      }

      public int Id => ParentObject?.GetEntryId() ?? 0;

      public string Designator
      {
         get => ParentObject?.GetDesignator();
         set => ParentObject?.SetDesignator(value);
      }

      public bool IsMaleEntryType
      {
         // With no ParentObject, the lifted comparison of null with Male is false, so the entry
         // reads as not male.
         get => ParentObject?.GetEntryType() == EntryType.Male;
         // false maps to Female, so this bool can only choose between Male and Female.
         set => ParentObject?.SetEntryType(value ? EntryType.Male : EntryType.Female );
      }

      public bool IsVisible
      {
         get => ParentObject?.GetDesignatorVisible() ?? false;
         set
         {
            ParentObject?.SetDesignatorVisible(value);
            NotifyPropertyChanged(nameof(IsVisible));
         }
      }

      public bool IsWireTermination
      {
         // Derived on each read from TerminationType, so it follows the value the object holds.
         // CanChangePart below is derived from this in turn.
         get => TerminationType == TerminationType.eWire;
      }

      public bool CanChangePart
      {
         get => !IsWireTermination;
      }

      public string Part
      {
         get => ParentObject?.GetPart();
      }

      public TerminationType TerminationType
      {
         get => ParentObject?.GetTerminationType() ?? TerminationType.eUndefined;
         set
         {
            ParentObject?.SetTerminationType(value);
            NotifyPropertyChanged(nameof(TerminationType));
         }
      }

      public bool CanChangeTerminationType => ParentObject?.CanChangeTerminationType() ?? false;

      public KeyValuePair? Mated
      {
         get => ParentObject?.GetMated();
         set
         {
            ParentObject?.SetMated(value);
            NotifyPropertyChanged(nameof(Mated));
         }

      }

      public KeyValuePair[] AvailableModuleEntries => ParentObject?.GetAvailableModuleEntries();

      #endregion
   }
}
