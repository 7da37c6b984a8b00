/*
 * Exposes a connection net group to the property view and forwards reads and writes to the wrapped
 * IDrawingObjectConnectionNetGroup. Reads fall back to null, 0 or false when nothing suitable is
 * wrapped. Changing EntryFrom, EntryTo or ShowDetail writes to the object, then raises events for
 * the designator, name, both entries and the net list, so bound views re-read all of them.
 * GroupNets wraps each net in a new SdConnectionNetWrapper whose parent is this group. Equality
 * and hashing rest on Id alone.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdConnectionNetGroupWrapper : BaseWrapper, ISdConnectionNetGroup, IHierarchySource
   {

      public SdConnectionNetGroupWrapper(object containedObject) : base(containedObject)
      {
      }

      public SdConnectionNetGroupWrapper(string emptyValue) : base(emptyValue)
      {
      }

      #region Updates

      public void NotifyPropertiesChanged()
      {
         NotifyPropertyChanged(nameof(Designator));
         NotifyPropertyChanged(nameof(NetGroupName));
         NotifyPropertyChanged(nameof(EntryFrom));
         NotifyPropertyChanged(nameof(EntryTo));
         NotifyPropertyChanged(nameof(GroupNets));
      }

      #endregion

      public int Id => ParentObject?.GetId() ?? 0;

      protected new IDrawingObjectConnectionNetGroup ParentObject => WrappedObject as IDrawingObjectConnectionNetGroup;

      #region Base Properties
      public string Designator => ParentObject?.GetDesignator();

      public string NetGroupName => ParentObject?.GetNetGroupName();

      public KeyValuePair? EntryFrom
      {
         get => ParentObject?.GetEntryFrom();
         set
         {
            ParentObject?.SetEntryFrom(value);
            // Raises all five grouped properties, GroupNets included, so a view bound to the nets
            // gets a fresh array of net wrappers after the entry changes.
            NotifyPropertiesChanged();
         }
      }

      public KeyValuePair? EntryTo
      {
         get => ParentObject?.GetEntryTo();
         set
         {
            ParentObject?.SetEntryTo(value);
            NotifyPropertiesChanged();
         }
      }

      public ISdConnectionNet[] GroupNets
      {
         // Like other members this tolerates a missing ParentObject and then yields an empty list.
         // Each read builds new net wrappers parented to this group.
         get => (ParentObject?.GetGroupNets() ?? new IDrawingObjectConnectionNet[0])
                   .Select(connectionNet => new SdConnectionNetWrapper(connectionNet, this)).Cast<ISdConnectionNet>()
                   .ToArray();
      }

      #endregion

      public bool ShowDetail
      {
         get => ParentObject?.GetIsDetailView() ?? false;
         set
         {
            ParentObject?.SetIsDetailView(value);
            NotifyPropertyChanged(nameof(ShowDetail));
            // ShowDetail is not part of NotifyPropertiesChanged, so it is raised on its own first,
            // followed by the five shared properties.
            NotifyPropertiesChanged();
         }
      }

      public KeyValuePair[] EntriesFrom => ParentObject?.GetFromEntries();

      public KeyValuePair[] EntriesTo => ParentObject?.GetToEntries();


      public override bool Equals(object obj)
      {
         // A null or non-group argument gives a null Id, which never equals an int, so the result
         // is false. Wrappers with no ParentObject all have Id 0 and count as equal to one
         // another.
         return (obj as SdConnectionNetGroupWrapper)?.Id == Id;
      }

      protected bool Equals(SdConnectionNetGroupWrapper other)
      {
         return Equals((object)other);
      }

      public override int GetHashCode()
      {
         // Matches Equals: equal Ids give equal hashes.
         return Id;
      }
   }
}
