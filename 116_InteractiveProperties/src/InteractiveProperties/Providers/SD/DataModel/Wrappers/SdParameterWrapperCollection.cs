/*
 * Presents the properties shared by a selection of parameters as single values, built on
 * ViewModelWrapperCollection over ISdParameter items. Each property reads through GetValue and
 * writes through SetValue with a lambda that assigns it on each item. A setter first compares the
 * new value with the current one and writes and notifies only when they differ. A selection change
 * and NotifyPropertiesChanged both end by raising events for all six properties, so bound views
 * re-read them.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdParameterWrapperCollection : ViewModelWrapperCollection<ISdParameter>
   {
      public SdParameterWrapperCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects)
      {
      }

      public bool IsGroupUpdate { get; set; }
      public double PositionX
      {
         get => GetValue(p => p.PositionX);
         set
         {
            // For example, with a current value of 10, setting 10 writes nothing and raises no
            // event. Setting 12 runs p.PositionX = 12 through SetValue and then announces
            // PositionX.
            if (PositionX != value)
            {
               SetValue(p => p.PositionX = value);
               NotifyPropertyChange(nameof(PositionX));
            }
         }
      }

       public double PositionY
      {
         get => GetValue(p => p.PositionY);
         set
         {
            if (PositionY != value)
            {
               SetValue(p => p.PositionY = value);
               NotifyPropertyChange(nameof(PositionY));
            }
         }
      }
      
      public bool Autoposition
      {
         get => GetValue(p => p.Autoposition);
         set
         {
            if (Autoposition != value)
            {
               SetValue(p => p.Autoposition = value);
               NotifyPropertyChange(nameof(Autoposition));
            }
         }
      }
      
      public FontStyle FontStyle
      {
         get => GetValue(p => p.FontStyle);
         set
         {
            // Compared with Equals rather than !=, so the type's own equality decides whether
            // anything is written.
            if (FontStyle.Equals(value) == false)
            {
               SetValue(p => p.FontStyle = value);
               NotifyPropertyChange(nameof(FontStyle));
            }
         }
      }
      
      public bool ShowPropertyName
      {
         get => GetValue(p => p.ShowPropertyName);
         set
         {
            if (ShowPropertyName != value)
            {
               SetValue(p => p.ShowPropertyName = value);
               NotifyPropertyChange(nameof(ShowPropertyName));
            }
         }
      }
      
      public bool LockPropertyValue
      {
         get => GetValue(p => p.LockPropertyValue);
         set
         {
            if (LockPropertyValue != value)
            {
               SetValue(p => p.LockPropertyValue = value);
               NotifyPropertyChange(nameof(LockPropertyValue));
            }
         }
      }

      protected override void SelectionChanged()
      {
         // The six events come after the base handling, so bindings read the values only once it
         // has finished.
         base.SelectionChanged();
         NotifyAllPropertiesChanged();
      }

      public override void NotifyPropertiesChanged()
      {
         base.NotifyPropertiesChanged();
         NotifyAllPropertiesChanged();
      }

      private void NotifyAllPropertiesChanged()
      {
         // Raised through OnPropertyChanged directly, without the change check that the setters
         // apply.
         OnPropertyChanged(new PropertyChangedEventArgs(nameof(FontStyle)));
         OnPropertyChanged(new PropertyChangedEventArgs(nameof(PositionX)));
         OnPropertyChanged(new PropertyChangedEventArgs(nameof(PositionY)));
         OnPropertyChanged(new PropertyChangedEventArgs(nameof(Autoposition)));
         OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowPropertyName)));
         OnPropertyChanged(new PropertyChangedEventArgs(nameof(LockPropertyValue)));
      }
   }
}
