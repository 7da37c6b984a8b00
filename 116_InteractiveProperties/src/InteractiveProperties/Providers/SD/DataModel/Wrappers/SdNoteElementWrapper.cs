/*
 * Exposes a note element's text and border style to the property view. The object's integer border
 * style is mapped to one of four fixed labelled choices. Writes to Text and BorderStyle go to the
 * wrapped IDrawingObjectNoteElement and raise their change event.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdNoteElementWrapper : BaseExtrernalInterfaceWrapper, INotifyObject
   {
      public SdNoteElementWrapper(object containedObject) : base(containedObject)
      {
      }

      public SdNoteElementWrapper(string emptyValue) : base(emptyValue)
      {
      }

      public KeyValuePair[] BorderStyles => borderStyleDefines;

      protected new IDrawingObjectNoteElement ParentObject => WrappedObject as IDrawingObjectNoteElement;

      /// <summary>
      /// A plain stored value. Nothing in this class sends it to the wrapped object or reads it
      /// from there.
      /// </summary>
      public string Number { get; set; }

      public string Text
      {
         get => ParentObject.GetText();
         set
         {
            ParentObject.SetText(value);
            NotifyPropertyChanged(nameof(Text));
         }
      }

      public KeyValuePair BorderStyle
      {
         // Picks the entry whose Key equals the object's style. A style outside 0 to 3 matches
         // none and gives the default of KeyValuePair.
         get => borderStyleDefines.FirstOrDefault(style => style.Key == ParentObject.GetBorderStyle());
         set
         {
            ParentObject.SetBorderStyle(value.Key);
            NotifyPropertyChanged(nameof(BorderStyle));
         }
      }

      public void NotifyPropertiesChanged()
      {
         NotifyPropertyChanged(nameof(Text));
      }

      /// <summary>
      /// Shared by all instances. The Keys 0 to 3 are the style values written to the object.
      /// </summary>
      private static KeyValuePair[] borderStyleDefines = new[]
      {
         new KeyValuePair() {Key = 0, Value = "None"}, new KeyValuePair() {Key = 1, Value = "Circle"}, new KeyValuePair() {Key = 2, Value = "Rectangle"}, new KeyValuePair() {Key = 3, Value = "Triangle"}
      }; 
   }
}
