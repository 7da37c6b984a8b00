/*
 * Exposes a document parameter to the property view. Name and Value are read from and written to
 * the wrapped IDrawingDocumentParameter, with a change event after each write, while the three
 * flags are read-only. When the wrapped object is missing or of another type, text reads as null,
 * flags read as false and writes are ignored.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
   public class SdDocumentParameterWrapper : BaseWrapper, ISdDocumentParameter
   {
      public SdDocumentParameterWrapper(object containedObject) : base(containedObject)
      {

      }

      public SdDocumentParameterWrapper(string emptyValue) : base(emptyValue)
      {
         
      }

      protected new IDrawingDocumentParameter ParentObject => WrappedObject as IDrawingDocumentParameter;

      #region BaseProperties

      public void NotifyPropertiesChanged()
      {
         NotifyPropertyChanged(nameof(Name));
         NotifyPropertyChanged(nameof(Value));
      }

      public string Name
      {
         get => ParentObject?.GetName();
         set
         {
            ParentObject?.SetName(value);
            NotifyPropertyChanged(nameof(Name));
         }
      }

      public string Value
      {
         get => ParentObject?.GetValue();
         set
         {
            ParentObject?.SetValue(value);
            NotifyPropertyChanged(nameof(Value));
         }
      }

      /// <summary>
      /// Falls back to false, so an empty wrapper shows as not editable, and the two flags below
      /// likewise show as not system and not project.
      /// </summary>
      public bool IsEditable => ParentObject?.GetIsEditable() ?? false;

      public bool IsSystem => ParentObject?.GetIsSystem() ?? false;

      public bool IsProject => ParentObject?.GetIsProject() ?? false;

      #endregion
   }
}
